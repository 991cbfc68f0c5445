/*
 * Shows and hides the game's modal popups. startPopup activates the panel for a mode together with
 * the shared base, fills in scores and the trophy or friend sprite for clear modes, moves both to
 * showPosit and pauses the board. Each button handler closes the current popup with stopPopup and
 * then asks the GameBoard to continue, restart, go to the main screen or start the next stage.
 * popupMode is the state they share, so stopPopup closes whichever popup startPopup last opened.
 */
using UnityEngine;

public class PopupController : MonoBehaviour {
    private const string className = "PopupController";

    public GameBoard gameboard;
    
    /// <summary>
    /// Indexed directly by the mode constants 0 to 5, so every one of the POPUP_NUM slots must hold
    /// the panel for that mode.
    /// </summary>
    public tk2dStaticSpriteBatcher[] popups = new tk2dStaticSpriteBatcher[POPUP_NUM];
    public tk2dStaticSpriteBatcher popupBase;

    public tk2dTextMesh txtGameStageScore;
    public tk2dTextMesh txtGameTotalScore;
    public tk2dSprite clearPrize;

    public tk2dTextMesh txtThemeScore;
    public tk2dTextMesh txtThemeTotal;
    public tk2dSprite themClearFriend;

    public const int GAME_OVER = 0;
    public const int GAME_EXIT = 1;
    public const int GAME_CLEAR = 2;
    public const int GAME_CLEAR_THEME1 = 3;
    public const int GAME_CLEAR_THEME2 = 4;
    public const int GAME_CLEAR_THEME3 = 5;

    private const int POPUP_NUM = 6;

    /// <summary>
    /// Open popups sit at showPosit; closed ones are moved up to hidePosit.
    /// </summary>
    private Vector3 showPosit= new Vector3(0.75f, 0.5f, -1f);
    private Vector3 hidePosit = new Vector3(0.75f, 1.5f, -1f);
    public int popupMode;   

	// Use this for initialization
	void Start () {
        // Starts with each popup and the base deactivated; each slot must be assigned in the
        // inspector.
        Debug.Log(className+":: start" );
        for (int i = 0; i < POPUP_NUM; i++)
        {
            Util.setObjectActivate(popups[i].gameObject, false);
        }
        Util.setObjectActivate(popupBase.gameObject, false);
    }
    public void setGameBoard(GameBoard board)
    {
        gameboard = board;
    }

	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// mode must be 0 to 5 because it indexes popups. GAME_OVER and GAME_EXIT only show their
    /// panel.
    /// </summary>
    public void startPopup(int mode)
    {
        Debug.Log("popupController:: startPopup::mode:" + mode);
        popupMode = mode;
        Util.setObjectActivate(popups[popupMode].gameObject, true);
        Util.setObjectActivate(popupBase.gameObject, true);

        switch (popupMode)
        {
            case GAME_OVER:
                break;
            case GAME_EXIT:
                break;
            case GAME_CLEAR:
                txtGameStageScore.text = string.Empty + GManager.Instance.GameStageScore;
                txtGameStageScore.Commit();
                txtGameTotalScore.text = string.Empty + GManager.Instance.getTotalScore();
                txtGameTotalScore.Commit();
                // The trophy comes from the prize for the current friend and stage. Any other
                // prize value leaves the previous sprite in place.
                switch (GManager.Instance.getStagePrize(GManager.Instance.IndexFriend, GManager.Instance.GameStage))
                {
                    case GManager.PRIZE_BRONZE:
                        clearPrize.spriteId = clearPrize.GetSpriteIdByName("copper-trophy");
                        break;
                    case GManager.PRIZE_SILVER:
                        clearPrize.spriteId = clearPrize.GetSpriteIdByName("silver-trophy");
                        break;
                    case GManager.PRIZE_GOLD:
                        clearPrize.spriteId = clearPrize.GetSpriteIdByName("gold-trophy");
                        break;
                }
                break;
            case GAME_CLEAR_THEME1:
                txtThemeScore.text = string.Empty + GManager.Instance.GameStageScore;
                txtThemeScore.Commit();
                txtThemeTotal.text = string.Empty + GManager.Instance.getTotalScore();
                txtThemeTotal.Commit();
                switch (GManager.Instance.IndexFriend)
                {
                    case GManager.BOY:
                        themClearFriend.spriteId = themClearFriend.GetSpriteIdByName("boyhealth");
                        break;
                    case GManager.GIRL:
                        themClearFriend.spriteId = themClearFriend.GetSpriteIdByName("girlhealth");
                        break;
                    case GManager.GRANDFA:
                        themClearFriend.spriteId = themClearFriend.GetSpriteIdByName("grandfahealth");
                        break;
                    case GManager.GRANDMA:
                        themClearFriend.spriteId = themClearFriend.GetSpriteIdByName("grandmahealth");
                        break;
                }
                // Only THEME1 fills in scores and a friend sprite; THEME2 and THEME3 only play
                // their sound.
                gameboard.soundManager.playSound(SoundManager.SOUND_THEME1_CLEAR);
                break;
            case GAME_CLEAR_THEME2:
                gameboard.soundManager.playSound(SoundManager.SOUND_THEME2_CLEAR);
                break;
            case GAME_CLEAR_THEME3:
                gameboard.soundManager.playSound(SoundManager.SOUND_THEME3_CLEAR);
                break;
        }

        popups[popupMode].transform.position = showPosit;
        popupBase.transform.position = showPosit;

        // Pausing stops movement in BlockController and HeroConroller, whose FixedUpdate acts only
        // in GAME_ON.
        gameboard.setGameState(GameBoard.GAME_PAUSE);
    }
    /// <summary>
    /// Uses popupMode from the last startPopup, so it hides that popup.
    /// </summary>
    public void stopPopup()
    {
        Debug.Log("popupController:: stopPopup::mode:" + popupMode);
        Util.setObjectActivate(popups[popupMode].gameObject, false);
        Util.setObjectActivate(popupBase.gameObject, false);

        popups[popupMode].transform.position = hidePosit;
        popupBase.transform.position = hidePosit;
    }
    /// <summary>
    /// Setting GAME_ON lets the hero and blocks move again.
    /// </summary>
    public void gameContinue()
    {
        stopPopup();
        gameboard.setGameState(GameBoard.GAME_ON);
    }
    public void gameRestart()
    {
        stopPopup();
        gameboard.restartGame();
    }
    public void gameExit()
    {
        stopPopup();
        gameboard.gotoMain();
    }
    public void gameNextStage()
    {
        stopPopup();
        gameboard.nextStage();
    }
}
