using UnityEngine;

public class MainSceneController : MonoBehaviour {
	
	public tk2dTextMesh totalScore;
	
	void Start () {
		updateTotalScore ();
	}
	
	public void updateTotalScore () {
		totalScore.text = "" + GManager.Instance.getTotalScore ();
		totalScore.Commit ();
	}
}
