/*
 * Shows one help text at a time: Start and the four button handlers pass a tab id to
 * setVisibleButton, which hides all four text renderers and then re-enables only the chosen one.
 */
using UnityEngine;

public class HelpPopupController : MonoBehaviour 
{
	/// <summary>
	/// Tab ids matched by the switch in setVisibleButton.
	/// </summary>
	public const int STORY = 0;
	public const int CHARACTER = 1;
	public const int GAMEINFO = 2;
	public const int ITEM = 3;
	
	public MonoBehaviour popup;
	public tk2dTextMesh infoStory;
	public tk2dTextMesh infoCharacter;
	public tk2dTextMesh infoGameInfo;
	public tk2dTextMesh infoItem;
	
	// Use this for initialization
	void Start () 
	{
		setVisibleButton(STORY);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void pressedButtonStory()
	{
		Debug.Log("PressedButtonStory()");
		setVisibleButton(STORY);
	}
	
	public void pressedButtonCharacter()
	{
		Debug.Log("pressedButtonCharacter()");
		setVisibleButton(CHARACTER);
	}
	
	public void pressedButtonGameInfo()
	{
		Debug.Log("pressedButtonGameInfo()");
		setVisibleButton(GAMEINFO);
	}
	
	public void pressedButtonItem()
	{
		Debug.Log("pressedButtonItem()");
		setVisibleButton(ITEM);
	}
	
	public void setVisibleButton(int id)
	{
		// Hiding everything first keeps at most one text visible. Unassigned meshes are skipped,
		// and an id outside 0 to 3 leaves all four hidden.
		if(infoStory != null)
			infoStory.GetComponent<Renderer>().enabled = false;
		if(infoCharacter != null)
			infoCharacter.GetComponent<Renderer>().enabled = false;
		if(infoGameInfo != null)
			infoGameInfo.GetComponent<Renderer>().enabled = false;
		if(infoItem != null)
			infoItem.GetComponent<Renderer>().enabled = false;
		
		// For example, pressedButtonItem passes 3, so only infoItem's renderer ends up enabled.
		switch(id)
		{
			case STORY:
				if(infoStory != null)
					infoStory.GetComponent<Renderer>().enabled = true;
				break;
			case CHARACTER:
				if(infoCharacter != null)
					infoCharacter.GetComponent<Renderer>().enabled = true;
				break;
			case GAMEINFO:
				if(infoGameInfo != null)
					infoGameInfo.GetComponent<Renderer>().enabled = true;
				break;
			case ITEM:
				if(infoItem != null)
					infoItem.GetComponent<Renderer>().enabled = true;
				break;
		}
	}
}
