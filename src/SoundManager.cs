using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	private const string className = "SoundManager";
	
	public const int SOUND_GAME_START = 0;
	public const int SOUND_GAME_CLEAR = 1;
	public const int SOUND_THEME1_CLEAR = 2;
	public const int SOUND_THEME2_CLEAR = 3;
	public const int SOUND_THEME3_CLEAR = 4;
	public const int SOUND_SAY_YEL = 5;
	public const int SOUND_SAY_KO = 6;
	public const int SOUND_SAY_GICHIM = 7;
	public const int SOUND_PETER = 8;
	public const int SOUND_JOICE = 9;
	public const int SOUND_JIMMY = 10;
	public const int SOUND_JACK = 11;
	
	public const int SOUND_SCORE_ITEM = 12;
	public const int SOUND_BLOCK = 13;
	public const int SOUND_SPEED_UP = 14;
	public const int SOUND_SPEED_DOWN = 15;
	public const int SOUND_CLEAR_BLOCK = 16;
	/// <summary>
	/// Sizes audioClips. SOUND_NAME must list one name per ID in this order, because the load loop
	/// fills audioClips by position in SOUND_NAME. More names than this count would overrun the
	/// array.
	/// </summary>
	public const int SOUND_NUM = 17;
	private const string PATH = "sound/"; // 지정경로
	
	public static string[] SOUND_NAME = {
		"letsgo",  	// SOUND_GAME_START 게임시작
		"gameclear", 	// SOUND_GAME_CLEAR 게임완료	
		"say_yel_success", 	// SOUND_THEME1_CLEAR 완료음(실사1-Yel지방)
		"say_ko_success", 	// SOUND_THEME2_CLEAR 완료음(실사2-Ko지방)
		"say_gichim_success", // SOUND_THEME3_CLEAR 완료음(실사3-Gichm지방)
		"say_yel", 	// SOUND_SAY_YEL Yel지방 할머니의 한마리
		"say_ko", 	// SOUND_SAY_KO Ko지방 할머니의 한마디
		"say_gichim", 	// SOUND_SAY_GICHIM Gichim지방 할머니의 한마디
		"say_peter", 	// SOUND_PETER Peter맨의 한마디
		"say_joice", 	// SOUND_JOICE Joicer맨의 한마디
		"say_jimi", 	// SOUND_JIMMY Jimmy맨의 한마디
		"say_jack", 	// SOUND_JACK Jack맨의 한마디
		
		"score_item", 	// SOUND_SCORE_ITEM 점수효과음(ITEM을 획득했을 때)
		"bomb2", 	// SOUND_BLOCK 블록파괴음
		"speed_up", 	// SOUND_SPEED_UP 가속움직임
		"speed_down", 	// SOUND_SPEED_DOWN 무거운 움직임
		"clear_block" 	// SOUND_CLEAR_BLOCK 전체파괴음(CLEAR에서 쓰고있다)
	};
	
	public AudioSource 	audioSourceBgm;		// 음원(BGM)
	public AudioClip	audioClipBgm;		// 음원데이터(BGM)
	
	public AudioSource 	audioSource;		// 음원(SE)
	public AudioClip[]	audioClips = new AudioClip[SOUND_NUM]; // 음원데이터(SE)
	
	public const string BGM_NAME = "bgm";
	
	// 초기처리 
	public void init() 
	{
		Util.print(className,"init()");
	}

	// 준비처리 
	void Awake () 
	{
		Util.print(className,"Awake()");
	}
	
	// 초기화
	void Start ()
	{
		Util.print(className,"Start()");
		
		// BGM을 읽어들인다.
		this.audioSourceBgm = gameObject.AddComponent<AudioSource>();
		// Loads "sound/bgm" from Resources. A missing or non-audio asset leaves the clip null.
		this.audioClipBgm = Resources.Load(PATH+BGM_NAME) as AudioClip;
		Util.print(className, "path::"+PATH+BGM_NAME);
		this.audioSourceBgm.clip = this.audioClipBgm;
		// Looping with playOnAwake off, so the music starts only through playBGM.
		this.audioSourceBgm.loop = true;
		this.audioSourceBgm.playOnAwake = false;
		this.audioSourceBgm.rolloffMode = AudioRolloffMode.Linear;

		// Effects use a second source, so one-shot effects never replace the music clip.
		this.audioSource = gameObject.AddComponent<AudioSource>();
		this.audioSource.playOnAwake = false;
		this.audioSource.rolloffMode = AudioRolloffMode.Linear;

		// SE 등록
		Util.print(className, "audioclips::"+this.audioClips.Length+":SOUND_NAME:"+SOUND_NAME.Length);
		for(int i = 0; i < SOUND_NAME.Length; i++) {
			// A missing file leaves that slot null.
			this.audioClips[i] = Resources.Load(PATH+SOUND_NAME[i]) as AudioClip;
			Util.print(className, "path::"+PATH+SOUND_NAME[i]);
		}
		
	}
	
	// 프레임 갱신
	void Update () 
	{
	}
	
    // BGM을 연주
	public void playBGM() {
		if(GManager.Instance.SoundFlag)
			this.audioSourceBgm.Play();
	}
	
	// BGM을 스톱
	public void stopBGM() {
		this.audioSourceBgm.Stop();
	}

	// SE을 연주
	public void playSound(int soundID) {
		// soundID must be 0 to SOUND_NUM-1, and nothing plays while SoundFlag is off.
		if(GManager.Instance.SoundFlag)
			this.audioSource.PlayOneShot( this.audioClips[soundID] ); // 지정된 음원을 연결시킨다.
	}

}
