/*
 * Switches the game between main, game and help screens by turning the matching cameras and
 * GameObject groups on and off, and handles the menu buttons that store the player's choices in
 * the shared GManager.Instance. Start fetches the GameBoard on the same object, then opens the
 * main scene. Choices follow the order hero, friend, stage: each handler writes its pick to
 * GManager and then tells GameBoard to show the next step, with hero and stage picks also playing
 * a voice clip through the board's SoundManager. Stage and friend handlers do nothing when
 * GManager's check for that index returns true.
 */
using UnityEngine;

// 게임전반의 장면관리를 담당한다.
public class SceneManager : MonoBehaviour 
{
	/// <summary>
	/// Tag passed as the first argument of every Util.print call in this class.
	/// </summary>
	private const string className = "SceneManager";

	// -----------------------------------------
	// 장면(그룹)모드에 대한 상수선언
	public const int SCENE_MAIN = 0;  				// 메인장면
	/// <summary>
	/// Scene ids double as indexes into scenes and as the cases of gotoScene.
	/// </summary>
	public const int SCENE_GAME = 1;  				// 게임장면
	public const int SCENE_HELP = 2;						// 도움 장면
	/// <summary>
	/// Sizes scenes. Each gotoScene branch touches all three slots, so every slot must hold a
	/// GameObject.
	/// </summary>
	private const int SCENE_NUM = 3;			// 장면(그룹)의 총수
	
	// -----------------------------------------
	// 카메라 관련상수 
	public const int CAMERA_MAIN = 0;	// 메인 카메라
	/// <summary>
	/// Camera ids index cameras. CAMERA_BG is the only one shared by two scenes, main and help.
	/// </summary>
	public const int CAMERA_GAME = 1;	// 게임 카메라
	public const int CAMERA_HELP = 2;						// 도움 카메라
	public const int CAMERA_BG = 3;		// 배경 카메라

	/// <summary>
	/// Sizes cameras. Each gotoScene branch reads all four entries, so none may be left empty.
	/// </summary>
	private const int CAMERA_NUM = 4; // 카메라 갯수
	// -----------------------------------------
	
	GameBoard gameboard;				// 게임 보드 
	
	// -----------------------------------------
	// 장면관리
	public int currentScene = -1; // 현재의 장면모드
	
	// 장면을 구성하는 GameObject의 그룹
	public GameObject[] scenes = new GameObject[SCENE_NUM]; 
		// 0 : MAIN
		// 1 : GAME
		// 2 : HELP
	
	// -----------------------------------------
	// 카메라 관련
	public Camera[] cameras = new Camera[CAMERA_NUM];
		// 0 : MAIN카메라
		// 1 : GAME카메라
		// 2 : HELP카메라
		// 3 : BG카메라
	
	// 초기화
	void Start () {
			
		// 게임보드를 설정
		this.gameboard = GetComponent<GameBoard>();
		
		// 메인 장면을 초기설정으로 한다.
		this.gotoMainScene();
	}
	
	// 프레임 갱신
	void Update () {
	}
	
	// 각 경로를 처리하는 처리부분
	public void gotoHelpScene() { Util.print(className,"gotoHelpScene()");this.gotoScene(SCENE_HELP); }
	/// <summary>
	/// Start calls this first. Because currentScene begins at -1, the main scene is always set up
	/// then.
	/// </summary>
	public void gotoMainScene() { Util.print(className,"gotoMainScene()");this.gotoScene(SCENE_MAIN); }
	public void gotoGameScene() { Util.print(className,"gotoGameScene()");this.gotoScene(SCENE_GAME); }	

	// 지정한 장면으로 전환
	public void gotoScene(int sceneID) {
		// 다른 장면인 경우에는 씬(의 그룹)을 클린하는 동시에 재배치한다.
		if(this.currentScene != sceneID) {
			// Only a change of id does anything, so repeating the current scene does not re-enable
			// objects or rerun gotoSelectHero. An id outside 0 to 2 is still stored but matches no
			// case, leaving cameras and groups as they were.
			this.currentScene = sceneID;
			switch(this.currentScene) {
				case SCENE_MAIN:
					Util.print(className,"SCENE_MAIN");
					this.cameras[CAMERA_MAIN].GetComponent<Camera>().enabled = true;			
					this.cameras[CAMERA_GAME].GetComponent<Camera>().enabled = false;
					this.cameras[CAMERA_HELP].GetComponent<Camera>().enabled = false;
					this.cameras[CAMERA_BG].GetComponent<Camera>().enabled = true;
					
					this.scenes[SCENE_MAIN].SetActiveRecursively(true);
					this.scenes[SCENE_GAME].SetActiveRecursively(false);
					this.scenes[SCENE_HELP].SetActiveRecursively(false);
					break;
				case SCENE_GAME:
					Util.print(className,"SCENE_GAME");
					this.cameras[CAMERA_MAIN].GetComponent<Camera>().enabled = false;			
					this.cameras[CAMERA_GAME].GetComponent<Camera>().enabled = true;
					this.cameras[CAMERA_HELP].GetComponent<Camera>().enabled = false;
					this.cameras[CAMERA_BG].GetComponent<Camera>().enabled = false;
					
					this.scenes[SCENE_MAIN].SetActiveRecursively(false);
					this.scenes[SCENE_GAME].SetActiveRecursively(true);
					this.scenes[SCENE_HELP].SetActiveRecursively(false);
					
					// Runs after the game group is activated and begins the selection chain: a
					// hero button leads to gotoSelectFriend, a friend button to gotoSelectHurt,
					// and a stage button to gotoBody.
					this.gameboard.gotoSelectHero();
					break;
				case SCENE_HELP:
					Util.print(className,"SCENE_HELP");
					this.cameras[CAMERA_MAIN].GetComponent<Camera>().enabled = false;			
					this.cameras[CAMERA_GAME].GetComponent<Camera>().enabled = false;
					this.cameras[CAMERA_HELP].GetComponent<Camera>().enabled = true;
					this.cameras[CAMERA_BG].GetComponent<Camera>().enabled = true;
					
					this.scenes[SCENE_MAIN].SetActiveRecursively(false);
					this.scenes[SCENE_GAME].SetActiveRecursively(false);
					this.scenes[SCENE_HELP].SetActiveRecursively(true);
					break;
			}
		}
	}

	//-----------------------------------------
	// Stage 선택
	public void selectStage1() {
		Util.print(className,"selectStage1");
		// A true result from checkRockStage ends the call before any state is changed, so a
		// blocked stage keeps the previous choice.
		if(GManager.Instance.checkRockStage(0))
			return;
		GManager.Instance.GameStage = 0;
		// Stages map to ailments in groups: 0 and 1 use HURT_YEL, 2 and 3 use HURT_KO, and 4 to 6
		// use HURT_GICHIM, each with the matching voice. HurtSprite later reads IndexHurt to pick
		// its sprite.
		GManager.Instance.IndexHurt = GManager.HURT_YEL;
		// playSound plays nothing when GManager.Instance.SoundFlag is false.
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_YEL );	
		// Called last so the next screen sees the stage and ailment already stored.
		this.gameboard.gotoBody();
	}
	
	public void selectStage2() {
		Util.print(className,"selectStage2");
		if(GManager.Instance.checkRockStage(1))
			return;
		GManager.Instance.GameStage = 1;
		GManager.Instance.IndexHurt = GManager.HURT_YEL;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_YEL );	
		this.gameboard.gotoBody();
	}
	
	public void selectStage3() {
		Util.print(className,"selectStage3");
		if(GManager.Instance.checkRockStage(2))
			return;
		GManager.Instance.GameStage = 2;
		GManager.Instance.IndexHurt = GManager.HURT_KO;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_KO );	
		this.gameboard.gotoBody();
	}
	
	public void selectStage4() {
		Util.print(className,"selectStage4");
		if(GManager.Instance.checkRockStage(3))
			return;
		GManager.Instance.GameStage = 3;
		GManager.Instance.IndexHurt = GManager.HURT_KO;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_KO );	
		this.gameboard.gotoBody();
	}
	
	public void selectStage5() {
		Util.print(className,"selectStage5");
		if(GManager.Instance.checkRockStage(4))
			return;
		GManager.Instance.GameStage = 4;
		GManager.Instance.IndexHurt = GManager.HURT_GICHIM;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_GICHIM );		
		this.gameboard.gotoBody();
	}
	
	public void selectStage6() {
		Util.print(className,"selectStage6");
		if(GManager.Instance.checkRockStage(5))
			return;
		GManager.Instance.GameStage = 5;
		GManager.Instance.IndexHurt = GManager.HURT_GICHIM;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_GICHIM );	
		this.gameboard.gotoBody();
	}
	
	public void selectStage7() {
		Util.print(className,"selectStage7");
		if(GManager.Instance.checkRockStage(6))
			return;
		GManager.Instance.GameStage = 6;
		GManager.Instance.IndexHurt = GManager.HURT_GICHIM;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_SAY_GICHIM );	
		this.gameboard.gotoBody();
	}
	
	//-----------------------------------------
	// 친구 선택
	public void selectBoy() {
		Util.print(className,"selectBoy");
		// Friend buttons act only when checkRockFriend returns false, and they play no voice
		// before calling gotoSelectHurt.
		if(!GManager.Instance.checkRockFriend(GManager.BOY))
		{
		GManager.Instance.IndexFriend = GManager.BOY;
		this.gameboard.gotoSelectHurt();
		}
	}
	
	public void selectGirl() {
		Util.print(className,"selectGirl");
		if(!GManager.Instance.checkRockFriend(GManager.GIRL))
		{
			GManager.Instance.IndexFriend = GManager.GIRL;
			this.gameboard.gotoSelectHurt();
		}
	}
	
	public void selectGrandfa() {
		Util.print(className,"selectGrandfa");
		if(!GManager.Instance.checkRockFriend(GManager.GRANDFA))
		{
			GManager.Instance.IndexFriend = GManager.GRANDFA;
			this.gameboard.gotoSelectHurt();
		}
	}
	
	public void selectGrandma() {
		Util.print(className,"selectGrandma");
		if(!GManager.Instance.checkRockFriend(GManager.GRANDMA))
		{
			GManager.Instance.IndexFriend = GManager.GRANDMA;
			this.gameboard.gotoSelectHurt();
		}
	}
	
	//-----------------------------------------
	// 케릭터 선택
	public void selectPeter() {
		Util.print(className,"start Peter");
		// Hero picks have no lock check. The stored index is what FlyHeroController reads in Start
		// to choose its fly-down animation.
		GManager.Instance.IndexHero = GManager.HERO_PETER;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_PETER );	
		this.gameboard.gotoSelectFriend();
	}
	
	public void selectJoice() {
		Util.print(className,"selectJoicer");
		GManager.Instance.IndexHero = GManager.HERO_JOICE;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_JOICE );			
		this.gameboard.gotoSelectFriend();
	}
	
	public void selectJimmy() {
		Util.print(className,"selectJimmy");
		GManager.Instance.IndexHero = GManager.HERO_JIMMY;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_JIMMY );	
		this.gameboard.gotoSelectFriend();
	}
	
	public void selectJack() {
		Util.print(className,"selectJack");
		GManager.Instance.IndexHero = GManager.HERO_JACK;
		this.gameboard.soundManager.playSound( SoundManager.SOUND_JACK );	
		this.gameboard.gotoSelectFriend();
	}
}
