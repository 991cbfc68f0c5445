using UnityEngine;

public class MainSceneController : MonoBehaviour {
	
	public tk2dTextMesh totalScore;
	
	public void updateTotalScore () {
		totalScore.text = "" + GManager.Instance.getTotalScore ();
		totalScore.Commit ();
	}
}
