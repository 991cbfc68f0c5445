/*
 * Scrolls a three-sprite background leftward, held in one lazily created shared instance. A scene
 * hands over the sprites with setBgSprites, picks their image with startSprites, and then calls
 * process once per step. Each call moves every sprite by the chosen speed. A sprite that has
 * passed the left edge is also moved three widths to the right, behind the other two.
 */
using UnityEngine;
 

public class BgManager{
	
	public const int BG1 = 0;
	public const int BG2 = 1;
	public const int BG3 = 2;
	public const int BG4 = 3;
	public const int BG5 = 4;
	public const int BG6 = 5;
	public const int BG7 = 6;
	
	public string[] bgNames = {"bg1","bg2","bg3","bg4","bg5","bg6","bg7"};
	
	public const float width = 0.748f;
	public const float bgPositY = 0.00f;
	public const float bgPositZ = 0.1f;
	public const float bgFirstPositX = 0.0039999485f;
	public const float bgSecondPositX = 0.752f;
	public const float bgStartPositX = 1.5f; 
	public const float bgEndPositX = -0.74399996f;
	
	public static Vector3 leftBg = new Vector3(bgFirstPositX, bgPositY, bgPositZ);
	public static Vector3 rightBg = new Vector3(bgSecondPositX, bgPositY, bgPositZ);
	public static Vector3 startBg = new Vector3(bgStartPositX, bgPositY, bgPositZ);
	
	/// <summary>
	/// Three sprite widths (2.244). For example, a sprite at x = -0.745 moves by -0.004 and then by
	/// 2.244, landing at 1.495.
	/// </summary>
	private Vector3 vectorWidth = new Vector3(width * 3, bgPositY, 0);
	
	private int indexBackground = 0;
	private int indexSpeed = 0;
	
	private tk2dSprite[] bgSprites;
	
	private static BgManager instance;
	
	
	/// <summary>
	/// X offsets applied per process call, from slowest to fastest. IndexSpeed picks one of them
	/// and ignores any index outside 0..7, so the previous speed stays in use.
	/// </summary>
	private Vector3[] SPEED_LEVEL = 
			{new Vector3(-0.004f, 0, 0), new Vector3(-0.006f, 0, 0),
			    new Vector3(-0.008f, 0, 0), new Vector3(-0.01f, 0, 0),
		        new Vector3(-0.012f, 0, 0), new Vector3(-0.014f, 0, 0),
				new Vector3(-0.016f, 0, 0), new Vector3(-0.018f, 0, 0)};
	
	
	private BgManager(){
		
	}
	
	public static BgManager Instance{
		get{
			if(instance == null){
				instance = new BgManager();
			}
			return instance;
		}
	}
	
	public int IndexBackground{
		get{
			return indexBackground;
		}
		set{
			indexBackground = value;
		}
	}
	
	public int IndexSpeed{
		get{
			return indexSpeed;
		}
		set{
			if(value >= 0 && value < SPEED_LEVEL.Length){
				indexSpeed = value;
			}
		}
	}
	
	public void setBgSprites(tk2dSprite[] sprites){
		bgSprites = sprites;
	}
	
	/// <summary>
	/// Gives the first three sprites the same image. bgNum indexes bgNames, so it must be 0..6, and
	/// setBgSprites must have been called first.
	/// </summary>
	public void startSprites(int bgNum){
		for(int i = 0;i < 3; i ++){
			bgSprites[i].spriteId = bgSprites[i].GetSpriteIdByName(bgNames[bgNum]);
		}
		
	}

	public void stopSprites(){
	}
	

	public void process(){
		// Does nothing until setBgSprites has supplied an array, and that array must hold at least
		// three sprites.
		if(bgSprites != null){
			for(int i = 0;i < 3;i ++){
				if(bgSprites[i].transform.position.x <= bgEndPositX){
					bgSprites[i].transform.position += SPEED_LEVEL[indexSpeed];
					bgSprites[i].transform.position += vectorWidth;
				}else{
					bgSprites[i].transform.position += SPEED_LEVEL[indexSpeed];
				}
			}

		
		}
		
	}
}
