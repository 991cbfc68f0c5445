/*
 * Runs one game scene: it holds the menu state machine, spawns map content as the stage scrolls,
 * and keeps track of everything it spawns. Start builds the backgrounds and the hero and opens
 * hero selection. Calls to setGameState then move gameState through the selection popups until
 * GAME_GOTO_BODY slides the chosen hero off screen and gameStart loads the map. While gameState is
 * GAME_ON, FixedUpdate calls checkBlock, which turns scroll distance into one mapData column at a
 * time and calls createBlock, createItem or createNpc. Blocks, items and hero bullets are reused
 * from free lists, NPCs and NPC bullets are cloned and destroyed, and score, life, stage and speed
 * are written to GManager and shown in the text meshes.
 */
using UnityEngine;
using System.Collections;

public class GameBoard : MonoBehaviour {
	
	private const string className = "GameBoard";
	
	/// <summary>
	/// Values for gameState; setGameState sets up the popups for each one, and Update and
	/// FixedUpdate branch on them.
	/// </summary>
	public const int GAME_ON = 0;
	public const int GAME_PAUSE = 1;
	public const int GAME_SELECT_HERO = 2;
	public const int GAME_SELECT_FRIEND = 3;
	public const int GAME_SELECT_HURT = 4;
	public const int GAME_GOTO_BODY = 5;
	
	public const float GAME_MAX_HEIGHT = 1f;
	public const float GAME_MAX_WIDTH = 1f;
	
	public const int NPC_FROG = 5;
	public const int NPC_BLACK_BIRD = 6;
	public const int NPC_R_BALL = 7;
	
	public const int HERO_BULLET_LEVEL_1 = 1;
	
	/// <summary>
	/// Values for infoState; each one picks an aniInfo clip in startGameInfo and a position table
	/// in processGameInfo.
	/// </summary>
	public const int INFO_READY = 0;
	public const int INFO_CLEAR = 1;
	public const int INFO_LEVELUP = 2;
	
	public int gameState = GAME_ON;
	public int infoState;
	
	public tk2dSprite prefabBg;
	
	/// <summary>
	/// Starts as the prefab; Start replaces it with the clone, which createNpc then hands to every
	/// NPC through setHero.
	/// </summary>
	public tk2dAnimatedSprite aniHero;
	public tk2dAnimatedSprite aniHeroBullet;
	public tk2dAnimatedSprite aniNpcBullet;
	public tk2dAnimatedSprite aniMushroom;
	public tk2dAnimatedSprite aniSbird;
	public tk2dAnimatedSprite aniSeal;
	public tk2dAnimatedSprite aniWolf;
	public tk2dAnimatedSprite aniGorilla;
	public tk2dAnimatedSprite aniBbird;
	public tk2dAnimatedSprite aniMummy;
	
	/// <summary>
	/// Start overwrites this with the HeroConroller of the cloned aniHero, so any Inspector value
	/// is not kept.
	/// </summary>
	public HeroConroller hero;
	public BulletHero bulletHero;

	public tk2dSprite blockSprite;
	
	public tk2dSprite blockMap;
	public tk2dSprite mapHero;
	
	/// <summary>
	/// Holds whichever block the last createBlock or createBossBlock call configured, since each of
	/// those calls reassigns it.
	/// </summary>
	public BlockController blockController;
	
	public tk2dStaticSpriteBatcher popup;
	
	public PopupController popupController;
	
	/// <summary>
	/// Each pooled kind has two lists: the *Array list holds objects in play, and the *ListArray
	/// list holds deactivated ones waiting for reuse. NPCs and NPC bullets have only an in-play
	/// list.
	/// </summary>
	private ArrayList herobulletArray;
	private ArrayList herobulletListArray;
	private ArrayList blockArray;
	private ArrayList blockListArray;
	private ArrayList npcbulletArray;
	private ArrayList npcArray;
	
	private float blockTime;
	private int indexBlock;
	
	public tk2dAnimatedSprite aniItem;
	
	private ArrayList itemArray;
	private ArrayList itemListArray;
	
	private float itemTime;
	private int indexItem;
   
	public tk2dTextMesh score;
	public tk2dTextMesh life;
	public tk2dTextMesh total;
	
	private const float BLOCK_TIME = 0.5f;
	private const float ITEM_TIME = 1f;

	//map
	public short[,] mapData;
	
	/// <summary>
	/// One map column spans BLOCK_WIDTH of scroll distance and one row spans BLOCK_HEIGHT of
	/// height, so checkBlock turns distance into a column index and a row index into a y offset
	/// down from 1.
	/// </summary>
	public const float BLOCK_WIDTH = 0.0875f;
	public const float BLOCK_HEIGHT = 0.04375f;

	/// <summary>
	/// indexMap is the column most recently reached and flagMap tells whether that column has
	/// already been spawned. indexColumnNum and indexRowNum are the sizes of mapData, which is read
	/// as [row, column].
	/// </summary>
	public int indexMap;
	public int indexColumnNum;
	public int indexRowNum;
	/// <summary>
	/// Total scroll distance since the stage began; checkBlock adds the current game speed to it on
	/// each GAME_ON physics step.
	/// </summary>
	public float distance;
	
	public bool flagMap;
	
	/// <summary>
	/// The map marker's x starts at positXmapHeroReal and moves widthMapHero per column, but it is
	/// never placed left of positXmapHero.
	/// </summary>
	private const float positYmapHero = 0.0328657f;
	private const float positXmapHero = 0.02875845f;
	private const float positXmapHeroReal = -0.057692308f;
	private const float widthMapHero = 0.0028846154f;
	
	public AudioClip blockCrash;
	
	/// <summary>
	/// shakeScreen raises shakeFlag; indexShake then walks Util.shakes, one camera position per
	/// physics step.
	/// </summary>
	public bool shakeFlag;
	private int indexShake;
	
	//gameUI
	public tk2dStaticSpriteBatcher popupBase;
	/// <summary>
	/// Each selection screen has its own popup. setGameState activates one at showPosit and parks
	/// the others at hidePosit.
	/// </summary>
	public tk2dSlicedSprite popupHero;
	public tk2dSlicedSprite popupFriend;
	public tk2dSlicedSprite popupHurt;
	public tk2dSlicedSprite popupGotoBody;
	
	/// <summary>
	/// setGameState fills in four friend buttons with matching lock overlays, and the stage buttons
	/// with lock, trophy and score overlays.
	/// </summary>
	public tk2dSprite[] friends = new tk2dSprite[4];
	public tk2dSprite[] friendsRock = new tk2dSprite[4];
	
	public tk2dSprite[] stageSprite = new tk2dSprite[7];
	public tk2dSprite[] stageRock = new tk2dSprite[7];
	public tk2dSprite[] stagePrize = new tk2dSprite[7];
	
	public tk2dTextMesh[] stageScore = new tk2dTextMesh[7];
	
	public tk2dSprite mainIframe;
	public tk2dAnimatedSprite selectHero;
	public tk2dAnimatedSprite selectedHero;
	
	public float createX = 1.5f;
	
	/// <summary>
	/// The two positions differ only in y, so a hidden popup sits 1 unit above the place where it
	/// is shown.
	/// </summary>
	private Vector3 hidePosit = new Vector3 (0.75f, 1.5f, -1.2f);
	private Vector3 showPosit = new Vector3 (0.75f, 0.5f, -1.2f);
				
	//gameinfo
	public tk2dAnimatedSprite aniInfo;
	
	/// <summary>
	/// indexInfo is the step within the running info animation's position table. flagInfo is true
	/// while that animation runs and stops a new one from starting.
	/// </summary>
	private int indexInfo;
	private bool flagInfo;
	
	/// <summary>
	/// Counts blocks made by the Transform overload of createBossBlock. This class lowers it only
	/// by setting it to 0 in clearBlock.
	/// </summary>
	public int NpcBlockNum {
		get {
			return npcBlockNum;
		}
		set {
			npcBlockNum = value;
		}
	}
	
	private int npcBlockNum;
	/// <summary>
	/// Counts objects cloned because their free list was empty. Reusing an object from a free list
	/// does not change these counts.
	/// </summary>
	private int blockTotalNum;
	private int itemTotalNum;
	private int herobulletTotalNum;
	
	public SoundManager soundManager;
	public EffectManager effectManager;
	public SceneManager sceneManager;
	
	public MainSceneController mainSceneController;
	
	void Awake () {
		
	}
	
	/// <summary>
	/// Creates the lists before anything can spawn, links the PopupController back to this board,
	/// and clones the three backgrounds and the hero.
	/// </summary>
	void Start () {
		blockTotalNum = 0;
		itemTotalNum = 0;
		herobulletTotalNum = 0;
		blockArray = new ArrayList();
	    blockListArray = new ArrayList();
	    itemArray = new ArrayList();
		itemListArray = new ArrayList ();
		herobulletArray = new ArrayList ();
		herobulletListArray = new ArrayList ();
		
		popupController = GetComponent<PopupController>();
		popupController.setGameBoard (this);

		tk2dSprite[] sprites = new tk2dSprite[3];
		
		sprites [0] = (tk2dSprite)Instantiate (prefabBg, BgManager.leftBg, Quaternion.identity);
		sprites [1] = (tk2dSprite)Instantiate (prefabBg, BgManager.rightBg, Quaternion.identity);
		sprites [2] = (tk2dSprite)Instantiate (prefabBg, BgManager.startBg, Quaternion.identity);
		
		// The hero prefab field is replaced by its clone and given this board; NPCs later get
		// aniHero as their target.
		aniHero = (tk2dAnimatedSprite)Instantiate (aniHero, HeroConroller.positStart, Quaternion.identity);
		hero = aniHero.GetComponent<HeroConroller>();
		hero.gameboard = this;
		
		BgManager.Instance.setBgSprites (sprites);

		// Opens hero selection first. The next lines then deactivate popupBase and popupHero again
		// and move them to hidePosit, so Start ends in GAME_SELECT_HERO with those two hidden.
		gotoSelectHero ();
		
		Util.setObjectActivate(popupBase.gameObject, false);
		popupBase.transform.position = hidePosit;
		
		Util.setObjectActivate(popupHero.gameObject, false);
		popupHero.GetComponent<Renderer>().enabled = false;
		popupHero.transform.position = hidePosit;
		
		aniInfo.GetComponent<Renderer>().enabled = false;
		
		// Sets life to 13 and sets stage, stage score and bullet power to 0. setLife does nothing
		// more unless the value is -1.
		setGameInfo();
		
		total.text = "" + GManager.Instance.getTotalScore ();
		total.Commit ();
		
		// The manager components are looked up only here, after gotoSelectHero and setGameInfo.
		// Neither of those paths uses soundManager, sceneManager or mainSceneController, and
		// nothing placed above this point may use them either.
		soundManager = GetComponent<SoundManager>();
		effectManager = GetComponent<EffectManager>();
		sceneManager = GetComponent<SceneManager>();
		mainSceneController = GetComponent<MainSceneController>();
		
		soundManager.playBGM ();
		
	}
	
	/// <summary>
	/// Shows the chosen hero's face on the map marker, then loads the current stage. An IndexHero
	/// that matches none of the four cases leaves the marker sprite as it was.
	/// </summary>
	public void gameStart () {
		hero.setAction(HeroConroller.ACTION_START);
		switch(GManager.Instance.IndexHero) {
		case GManager.HERO_JACK :
			mapHero.spriteId = mapHero.GetSpriteIdByName("jack_0");
			break;
		case GManager.HERO_JIMMY :
			mapHero.spriteId = mapHero.GetSpriteIdByName("jimmy_0");
			break;
		case GManager.HERO_JOICE :
			mapHero.spriteId = mapHero.GetSpriteIdByName("nana_0");
			break;
		case GManager.HERO_PETER :
			mapHero.spriteId = mapHero.GetSpriteIdByName("peter_0");
			break;
		}
		initGameStart ();
	}
	
	/// <summary>
	/// Full reset for a new run: it also sets GameStage back to 0, which restartGame does not do.
	/// </summary>
	public void setGameInfo () {
		setLife (13);
		GManager.Instance.GameStageScore = 0;
		GManager.Instance.GameStage = 0;
		GManager.Instance.BulletPower = 0;
	}
	
	/// <summary>
	/// Replays the current GameStage from its start with life 13, stage score 0 and bullet power 0.
	/// Apart from those resets it runs the same steps, in the same order, as initGameStart.
	/// </summary>
	public void restartGame () {
		setLife (13);
		GManager.Instance.GameStageScore = 0;
		GManager.Instance.BulletPower = 0;
		
		// loadGameMapFile is given this board along with the file name for the current GManager
		// stage.
		GRManager.Instance.loadGameMapFile (this, GManager.Instance.getMapDataFileName ());
		
		initStage();

	    score.text = GManager.Instance.GameStageScore + "";
	    score.Commit();
		
		// The NPC and NPC bullet lists are replaced rather than cleared; initStage has already
		// destroyed the objects in the old lists.
		npcbulletArray = new ArrayList ();
		npcArray = new ArrayList ();
		
		BgManager.Instance.startSprites (GManager.Instance.getBgNum ());
	
		// Speed index 0 is written to both BgManager and GManager, and checkBlock adds GManager's
		// speed to distance on each step.
		setGameSpeed (0);
		
		// Entering GAME_ON hides every selection popup and lets FixedUpdate scroll the stage; the
		// READY info animation then plays on top.
		setGameState (GAME_ON);
		
		startGameInfo (INFO_READY);

		soundManager.playSound (SoundManager.SOUND_GAME_START);
	}
	
	/// <summary>
	/// Starts the current GameStage from column 0 without changing life or bullet power. gameStart
	/// calls it once the hero has been chosen.
	/// </summary>
	public void initGameStart () {
		
		GRManager.Instance.loadGameMapFile (this, GManager.Instance.getMapDataFileName ());
		
		initStage();

	    score.text = GManager.Instance.GameStageScore + "";
	    score.Commit();
		
		npcbulletArray = new ArrayList ();
		npcArray = new ArrayList ();
		
		BgManager.Instance.startSprites (GManager.Instance.getBgNum ());
	
		setGameSpeed (0);
		
		setGameState (GAME_ON);
		
		startGameInfo (INFO_READY);
		
		soundManager.playSound (SoundManager.SOUND_GAME_START);
	}
	
	/*
	 * setting stage
	 * item delete
	 * block delete
	 * bullet delete
	 * npc delete
	 */
	private void initStage () {
		
		// Resets the scroll position so that checkBlock spawns column 0 on its next step. It then
		// returns blocks, items and hero bullets to their free lists and destroys NPCs and their
		// bullets.
		distance = 0f;
		indexMap = 0;
		flagMap = false;
		createX = 1.5f;
		
		clearItem ();
		clearBlock ();
		clearBulletHero ();
		clearNpc ();
		clearBulletNpc ();
	}
	
	/// <summary>
	/// If the current stage is the last of its theme, no new stage is loaded and only the stage
	/// score is reset. Otherwise GameStage goes up by one and the next map is loaded and started
	/// the same way as in initGameStart. In both cases the score display is reset and the total is
	/// redrawn from GManager.
	/// </summary>
	public void nextStage () {
		
		if (GManager.Instance.isEndThemeStage ()) {
			Debug.Log ("endthemestage true clear theme therefore choice hurt");
		} else {
			GManager.Instance.GameStage ++;
		
			GRManager.Instance.loadGameMapFile (this, GManager.Instance.getMapDataFileName ());
			
			BgManager.Instance.startSprites (GManager.Instance.getBgNum ());
			
			setGameSpeed (0);
			
			initStage ();
			
			setGameState (GAME_ON);
			
			startGameInfo (INFO_READY);
	
			soundManager.playSound (SoundManager.SOUND_GAME_START);
		}
		
		// Reset on both branches. checkBlock saves the stage score through setStageScore when the
		// stage ends.
		GManager.Instance.GameStageScore = 0;
		score.text = "" + GManager.Instance.GameStageScore;
		score.Commit();
		
		total.text = "" + GManager.Instance.getTotalScore ();
		total.Commit ();
	}
	
	/// <summary>
	/// Mouse button 0 drives the hero's FlyFlag only in GAME_ON: a press sets it and a release
	/// clears it, so the flag stays true while the button is held.
	/// </summary>
	void Update () {
		if (gameState == GAME_ON) {
			if (Input.GetMouseButtonDown (0)) {
				hero.FlyFlag = true;
			} else if (Input.GetMouseButtonUp (0)) {
				hero.FlyFlag = false;
			}
		}
		
		// On Android the back key steps back one screen. It quits from the main scene, asks to
		// exit during play, and steps from stage select to friend select to hero select to the
		// main scene. It returns from help to the main scene and does nothing in GAME_PAUSE or
		// GAME_GOTO_BODY.
		if (Application.platform == RuntimePlatform.Android) {  
            if (Input.GetKeyDown(KeyCode.Escape)) {
				switch (sceneManager.currentScene) {
				case SceneManager.SCENE_MAIN:
					Application.Quit();
					break;
					
				case SceneManager.SCENE_GAME:
					switch (gameState) {
					case GameBoard.GAME_ON :
                        exitGame();
						break;
					case GameBoard.GAME_PAUSE :
						break;
					case GameBoard.GAME_SELECT_HERO :
                        gotoMain ();
						break;
					case GameBoard.GAME_SELECT_FRIEND :
                        gotoSelectHero ();
						break;
					case GameBoard.GAME_SELECT_HURT :
                        gotoSelectFriend ();
						break;
					case GameBoard.GAME_GOTO_BODY :
						break;
					}					
					break;
					
					
				case SceneManager.SCENE_HELP:
					sceneManager.gotoMainScene ();
					break;
				}	
				
            }		 
        }		
	}
	
	/// <summary>
	/// Gameplay moves forward only here and only in GAME_ON, so scrolling, spawning, shaking and
	/// info animations each advance one step per physics tick and stop together when gameState
	/// changes.
	/// </summary>
	void FixedUpdate () {
		if (gameState == GAME_ON) {
			BgManager.Instance.process();
			checkBlock();
			
			// Each step moves the camera to the next Util.shakes entry. One step after the last
			// entry the index goes back to 0 and the flag drops, so a table of n entries shakes
			// for n + 1 steps.
			if (shakeFlag) {
				if (indexShake >= Util.shakes.Length) {
					indexShake = 0;
					shakeFlag = false;
				} else {
					GetComponent<Camera>().transform.position = Util.shakes[indexShake];
					indexShake++;
				}
			}
			
			// infoState was set by startGameInfo; processGameInfo does nothing while no info
			// animation is running.
			processGameInfo (infoState);
					
		} else {
			switch (gameState) {
			case GAME_PAUSE :
				break;
			case GAME_SELECT_HERO :
				break;
			case GAME_SELECT_FRIEND :
				break;
			case GAME_SELECT_HURT :
				break;
			// Slides selectHero right by 0.02 per step, starting from the x of 0.4380082 set by
			// setGameState. After 33 steps x is about 1.098, and on the next step the hero is
			// parked at y 1.5, play starts and gameStart loads the stage.
			case GAME_GOTO_BODY :
				if (selectHero.transform.position.x >= 1.09f) {
					Util.print (className, "call setGameState:");
					selectHero.transform.position = new Vector3 (0.5f, 1.5f, 0f);
					setGameState (GAME_ON);
					gameStart ();
				} else {
					selectHero.transform.position += new Vector3 (0.02f, 0, 0);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Plays SOUND_BLOCK through soundManager, but only while GManager.SoundFlag is true.
	/// </summary>
	public void playBlockCrash () {
		if (GManager.Instance.SoundFlag) {
			soundManager.playSound (SoundManager.SOUND_BLOCK);
		}
	}
	
	/// <summary>
	/// Takes the oldest free bullet and reactivates it at posit, or clones aniHeroBullet when the
	/// free list is empty. Either way, setAniType configures the bullet and it joins the in-play
	/// list.
	/// </summary>
	public void createBulletHero (Vector3 posit, int type) {
		
		tk2dAnimatedSprite sprites = null;
		BulletHero bullet = null;
		
		if (herobulletListArray != null) {
			
			if (herobulletListArray.Count > 0) {
				
				sprites = (tk2dAnimatedSprite)herobulletListArray[0];
				herobulletListArray.RemoveAt(0);
				bullet = sprites.GetComponent<BulletHero>();
				bullet.ActiveBullet (posit);
				
			} else {
				herobulletTotalNum ++;
				sprites = (tk2dAnimatedSprite)Instantiate(aniHeroBullet, posit, Quaternion.identity);
				bullet = sprites.GetComponent<BulletHero>();
			}
		}
		
		bullet.setAniType (this, type);
		
		herobulletArray.Add(sprites);
	}

	/// <summary>
	/// Moves the bullet with the matching transform from the in-play list to the free list without
	/// deactivating it. Returning right after Remove keeps the foreach from reading the changed
	/// ArrayList, which would throw. Returns false when the list is empty or the transform is not
	/// in it.
	/// </summary>
	public bool deleteBulletHero (Transform trans) {
		
		if (herobulletArray != null && herobulletArray.Count > 0) {
			foreach (tk2dSprite spt in herobulletArray) {
				if (spt.gameObject.transform == trans) {
					herobulletArray.Remove(spt);
					herobulletListArray.Add(spt);
					return true;
				}				
			}
			Debug.Log ("Error: Couldn't find obj");
			return false;
		} else { 
			return false; 					
		}
	}
	
	/// <summary>
	/// Deactivates every bullet in play and adds it to the free list. The in-play list is emptied
	/// only after the loop, because it cannot change during foreach.
	/// </summary>
	public void clearBulletHero () {
		
		if (herobulletArray != null && herobulletArray.Count > 0) {
			BulletHero script = null;
			foreach (tk2dSprite spt in herobulletArray) {
				script = spt.GetComponent<BulletHero>();
				script.EnactiveBullet ();
				herobulletListArray.Add(spt);
			}
			herobulletArray.Clear();	
		}
	}
	
	/// <summary>
	/// Calls bulletBomb(true) on each bullet in play and leaves both lists unchanged.
	/// </summary>
	public void clearBulletHeroBomb () {
		if (herobulletArray != null && herobulletArray.Count > 0) {
			foreach (tk2dSprite spt in herobulletArray) {
				BulletHero script = spt.GetComponent<BulletHero>();
				script.bulletBomb (true);
			}
		}
	}
	
	/// <summary>
	/// NPC bullets are not pooled: each one is a fresh clone of aniNpcBullet, tracked until
	/// deleteBulletNpc or clearBulletNpc removes it.
	/// </summary>
	public void createBulletNpc (Vector3 posit, int type) {
		
		tk2dAnimatedSprite sprites = (tk2dAnimatedSprite)Instantiate(aniNpcBullet, posit, Quaternion.identity);
		BulletNpc bullet = sprites.GetComponent<BulletNpc>();
		
		bullet.setAniType (this, type);
		
		npcbulletArray.Add(sprites);
	}
	
	/// <summary>
	/// Only removes the list entry; this method does not destroy the object.
	/// </summary>
	public bool deleteBulletNpc (Transform trans){
		if (npcbulletArray != null && npcbulletArray.Count > 0) {
			foreach (tk2dSprite spt in npcbulletArray) {
				if (spt.gameObject.transform == trans) {
					npcbulletArray.Remove(spt);
					return true;
				}				
			}
			Debug.Log ("Error: Couldn't find obj");
			return false;
		} else { 
			return false; 					
		}
	}
	
	/// <summary>
	/// Destroys every NPC bullet object and empties the list.
	/// </summary>
	public void clearBulletNpc () {
		if (npcbulletArray != null && npcbulletArray.Count > 0) {
			foreach (tk2dSprite spt in npcbulletArray) {
				Destroy(spt.gameObject);
			}
			npcbulletArray.Clear();
		}
	}
	
	
	/// <summary>
	/// type here is already the NPC subtype, so START_NPC is added back before createNpc subtracts
	/// it. The new wolf is then found by exact position, and the first NPC in the list at posit
	/// gets subType. If no NPC matches, nothing is set.
	/// </summary>
	public void createNpcWolf (Vector3 posit, int type, int subType) {
		createNpc (posit, type + GManager.START_NPC);
		
		if (npcArray != null && npcArray.Count > 0) {
			foreach (tk2dAnimatedSprite spt in npcArray) {
				if (spt.gameObject.transform.position == posit) {
					NpcWolf npc = spt.GetComponent<NpcWolf>();
					npc.setSubType (subType);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// type is a raw map code, and subtracting START_NPC gives the Npc subtype; for example, a map
	/// code of START_NPC + Npc.NPC_SEAL gives NPC_SEAL. Each case clones its prefab and gives it
	/// the hero clone and this board.
	/// </summary>
	public void createNpc (Vector3 posit, int type) {
		
		tk2dAnimatedSprite sprites = null;
		
		int subType = type - GManager.START_NPC;
		switch (subType) {
		case Npc.NPC_MUSHROOM :
			sprites = (tk2dAnimatedSprite)Instantiate(aniMushroom, posit, Quaternion.identity);
			NpcMushroom npcMushroom = sprites.GetComponent<NpcMushroom>();
			npcMushroom.setHero (aniHero, this);
			break;
		case Npc.NPC_SBIRD :
			sprites = (tk2dAnimatedSprite)Instantiate(aniSbird, posit, Quaternion.identity);
			NpcSbird npcSbird = sprites.GetComponent<NpcSbird>();
			npcSbird.setHero (aniHero, this);
			break;
		case Npc.NPC_SEAL :
			sprites = (tk2dAnimatedSprite)Instantiate(aniSeal, posit, Quaternion.identity);
			NpcSeal npcSeal = sprites.GetComponent<NpcSeal>();
			npcSeal.setHero (aniHero, this);
			break;
		case Npc.NPC_WOLF :
			sprites = (tk2dAnimatedSprite)Instantiate(aniWolf, posit, Quaternion.identity);
			NpcWolf npcWolf = sprites.GetComponent<NpcWolf>();
			npcWolf.setHero (aniHero, this);
			break;
		case Npc.NPC_GORILLA :
			sprites = (tk2dAnimatedSprite)Instantiate(aniGorilla, posit, Quaternion.identity);
			NpcGorilla npcGorilla = sprites.GetComponent<NpcGorilla>();
			npcGorilla.setHero (aniHero, this);
			break;
		case Npc.NPC_BBIRD :
			sprites = (tk2dAnimatedSprite)Instantiate(aniBbird, posit, Quaternion.identity);
			NpcBbird npcBbird = sprites.GetComponent<NpcBbird>();
			npcBbird.setHero (aniHero, this);
			break;
		case Npc.NPC_MUMMY :
			sprites = (tk2dAnimatedSprite)Instantiate(aniMummy, posit, Quaternion.identity);
			NpcMummy npcMummy = sprites.GetComponent<NpcMummy>();
			npcMummy.setHero (aniHero, this);
			break;
		case Npc.NPC_MUMMY_KING :
			break;
		}
		// NPC_MUMMY_KING, and any subtype without a case, leaves sprites null, so nothing is
		// configured or tracked.
		if (sprites == null) return;
		
		Npc npc = sprites.GetComponent<Npc>();
		npc.setNpcType (this, subType);
		
		npcArray.Add(sprites);
	}
	
	/// <summary>
	/// Removes the matching NPC from the list without destroying it. checkBlock waits for this list
	/// to be empty before it ends a stage, so every NPC must leave it through here or through
	/// clearNpc.
	/// </summary>
	public bool deleteNpc (Transform trans){
		
		if (npcArray != null && npcArray.Count > 0) {
			foreach (tk2dSprite spt in npcArray) {
				if (spt.gameObject.transform == trans) {
					npcArray.Remove(spt);
					return true;
				}				
			}
			Debug.Log ("Error: Couldn't find obj");
			return false;
		} else { 
			return false; 					
		}
	}
	
	/// <summary>
	/// Destroys every NPC object and empties the list.
	/// </summary>
	public void clearNpc () {
		if (npcArray != null && npcArray.Count > 0) {
			foreach (tk2dSprite spt in npcArray) {
				Destroy(spt.gameObject);
			}
			npcArray.Clear();
		}
	}
	
	/// <summary>
	/// Adds the game speed to distance and turns it into a column with (int)(distance /
	/// BLOCK_WIDTH); at distance 0.2 that is (int)2.29 = 2. A column is spawned once, on the first
	/// step where it equals indexMap while flagMap is false. The step that first reaches a new
	/// column only moves indexMap, so spawning happens one step later.
	/// </summary>
	public void checkBlock () {
		
		distance += GManager.Instance.getGameSpeed ();
		int currentMapIndex = (int)(distance/BLOCK_WIDTH);

		// Past the last column, the stage ends only after no NPCs remain; until then the board
		// keeps scrolling with nothing new spawned. This branch then repeats on every step, so the
		// hero.Action checks limit the clear sound and setStageScore to the first pass.
		if (currentMapIndex >= indexColumnNum) {	//stage end
			if (npcArray.Count == 0)  {
			Debug.Log ("Game complete~!");
			clearBlock ();
			clearItem ();
			clearBulletHero ();
			clearBulletNpc ();
				// The last stage of a theme gets ACTION_CLEAR_THEME and the level-up banner; any
				// other stage gets ACTION_CLEAR and the clear banner. startGameInfo ignores the
				// call while a banner is already running.
				if (GManager.Instance.isEndThemeStage ()) {
					if (hero.Action != HeroConroller.ACTION_CLEAR_THEME) {
						soundManager.playSound (SoundManager.SOUND_GAME_CLEAR);	
						GManager.Instance.setStageScore (GManager.Instance.IndexFriend, GManager.Instance.GameStage, GManager.Instance.GameStageScore);
					}
					hero.setAction (HeroConroller.ACTION_CLEAR_THEME);	
					startGameInfo (INFO_LEVELUP);
				} else {
					if (hero.Action != HeroConroller.ACTION_CLEAR) {
						soundManager.playSound (SoundManager.SOUND_GAME_CLEAR);
					GManager.Instance.setStageScore (GManager.Instance.IndexFriend, GManager.Instance.GameStage, GManager.Instance.GameStageScore);
					}
					hero.setAction (HeroConroller.ACTION_CLEAR);	
					startGameInfo (INFO_CLEAR);
				}
			}
		} else if (currentMapIndex == indexMap && !flagMap) {
			// distRemain is how far distance has moved into this column, and spawns are shifted
			// left by that amount to line up with content already scrolling. For example, distance
			// 0.2 at column 2 gives 0.2 - 0.175 = 0.025, so x = 1.475.
			flagMap = true;
			float distRemain = distance - currentMapIndex*BLOCK_WIDTH;
			// The range of each row's map code picks what to spawn. Blocks get a y of 1 - (i +
			// type + 1) * BLOCK_HEIGHT and the background number plus 1 as their type. Items sit
			// 0.04 right of and 0.02 below an NPC in the same cell. Codes outside the three ranges
			// spawn nothing.
			for (int i = 0; i < indexRowNum; i++) {
				short type = mapData[i, indexMap];
				
				if (type >= GManager.START_BLOCK && type <= GManager.END_BLOCK) {
					//block
					createBlock (new Vector3 (1.5f - distRemain, 1 - (i+type+1)*BLOCK_HEIGHT, -0.1f), GManager.Instance.getBgNum() + 1, type);

				} else if (type >= GManager.START_ITEM && type <= GManager.END_ITEM) {
					//item
					createItem (new Vector3 (1.5f - distRemain + 0.04f, 1 - i*BLOCK_HEIGHT - 0.02f, -0.1f), type);
				} else if (type >= GManager.START_NPC && type <= GManager.END_NPC) {
					//npc
					createNpc (new Vector3 (1.5f - distRemain, 1 - i*BLOCK_HEIGHT, -0.1f), type);
				}
			}
			
			//mapHero
			float posit = positXmapHeroReal + (currentMapIndex*(widthMapHero));
			// Marker x is positXmapHeroReal + column * widthMapHero, held at positXmapHero until
			// that sum passes it. Column 10 gives about -0.0288 and stays held, while column 30
			// gives about 0.02885, the first value past 0.02875845.
			if (posit <= positXmapHero) {
				mapHero.transform.position = new Vector3 (positXmapHero, positYmapHero, -0.4f);
			} else {
				mapHero.transform.position = new Vector3 (posit, positYmapHero, -0.4f);
			}
		} else if (currentMapIndex>indexMap) {
			indexMap = currentMapIndex;
			flagMap = false;
		}
	}
	
	/// <summary>
	/// Pooled in the same way as createBulletHero: it reuses the oldest free block at posit or
	/// clones blockSprite, then configures the block as NORMAL with the given type and num.
	/// </summary>
	public void createBlock (Vector3 posit, int type, int num) {
		
		tk2dSprite sprites = null;
		
		if (blockListArray != null) {
			
			if (blockListArray.Count>0) {
				
				sprites = (tk2dSprite)blockListArray[0];
				blockListArray.RemoveAt(0);
				blockController = sprites.GetComponent<BlockController>();
				blockController.ActiveBlock (posit);
				
			} else {
				blockTotalNum ++;
				sprites = (tk2dSprite)Instantiate(blockSprite, posit, Quaternion.identity);
				blockController = sprites.GetComponent<BlockController>();
			}
		}
		
		blockController.setBlockType (this, type, num, BlockController.NORMAL);
		
		blockArray.Add(sprites);	
	}
	
	/// <summary>
	/// Pooled like createBlock, configured with blocktype, then given its start and end positions.
	/// It does not change NpcBlockNum.
	/// </summary>
	public void createBossBlock (Vector3 posit, int type, int num, int blocktype, Vector3 start, Vector3 end) {
		
		tk2dSprite sprites = null;
		
		if (blockListArray != null) {
			
			if (blockListArray.Count>0) {
				
				sprites = (tk2dSprite)blockListArray[0];
				blockListArray.RemoveAt(0);
				blockController = sprites.GetComponent<BlockController>();
				blockController.ActiveBlock (posit);
				
			} else {
				blockTotalNum ++;
				sprites = (tk2dSprite)Instantiate(blockSprite, posit, Quaternion.identity);
				blockController = sprites.GetComponent<BlockController>();
			}
		}
		
		blockController.setBlockType (this, type, num, blocktype);
		blockController.setPosit (start, end);
		
		blockArray.Add(sprites);	
	}
	
	/// <summary>
	/// Pooled like createBlock and configured with blocktype, then given trans and counted in
	/// NpcBlockNum.
	/// </summary>
	public void createBossBlock (Vector3 posit, int type, int num, int blocktype, Transform trans) {
		
		tk2dSprite sprites = null;
		
		if (blockListArray != null) {
			
			if (blockListArray.Count>0) {
				
				sprites = (tk2dSprite)blockListArray[0];
				blockListArray.RemoveAt(0);
				blockController = sprites.GetComponent<BlockController>();
				blockController.ActiveBlock (posit);
				
			} else {
				blockTotalNum ++;
				sprites = (tk2dSprite)Instantiate(blockSprite, posit, Quaternion.identity);
				blockController = sprites.GetComponent<BlockController>();
			}
		}
		
		blockController.setBlockType (this, type, num, blocktype);
		blockController.setTrans (trans);
		
		blockArray.Add(sprites);	
			
		NpcBlockNum ++;
	}
			
	/// <summary>
	/// Returns the matching block to the free list and removes it from play, ending the loop at
	/// once so the ArrayList is never enumerated after it changes. It does not deactivate the
	/// block.
	/// </summary>
	public bool deleteBlock (Transform trans) {
		if (blockArray != null && blockArray.Count > 0) {
			foreach (tk2dSprite spt in blockArray) {
				if (spt.gameObject.transform == trans) {
					blockListArray.Add(spt);
					blockArray.Remove(spt);
					return true;
				}				
			}
			Debug.Log ("Error: Couldn't find obj");
			return false;
		} else { 
			return false; 					
		}
	}
	
	/// <summary>
	/// Deactivates and pools every block in play, and sets NpcBlockNum to 0 even when no blocks are
	/// in play.
	/// </summary>
	public void clearBlock () {
		if (blockArray != null && blockArray.Count > 0) {
			BlockController script = null;
			foreach (tk2dSprite spt in blockArray) {
				script = spt.GetComponent<BlockController>();
				script.EnactiveBlock ();
				blockListArray.Add(spt);
			}
			blockArray.Clear();
		}
		
		NpcBlockNum = 0;
	}
	
	/// <summary>
	/// Same pooling as createBlock: it reuses the oldest free item at posit or clones aniItem, then
	/// setType configures it.
	/// </summary>
	public void createItem (Vector3 posit, int type) {
		tk2dAnimatedSprite sprites = null;
		ItemConroller item = null;
		
		if (itemListArray != null) {
			
			if (itemListArray.Count > 0) {
				
				sprites = (tk2dAnimatedSprite)itemListArray[0];
				itemListArray.RemoveAt(0);
				item = sprites.GetComponent<ItemConroller>();
				item.ActiveItem (posit);
				
			} else {
				itemTotalNum ++;
				sprites = (tk2dAnimatedSprite)Instantiate(aniItem, posit, Quaternion.identity);
				item = sprites.GetComponent<ItemConroller>();
			}
		}
		
		item.setType (this, type);
		
		itemArray.Add(sprites);
	}
	
	/// <summary>
	/// Moves the matching item from the in-play list to the free list and returns at once, without
	/// deactivating it. Returns false if the item is not found.
	/// </summary>
	public bool deleteItem (Transform trans) {
		if (itemArray != null && itemArray.Count > 0) {
			foreach (tk2dSprite spt in itemArray) {
				if (spt.gameObject.transform == trans) {
					itemArray.Remove(spt);
					itemListArray.Add(spt);
					return true;
				}				
			}
			Debug.Log ("Error: Couldn't find obj");
			return false;
		} else { 
			return false;					
		}
	}
	
	/// <summary>
	/// Deactivates every item in play and adds it to the free list, then empties the in-play list.
	/// </summary>
	public void clearItem () {
		if (itemArray != null && itemArray.Count > 0) {
			ItemConroller script = null;
			foreach (tk2dSprite spt in itemArray) {
				script = spt.GetComponent<ItemConroller>();
				script.EnactiveItem ();
				itemListArray.Add(spt);
			}
			itemArray.Clear();
		}
	}
	
	/// <summary>
	/// Stores the map with column and row as its sizes and saves total as GameStageTotal. It also
	/// sets the minimap to the sprite named getMapImageName() + ".map". checkBlock uses
	/// indexColumnNum to find the stage end and indexRowNum to limit each column.
	/// </summary>
	public void setMapData (short[,] map, int column, int row, int total){
		mapData = map;
		
		indexColumnNum = column;
		indexRowNum = row;
		
		GManager.Instance.GameStageTotal = total;
		
		string fileName = GManager.Instance.getMapImageName() + ".map";
		blockMap.spriteId = blockMap.GetSpriteIdByName(fileName);
	}
	
	/// <summary>
	/// Adds to GManager's stage score and redraws the score text from it.
	/// </summary>
	public void addScore (int addScore) {
		GManager.Instance.GameStageScore += addScore;
		score.text = GManager.Instance.GameStageScore + "";
	    score.Commit();		
	}
	
	/// <summary>
	/// Stores and shows the life count. Only a value of exactly -1 ends the game: it clears every
	/// spawned object, moves the hero to positHeroHide and opens the game over popup.
	/// </summary>
	public void setLife (int lifeNum) {
		GManager.Instance.GameLife = lifeNum;
		life.text = lifeNum + "";
	    life.Commit();
		
		if (GManager.Instance.GameLife == -1) {
			clearBlock ();
			clearItem ();
			clearBulletHero ();
			clearBulletNpc ();
			clearNpc ();
			
			aniHero.transform.position = HeroConroller.positHeroHide;
			popupController.startPopup (PopupController.GAME_OVER);
		}
	}
	
	/// <summary>
	/// Sets up the popups for the new state before storing it, so gameState still holds the old
	/// value while a case runs. GAME_PAUSE only records the state and leaves the screen as it is.
	/// </summary>
	public void setGameState (int state) {
		
		Util.print (className, "setGameState::" + state);
		
		switch (state) {
		case GAME_ON :
			
			Util.setObjectActivate(popupBase.gameObject 	, false);
			popupBase.transform.position 	= hidePosit;
			
			Util.setObjectActivate(popupHero.gameObject, false);
			popupHero.transform.position 	= hidePosit;
			
			Util.setObjectActivate(popupFriend.gameObject	, false);
			popupFriend.transform.position 	= hidePosit;
			
			Util.setObjectActivate(popupHurt.gameObject	, false);
			popupHurt.transform.position 	= hidePosit;
			
			Util.setObjectActivate(popupGotoBody.gameObject	, false);
			popupGotoBody.transform.position 	= hidePosit;
			
			if (mainIframe.GetComponent<Renderer>().enabled) {
				mainIframe.GetComponent<Renderer>().enabled = false;
			}
			
			break;
		
		case GAME_PAUSE : 
			break;
			
		case GAME_SELECT_HERO :
			
			Util.setObjectActivate(popupBase.gameObject, true);
			popupBase.transform.position = showPosit;
			
			Util.setObjectActivate(popupHero.gameObject, true);
			
			// The shown popup's GameObject is active but its own Renderer is switched off. The
			// friend, stage and go-to-body popups are set up the same way in their states.
			popupHero.GetComponent<Renderer>().enabled = false;
			popupHero.transform.position = showPosit;
			
			Util.setObjectActivate(popupFriend.gameObject, false);
			popupFriend.transform.position = hidePosit;
			
			Util.setObjectActivate(popupHurt.gameObject, false);
			popupHurt.transform.position = hidePosit;
			
			Util.setObjectActivate(popupGotoBody.gameObject	, false);
			popupGotoBody.transform.position 	= hidePosit;
			
			if (mainIframe.GetComponent<Renderer>().enabled == false) {
				mainIframe.GetComponent<Renderer>().enabled = true;
			}
			
			break;
			
		case GAME_SELECT_FRIEND :
			
			hero.setArmSprite ();
			
			Util.setObjectActivate(popupBase.gameObject, true);
			popupBase.transform.position = showPosit;
			
			Util.setObjectActivate(popupHero.gameObject, false);
			popupHero.transform.position = hidePosit;
			
			Util.setObjectActivate(popupFriend.gameObject, true);
			popupFriend.GetComponent<Renderer>().enabled = false;
			popupFriend.transform.position = showPosit;
			
			Util.setObjectActivate(popupHurt.gameObject, false);
			popupHurt.transform.position = hidePosit;
			
			Util.setObjectActivate(popupGotoBody.gameObject	, false);
			popupGotoBody.transform.position 	= hidePosit;
			
			if (mainIframe.GetComponent<Renderer>().enabled == false) {
				mainIframe.GetComponent<Renderer>().enabled = true;
			}
			
			// A cleared friend is drawn healthy and unlocked. Any other friend shows its plain
			// sprite and is unlocked only if it is the first one or the friend before it is
			// cleared. For example, with friends 0 and 1 cleared and friend 2 not, friend 2 has no
			// lock and friend 3 does.
			for (int i = 0; i < 4; i++) {
				tk2dButton button = null;
				string spriteName = "";
				if (GManager.Instance.checkClearFriend (i)) {
					spriteName = GManager.FRIEND_NAME[i] + GManager.FRIEND_HEALTH;
					friendsRock[i].GetComponent<Renderer>().enabled = false;
				} else {
					spriteName = GManager.FRIEND_NAME[i];
					if (i == 0) {
						friendsRock[i].GetComponent<Renderer>().enabled = false;
					} else if (GManager.Instance.checkClearFriend (i-1)) {
						friendsRock[i].GetComponent<Renderer>().enabled = false;
					} else {
						friendsRock[i].GetComponent<Renderer>().enabled = true;
					}
				}
				
				// All three button states get the same sprite name as the friend image.
				friends[i].spriteId = friends[i].GetSpriteIdByName(spriteName);
				button = friends[i].GetComponent<tk2dButton>();
				button.setButtonDownSprite (spriteName);
				button.setButtonUpSprite (spriteName);
				button.setButtonPressedSprite (spriteName);
			}
			
			
			switch(GManager.Instance.IndexHero) {
			case GManager.HERO_JACK :
				selectedHero.Play ("jack_fly_down");
				break;
			case GManager.HERO_JIMMY :
				selectedHero.Play ("jimmy_fly_down");
				break;
			case GManager.HERO_JOICE :
				selectedHero.Play ("joice_fly_down");
				break;
			case GManager.HERO_PETER :
				selectedHero.Play ("peter_fly_down");
				break;
			}
			
			break;
		
		case GAME_SELECT_HURT :
			
			Util.setObjectActivate(popupBase.gameObject, true);
			popupBase.transform.position = showPosit;
			
			Util.setObjectActivate(popupHero.gameObject, false);
			popupHero.transform.position = hidePosit;
			
			Util.setObjectActivate(popupFriend.gameObject, false);
			popupFriend.transform.position = hidePosit;
			
			Util.setObjectActivate(popupHurt.gameObject, true);
			popupHurt.GetComponent<Renderer>().enabled = false;
			popupHurt.transform.position = showPosit;
			
			Util.setObjectActivate(popupGotoBody.gameObject	, false);
			popupGotoBody.transform.position 	= hidePosit;
			
			if (mainIframe.GetComponent<Renderer>().enabled == false) {
				mainIframe.GetComponent<Renderer>().enabled = true;
			}
			
			for (int i = 0; i < stageSprite.Length; i++) {
				stageSprite[i].GetComponent<Renderer>().enabled = false;
			}
			
			// For the chosen friend, each stage shows a healthy sprite once cleared, or its
			// FRIEND_SICK suffix otherwise, with a lock from checkRockStage only while it is not
			// cleared. The score label appears only for a saved score above 0, and the trophy
			// follows getStagePrize, hidden for PRIZE_NONE.
			for (int i = 0; i < stageSprite.Length; i++) {
				stageSprite[i].GetComponent<Renderer>().enabled = true;
				tk2dButton button = null;
				string spriteName = "";
				
				if (GManager.Instance.checkClearStage (i)) {
					spriteName = GManager.FRIEND_NAME[GManager.Instance.IndexFriend] + GManager.FRIEND_HEALTH;
					stageRock[i].GetComponent<Renderer>().enabled = false;
				} else {
					spriteName = GManager.FRIEND_NAME[GManager.Instance.IndexFriend] + GManager.FRIEND_SICK[i];
					stageRock[i].GetComponent<Renderer>().enabled = GManager.Instance.checkRockStage (i);
				}
				
				if (GManager.Instance.getStageScore(GManager.Instance.IndexFriend, i) > 0) {
					stageScore[i].GetComponent<Renderer>().enabled = true;
					stageScore[i].text = "" + GManager.Instance.getStageScore(GManager.Instance.IndexFriend, i);
					stageScore[i].Commit();
				} else {
					stageScore[i].GetComponent<Renderer>().enabled = false;
				}
				
				switch (GManager.Instance.getStagePrize(GManager.Instance.IndexFriend, i)) {
				case GManager.PRIZE_NONE:
					stagePrize[i].GetComponent<Renderer>().enabled = false;
					break;
				case GManager.PRIZE_BRONZE:
					stagePrize[i].GetComponent<Renderer>().enabled = true;
					stagePrize[i].spriteId = stagePrize[i].GetSpriteIdByName("copper-trophy");
					break;
				case GManager.PRIZE_SILVER:
					stagePrize[i].GetComponent<Renderer>().enabled = true;
					stagePrize[i].spriteId = stagePrize[i].GetSpriteIdByName("silver-trophy");
					break;
				case GManager.PRIZE_GOLD:
					stagePrize[i].GetComponent<Renderer>().enabled = true;
					stagePrize[i].spriteId = stagePrize[i].GetSpriteIdByName("gold-trophy");
					break;
				}
				Util.print (className, "spriteName::" + spriteName);
				stageSprite[i].spriteId = stageSprite[i].GetSpriteIdByName(spriteName);
				button = stageSprite[i].GetComponent<tk2dButton>();
				button.setButtonDownSprite (spriteName);
				button.setButtonUpSprite (spriteName);
				button.setButtonPressedSprite (spriteName);
			}
			break;
		
		case GAME_GOTO_BODY :
		        Util.setObjectActivate(popupBase.gameObject , true);
			popupBase.transform.position = showPosit;
			
			Util.setObjectActivate(popupHero.gameObject, false);
			popupHero.transform.position = hidePosit;
			
			Util.setObjectActivate(popupFriend.gameObject, false);
			popupFriend.transform.position = hidePosit;
			
			Util.setObjectActivate(popupHurt.gameObject, false);
			popupHurt.transform.position = hidePosit;
			
			Util.setObjectActivate(popupGotoBody.gameObject, true);
			popupGotoBody.GetComponent<Renderer>().enabled = false;
			popupGotoBody.transform.position = showPosit;
			
			if (mainIframe.GetComponent<Renderer>().enabled == false) {
				mainIframe.GetComponent<Renderer>().enabled = true;
			}
			
			// selectHero plays the chosen hero's fly-down clip and is placed where FixedUpdate's
			// GAME_GOTO_BODY branch starts sliding it right.
			switch(GManager.Instance.IndexHero) {
			case GManager.HERO_JACK :
				selectHero.Play ("jack_fly_down");
				break;
			case GManager.HERO_JIMMY :
				selectHero.Play ("jimmy_fly_down");
				break;
			case GManager.HERO_JOICE :
				selectHero.Play ("joice_fly_down");
				break;
			case GManager.HERO_PETER :
				selectHero.Play ("peter_fly_down");
				break;
			}
			
			selectHero.transform.position = new Vector3 (0.4380082f, 0.4675565f, -1.5f);

			break;
		}
		
		gameState = state;
	}
	
	public int getGameState () {
		return gameState;
	}
	
	/// <summary>
	/// Writes the same index to both BgManager and GManager; checkBlock reads the speed back from
	/// GManager.
	/// </summary>
	public void setGameSpeed (int indexSpeed) {
		BgManager.Instance.IndexSpeed = indexSpeed;
		GManager.Instance.IndexSpeed = indexSpeed;
	}
	
	/// <summary>
	/// Only raises shakeFlag. FixedUpdate plays the shake and lowers the flag when it ends, leaving
	/// indexShake at 0 for the next shake.
	/// </summary>
	public void shakeScreen () {
		if (!shakeFlag) {
			shakeFlag = true;
		}
	}
	
	public void gotoSelectFriend () {
		Util.print (className, "gotoSelectFriend");
		setGameState (GAME_SELECT_FRIEND);
	}
	
	/// <summary>
	/// Plays SOUND_SCORE_ITEM before switching to stage selection.
	/// </summary>
	public void gotoSelectHurt () {
		Util.print (className, "gotoSelectHurt");
		soundManager.playSound (SoundManager.SOUND_SCORE_ITEM);
		setGameState (GAME_SELECT_HURT);
	}
	
	/// <summary>
	/// Ignored while another info animation runs. Otherwise it resets the step index, makes aniInfo
	/// visible and plays the clip for info.
	/// </summary>
	public void startGameInfo (int info) {
		if (flagInfo == false) {
			flagInfo = true;
			indexInfo = 0;
			infoState = info;
			aniInfo.GetComponent<Renderer>().enabled = true;
			switch (info) {
			case INFO_READY:
				aniInfo.Play ("ready");
				break;
			case INFO_CLEAR:
				aniInfo.Play ("clear");
				break;
			case INFO_LEVELUP:
				aniInfo.Play ("levelup");
				break;
			}
		}
	}
	
	/// <summary>
	/// Cancels the running info animation at once and hides aniInfo, so the next startGameInfo call
	/// is accepted.
	/// </summary>
	public void stopGameInfo () {
		flagInfo = false;
		indexInfo = 0;
		aniInfo.GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// Each step moves aniInfo to the next entry of the table for info, and hides aniInfo after the
	/// last entry. With a table of 3 positions, the steps place entries 0, 1 and 2, and the third
	/// step also ends the animation.
	/// </summary>
	public void processGameInfo (int info) {
		if (flagInfo) {
			switch (info) {
			case INFO_READY:
				aniInfo.transform.position = GRManager.infoReady[indexInfo];
				if (indexInfo >= GRManager.infoReady.Length-1) {
					flagInfo = false;
					aniInfo.GetComponent<Renderer>().enabled = false;
				} else {
					indexInfo ++;
				}
				break;
			case INFO_CLEAR:
				aniInfo.transform.position = GRManager.infoClear[indexInfo];
				if (indexInfo >= GRManager.infoClear.Length-1) {
					flagInfo = false;
					aniInfo.GetComponent<Renderer>().enabled = false;
				} else {
					indexInfo ++;
				}
				break;
			case INFO_LEVELUP:
				aniInfo.transform.position = GRManager.infoLevelup[indexInfo];
				if (indexInfo >= GRManager.infoLevelup.Length-1) {
					flagInfo = false;
					aniInfo.GetComponent<Renderer>().enabled = false;
				} else {
					indexInfo ++;
				}
				break;
			}
		}
	}
	
	public void gotoBody () {
		Util.print (className, "gotoBody");
		setGameState (GAME_GOTO_BODY);
	}
	
	public void gotoSelectHero () {
		Util.print (className, "gotoSelectHero");
		setGameState (GAME_SELECT_HERO);
	}
	
	/// <summary>
	/// Asks through the exit popup, and only during GAME_ON.
	/// </summary>
	public void exitGame () {
		if (gameState == GAME_ON) {
			popupController.startPopup (PopupController.GAME_EXIT);
		}
	}
	
	/// <summary>
	/// Refreshes the total score in the main scene controller before changing scene.
	/// </summary>
	public void gotoMain () {
		mainSceneController.updateTotalScore ();
		sceneManager.gotoMainScene ();
	}
	
	/// <summary>
	/// Closes the open popup and returns to friend selection.
	/// </summary>
	public void gotoTheme () {
		popupController.stopPopup ();
		setGameState (GAME_SELECT_FRIEND);
	}
}
