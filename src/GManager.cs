/*
 * Holds the game's global constants and one lazily created shared object with the session's
 * selections: hero, friend, stage, speed, bullet power and type. It also keeps per-friend stage
 * scores and prizes that GRManager loads and saves. The first read of Instance runs the
 * constructor, which fills the stage map path table and loads both tables. Map paths, scores and
 * prizes are all indexed as [friend][stage]. The lock and clear checks use the convention that a
 * score of zero or less means the stage is not cleared.
 */
using UnityEngine;

public class GManager {
	
	private const string className = "GManager";
	
	/// <summary>
	/// Object ids fall into bands: 0–19 are blocks, 20–39 items and 40–59 NPCs.
	/// </summary>
	public const short START_BLOCK = 0;
	public const short END_BLOCK = 19;

	public const short START_ITEM = 20;
	public const short END_ITEM = 39;
	
	public const short START_NPC = 40;
	public const short END_NPC = 59;
	
	public const int HERO_PETER = 0;
	public const int HERO_JOICE = 1;
	public const int HERO_JIMMY = 2;
	public const int HERO_JACK = 3;
	
	public const int PRIZE_NONE = 0;
	public const int PRIZE_BRONZE = 1;
	public const int PRIZE_SILVER = 2;
	public const int PRIZE_GOLD = 3;
	
	/// <summary>
	/// Indexed by IndexSpeed. There are eight entries, so the valid indexes are 0–7.
	/// </summary>
	public static float[] GAME_SPEED = new float[] { 0.01f, 0.013f, 0.016f, 0.019f, 0.022f, 0.025f,0.028f, 0.031f};
	
	public const float MAX_X = 1.5f;
	public const float MAX_Y = 1f;
	public const float BLOCK_WIDTH = 0.0875f;
	public const float BLOCK_HEIGHT = 0.04375f;
	
	public const int BOY = 0;
	public const int GIRL = 1;
	public const int GRANDFA = 2;
	public const int GRANDMA = 3;
	
	/// <summary>
	/// Filled only in the private constructor, so these paths exist only after Instance has been
	/// read once.
	/// </summary>
	private static string[][] STAGE_MAP_NAME = new string[4][];	
	private static int[] STAGE_BG_NUM = new int[]{0,1,2,3,4,5,6};
	
	public const int HURT_YEL = 0;
	public const int HURT_KO = 1;
	public const int HURT_GICHIM = 2;
	
	public const int BULLET_POWER1 = 0;
	public const int BULLET_POWER2 = 1;
	public const int BULLET_POWER3 = 2;
	public const int BULLET_POWER4 = 3;
	public const int BULLET_POWER5 = 4;
	public const int BULLET_POWER6 = 5;
	public const int BULLET_POWER7 = 6;
	
	public const int POWER_MAX = 6;
	
	public const int BULLET_TYPE1 = 0;
	public const int BULLET_TYPE2 = 1;
	public const int BULLET_TYPE3 = 2;
	public const int BULLET_TYPE4 = 3;
	
	/// <summary>
	/// Tables are indexed as stageScore[friend][stage]. Their shape comes from whatever
	/// GRManager.readGameStageInfo returns.
	/// </summary>
	public static int[][] stageScore = new int[4][];
	public static int[][] stagePrize = new int[4][];
	
	public static string[] FRIEND_NAME = new string[] { "boy", "girl", "grandfa", "grandma" };
	public static string FRIEND_HEALTH = "health";
	public static string[] FRIEND_SICK = new string[] { "sick1", "sick1", "sick2", "sick2", "sick3", "sick3", "sick3" };
	
	private const string STAGE_SCORE_NAME = "stageScore";
	private const string STAGE_PRIZE_NAME = "stagePrize";
	
	private static GManager instance;
	
	private int indexhero;
	private int indexfriend;
	private int indexhurt;
	private int gamestagescore;
	private int gamestagetotal;
	private int gamelife;
	private int indexSpeed;	
	private int gameStage;
	private int bulletpower;
	public int indexBullet;
	public int indexBulletMax;
	public float shotTime = 1f;
	private int bullettype;
	
	private bool soundflag = true;
	
	public static int totalScore = 0;
	
	/// <summary>
	/// One flag for each of the four friend constants. setFlagFriends replaces the array reference
	/// itself instead of copying values into it.
	/// </summary>
	public bool[] flagFriends = new bool[4];
	
	private GManager() {
		STAGE_MAP_NAME[0] = new string[]{"data/theme1/boy_stage01","data/theme2/boy_stage02","data/theme3/boy_stage03","data/theme4/boy_stage04","data/theme5/boy_stage05","data/theme6/boy_stage06","data/theme7/boy_stage07"};
		STAGE_MAP_NAME[1] = new string[]{"data/theme1/girl_stage01","data/theme2/girl_stage02","data/theme3/girl_stage03","data/theme4/girl_stage04","data/theme5/girl_stage05","data/theme6/girl_stage06","data/theme7/girl_stage07"};
		STAGE_MAP_NAME[2] = new string[]{"data/theme1/grandfa_stage01","data/theme2/grandfa_stage02",
			"data/theme3/grandfa_stage03","data/theme4/grandfa_stage04","data/theme5/grandfa_stage05",
			"data/theme6/grandfa_stage06","data/theme7/grandfa_stage07"
			};
		STAGE_MAP_NAME[3] = new string[]{"data/theme1/grandma_stage01",
			"data/theme2/grandma_stage02","data/theme3/grandma_stage03","data/theme4/grandma_stage04",
			"data/theme5/grandma_stage05","data/theme6/grandma_stage06","data/theme7/grandma_stage07"};
		
		stageScore = GRManager.Instance.readGameStageInfo(STAGE_SCORE_NAME);
		stagePrize = GRManager.Instance.readGameStageInfo(STAGE_PRIZE_NAME);
	}
	
	public int IndexHero {
		get {
			return indexhero;
		}
		set {
			indexhero = value;
		}
	}
	
	public int IndexFriend {
		get {
			return indexfriend;
		}
		set {
			indexfriend = value;
		}
	}
	
	public void setFlagFriends(bool[] flags) {
		flagFriends = flags;
	}
	
	public void setFlagFriend(int friend, bool flag) {
		flagFriends[friend] = flag;
	}
	
	public int IndexHurt {
		get {
			return indexhurt;
		}

		set {
			indexhurt = value;
		}
	}
		
	public int GameStageScore {
		get {
			return gamestagescore;
		}

		set {
			gamestagescore = value;
		}
	}
	
	public int GameStageTotal {
		get {
			return gamestagetotal;
		}

		set {
			gamestagetotal = value;
		}
	}
	
	public int GameLife {
		get {
			return gamelife;
		}

		set {
			gamelife = value;
		}
	}
	
	public int IndexSpeed {
		get {
			return indexSpeed;
		}
		set {
			// Out-of-range values are ignored, so setting 8 or -1 keeps the previous speed index.
			if(value>=0&&value<GAME_SPEED.Length) {
				indexSpeed = value;
			}
		}
	}
	
	public int GameStage {
		get {
			return gameStage;
		}
		set {
			gameStage = value;
		}
	}
	
	public bool SoundFlag {
		get {
			return soundflag;
		}
		set {
			soundflag = value;
		}
	}
	
	public int BulletPower {
		get {
			return bulletpower;
		}
		set {
			bulletpower = value;
			// Any power change restarts the bullet index. The switch then picks the bullet count
			// limit and shot interval; POWER2 keeps one bullet but shortens the interval to 0.4.
			// Values outside 0–6 keep the previous limit and interval.
			indexBullet = 0;
			
			switch(bulletpower) {
				case BULLET_POWER1:
					indexBulletMax = 1;
					shotTime = 0.6f;
					break;
				case BULLET_POWER2:
					indexBulletMax = 1;
					shotTime = 0.4f;
					break;
				case BULLET_POWER3:
					indexBulletMax = 2;
					shotTime = 0.6f;
					break;
				case BULLET_POWER4:
					indexBulletMax = 8;
					shotTime = 0.6f;
					break;
				case BULLET_POWER5:
					indexBulletMax = 8;
					shotTime = 0.6f;
					break;
				case BULLET_POWER6:
					indexBulletMax = 10;
					shotTime = 0.6f;
					break;
				case BULLET_POWER7:
					indexBulletMax = 12;
					shotTime = 0.6f;
					break;
			}
		}
	}
	
	public int BulletType {
		get {
			return bullettype;
		}
		set {
			bullettype = value;
		}
	}
	
	/// <summary>
	/// Created on first access. The constructor also reads the saved score and prize tables at that
	/// moment.
	/// </summary>
	public static GManager Instance {
		get {
			if(instance == null) {
				instance = new GManager();
			}
			return instance;
		}
	}
	
	public float getGameSpeed() {
		return GAME_SPEED[indexSpeed];
	}
	
	public string getMapDataFileName() {
		return STAGE_MAP_NAME[indexfriend][gameStage];
	}
	
	public string getMapImageName() {
		string ret = getMapDataFileName();
		// Keeps the text after the last slash: "data/theme1/boy_stage01" becomes "boy_stage01".
		ret = ret.Substring(ret.LastIndexOf('/') + 1);
		return ret; 
	}
	
	
	public int getBgNum() {
		return STAGE_BG_NUM[gameStage];
	}
	
	/// <summary>
	/// With seven paths per friend, this is true for stage index 6 or higher.
	/// </summary>
	public bool isEndThemeStage() {
		bool ret = false;
		if(GameStage>=STAGE_MAP_NAME[indexfriend].Length-1) {
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// Friend 0 is never locked. Friend n is locked while any stage of friend n-1 has a score of
	/// zero or less; for example, GIRL (1) stays locked until every BOY stage has a positive score.
	/// </summary>
	public bool checkRockFriend(int friend) {
		
		bool ret = false;
		
		if(friend<=0) {
			return false;
		}
		
		for(int i=0; i<stageScore[friend-1].Length; i++) {
			if(stageScore[friend-1][i] <= 0) {
				ret = true;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// True only when every stage score of the friend is positive. A friend with no stages counts
	/// as cleared.
	/// </summary>
	public bool checkClearFriend(int friend) {
		bool ret =true;
		for(int i=0; i<stageScore[friend].Length;i++) {
			if(stageScore[friend][i]<=0) {
				ret = false;
				break;
			}
		}
		return ret;
	}
	
	public bool checkClearStage(int stageNum) {
		if(stageScore[indexfriend][stageNum]<=0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Stage 0 is never locked. Stage n of the selected friend is locked until stage n-1 has a
	/// positive score.
	/// </summary>
	public bool checkRockStage(int stageNum) {
		bool ret = false;
		
		if(stageNum<=0) {
			ret = false;
		}
		else if(stageScore[indexfriend][stageNum-1]>0) {
			ret = false;
		} else {
			ret = true;
		}
		return ret;
	}
	
	public void setStageScore(int friend, int stage, int score) {
		
		// Reloads both tables if either is missing, so a save never starts from a null table.
		if(stageScore==null||stagePrize==null) {
			stageScore = GRManager.Instance.readGameStageInfo(STAGE_SCORE_NAME);
			stagePrize = GRManager.Instance.readGameStageInfo(STAGE_PRIZE_NAME);
		}
		
		// Only a new best is stored; an equal or lower score changes neither the score nor the
		// prize. Each table is saved and then read back, so memory matches what GRManager returns.
		if(stageScore[friend][stage]<score) {
			stageScore[friend][stage] = score;
			GRManager.Instance.saveGameStageInfo(STAGE_SCORE_NAME, stageScore);
			stageScore = GRManager.Instance.readGameStageInfo(STAGE_SCORE_NAME);
			// The prize depends on the score's share of GameStageTotal. For a total of 100, a
			// score of 50 gets bronze, 80 gets silver and 81 gets gold.
			if(score<=GameStageTotal*0.5) {
				stagePrize[friend][stage] = PRIZE_BRONZE;
			} else if(score<=GameStageTotal*0.8) {
				stagePrize[friend][stage] = PRIZE_SILVER;
			} else if(score>GameStageTotal*0.8){
				stagePrize[friend][stage] = PRIZE_GOLD;
			} else {
				stagePrize[friend][stage] = PRIZE_NONE;
			}
			GRManager.Instance.saveGameStageInfo(STAGE_PRIZE_NAME, stagePrize);
			stagePrize = GRManager.Instance.readGameStageInfo(STAGE_PRIZE_NAME);
		}
		
	}
	
	public int getStageScore(int friend, int stage) {
		
		// Returns 0 when the table or the friend's row is absent.
		if(stageScore==null||stageScore[friend]==null) {
			return 0;
		}
		
		return stageScore[friend][stage];
	}
	
	public int getStagePrize(int friend, int stage) {
		
		Util.print(className, "friend:"+friend+":stage:"+stage);
		
		if(stagePrize==null||stagePrize[friend]==null) {
			return 0;
		}
		
		
		Util.print(className, "value:"+stagePrize[friend][stage]);
		
		return stagePrize[friend][stage];
		
	}
	
	/// <summary>
	/// Sums every stage score of every friend. The result is returned only and is not stored in
	/// totalScore.
	/// </summary>
	public int getTotalScore() {
		
		int ret = 0;
		for(int i=0; i<stageScore.Length; i++) {
			for(int j=0; j<stageScore[i].Length; j++) {
				ret += stageScore[i][j];
			}
		}
		
		return ret;
	}
	
	public void initGameStageInfo() {
		// Both tables are read first and then passed to GRManager.initGameStageInfo under their
		// storage names.
		stageScore = GRManager.Instance.readGameStageInfo(STAGE_SCORE_NAME);
		stagePrize = GRManager.Instance.readGameStageInfo(STAGE_PRIZE_NAME);
		GRManager.Instance.initGameStageInfo(STAGE_SCORE_NAME, stageScore);
		GRManager.Instance.initGameStageInfo(STAGE_PRIZE_NAME, stagePrize);
	}
}
