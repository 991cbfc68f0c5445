/*
 * Plays the fly-down animation for the hero stored in GManager.Instance.IndexHero, then nudges the
 * sprite right each frame until its x reaches 1.09.
 */
using UnityEngine;

public class FlyHeroController : MonoBehaviour 
{
	private tk2dAnimatedSprite selectHero;
	// Use this for initialization
	void Start () 
	{
		selectHero = this.GetComponent<tk2dAnimatedSprite>();
		Debug.Log("start selectHeor");
		switch(GManager.Instance.IndexHero)
		{
			case GManager.HERO_PETER:
				selectHero.Play("peter_fly_down");
				break;
			case GManager.HERO_JOICE:
				selectHero.Play("joice_fly_down");
				break;
			case GManager.HERO_JIMMY:
				selectHero.Play("jimmy_fly_down");
				break;
			case GManager.HERO_JACK:
				selectHero.Play("jack_fly_down");
				break;
		}
		Debug.Log("end selectHeor");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(selectHero != null)
		{
			// At 0.02 per frame, a sprite starting at x = 0.5 stops after about 30 frames, near
			// 1.10.
			if(selectHero.transform.position.x < 1.09f)
			{
				selectHero.transform.position += new Vector3(0.02f,0.0f);
			}
		}
	}
}
