/*
 * Sets the hurt sprite at start to the frame that matches the ailment in
 * GManager.Instance.IndexHurt.
 */
using UnityEngine;

public class HurtSprite : MonoBehaviour 
{
	public tk2dSprite hurt;
	private string[] sick = new string[3]{ "game_start0", "game_start1", "game_start2" };
	// Use this for initialization
	void Start () 
	{
		Debug.Log("start sprite setting");
		switch(GManager.Instance.IndexHurt)
		{
			case GManager.HURT_YEL:
				Debug.Log("HURT_YEL");
				// Each HURT constant indexes sick directly, so it must be 0, 1 or 2. Any other
				// IndexHurt matches no case and leaves the sprite as it was.
				setSprite(sick[GManager.HURT_YEL]);
				break;
			case GManager.HURT_KO:
				Debug.Log("HURT_KO");
				setSprite(sick[GManager.HURT_KO]);
				break;
			case GManager.HURT_GICHIM:
				Debug.Log("HURT_GICHIM");
				setSprite(sick[GManager.HURT_GICHIM]);
				break;
		}
		Debug.Log("end sprite setting");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	private void setSprite(string strHurt)
	{
		hurt.spriteId = hurt.GetSpriteIdByName(strHurt);
	}
}
