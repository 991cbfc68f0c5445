/*
 * Controls the player hero as a state machine on action. FixedUpdate runs process only while the
 * board is in GAME_ON, and setAction changes the state and plays the matching animation for the
 * hero chosen in GManager. While flying, each step moves the hero up or down by flyflag and fires
 * either the normal bullet pattern or the arm pattern. The same step counts down undead shields
 * and pulls the trail of shield items behind the hero. OnTriggerEnter applies hazards and pickups:
 * an undead shield, a trailing shield and the arm item each absorb a hit, in that order, before
 * the hero crashes. The crash, start and clear states slide the hero across the screen and hand
 * control back to the GameBoard and its popup controller.
 */
using UnityEngine;
using System.Collections;

public class HeroConroller : MonoBehaviour
{
    public static Vector3 positStart = new Vector3(0, 0.5f, -0.1f);
    public static Vector3 positHeroHide = new Vector3(-0.3f, 0.5f, -0.1f);
    /// <summary>
    /// positHero is where a crash respawn is placed and where the START run snaps once it reaches
    /// HERO_X.
    /// </summary>
    public static Vector3 positHero = new Vector3(0.3f, 0.5f, -0.1f);
    public static Vector3 positArm = new Vector3(0, 0.5f, -0.1f);
    
    public GameBoard gameboard;

    /// <summary>
    /// Values for action. DIE, ALIVE, FLY_RIGHT, FLY_LEFT, FLY_STOP, CRASH_BOSS, ATTACK, LEVEL_UP
    /// and LEVEL_UP_START have empty cases in both process and setAction.
    /// </summary>
    public const int ACTION_FLY_DOWN = 0;
    public const int ACTION_FLY_UP = 1;
    public const int ACTION_START = 2;
    public const int ACTION_CRASH = 3;
    public const int ACTION_DIE = 4;
    public const int ACTION_ALIVE = 5;
    public const int ACTION_FLY_RIGHT = 6;
    public const int ACTION_FLY_LEFT = 7;
    public const int ACTION_FLY_STOP = 8;
    public const int ACTION_CRASH_BOSS = 9;
    public const int ACTION_ATTACK = 10;
    public const int ACTION_LEVEL_UP = 11;
    public const int ACTION_LEVEL_UP_START = 12;
    public const int ACTION_CLEAR = 13;
    public const int ACTION_CLEAR_THEME = 14;

    public const int ITEM_UNDEAD = 0;

    private int action = 0;
    public int Action
    {
        get { return action; }
        set { action = value; }
    }

    /// <summary>
    /// Vertical limits of flight and the x at which START hands over to flying. vectorSky and
    /// vectorBottom repeat these values.
    /// </summary>
    public const float HIGH_Y = 0.93f;
    public const float LOW_Y = 0.17f;
    public const float HERO_X = 0.3f;
    /// <summary>
    /// itemGap1 is the distance from the hero to the first trailing shield. itemGap2 is the extra x
    /// spacing between the shields after it.
    /// </summary>
    const float itemGap1 = 0.1f;
    const float itemGap2 = 0.07f;
    /// <summary>
    /// Seconds each stacked undead shield lasts in checkUndeadItem.
    /// </summary>
    public const float UNDEAD_TIME = 4.0f;

    /// <summary>
    /// Movement vectors applied once per call of process, which runs from FixedUpdate, so they are
    /// distances per physics step, not per second.
    /// </summary>
    private Vector3 vectorStart = new Vector3(0.01f, 0, 0);
    private Vector3 vectorFlyup = new Vector3(0, 0.01f, 0);
	private Vector3 vectorFlydown = new Vector3(0, -0.01f, 0);
	private Vector3 vectorSky = new Vector3(0.3f, 0.93f, -0.1f);
	private Vector3 vectorBottom = new Vector3(0.3f, 0.17f, -0.1f);
    private Vector3 vectorClear = new Vector3(0.02f, 0, 0);
    private Vector3 vectorClearThemeX = new Vector3(0.01f, 0, 0);
    private Vector3 vectorClearThemeY = new Vector3(0, 0.01f, 0);
    private Vector3 vectorBulletup = new Vector3(0, 0.03f, 0);
    private Vector3 vectorBulletup2 = new Vector3(0, 0.06f, 0);
    public tk2dAnimatedSprite ani;
    public tk2dAnimatedSprite effect;
    /// <summary>
    /// When true, both flying states move the hero up; when false, down.
    /// </summary>
    private bool flyflag = false;
    public bool FlyFlag
    {
        get { return flyflag; }
        set { flyflag = value; }
    }

	/// <summary>
	/// Normal fire. A burst starts once shotBulletTime reaches SHOT_TIME, and indexBullet counts
	/// the burst's steps up to indexBulletMax.
	/// </summary>
	private float SHOT_TIME = 0.5f;
	private float shotBulletTime = 0;

	private int indexBullet = 0;
    private int indexBulletMax = 10;
    public GameObject itemeffect;
    public GameObject armeffect;

    public tk2dAnimatedSprite item_shield;
    /// <summary>
    /// Shield items trailing the hero, newest last, so delItem(false) removes from the end.
    /// </summary>
    public ArrayList itemArray;
    /// <summary>
    /// Number of stacked undead shields, and the Time.time at which the current one started.
    /// </summary>
    public int getItemUnDead = 0;
    public float undeadTime = 0;


	private bool shotFlag = false;

    private ItemConroller item;

    /// <summary>
    /// Arm item state. It stays active for armItemTimeMax seconds and has its own burst timer and
    /// step counter, indexBulletArm, which runs up to indexBulletArmMax.
    /// </summary>
    private bool haveArmItem = false;
    private float armItemTime = 0;
    private const float armItemTimeMax = 10.0f;
    private float speedArmStartX = 0.03f;
    private int indexBulletArm = 0;
    private float shotArmTime = 0;
    private float ARM_SHOT_TIME = 0.5f;
    private bool armShotFlag = false;

    private const int indexBulletArmMax = 15;
    private bool armEffectFlag = false;

    public tk2dSprite armSprite;
    public tk2dTextMesh armTime;

    /// <summary>
    /// Effect object created when the arm sprite starts moving. It is kept so a later pickup can
    /// destroy the old one first.
    /// </summary>
    private GameObject armEffectFirst;

    /// <summary>
    /// ani must be assigned before setAction(ACTION_START), which plays an animation.
    /// GetComponentsInChildren also returns the hero's own sprite, so element 1 is taken as the
    /// shield-circle effect.
    /// </summary>
    public void Start()
    {
        removeArmItem();
  
        startGame();
        this.ani = GetComponent<tk2dAnimatedSprite>();

        this.ani.animationCompleteDelegate = AnimationCompleteDelegate;

        effect = GetComponentsInChildren<tk2dAnimatedSprite>()[1];
        effect.animationCompleteDelegate = AnimationCompleteDelegate;
        effect.Play("effect_circle");
        effect.transform.position = transform.position + new Vector3(0.02f, 0, itemGap1);
        setAction(ACTION_START);
    }
   
    /// <summary>
    /// Replaces the list without destroying the objects held in the old one; delItem(true) is what
    /// destroys them.
    /// </summary>
    public void startGame()
    {
    	itemArray = new ArrayList();
    }
    /// <summary>
    /// The countdown colour and helmet sprite follow the selected hero. Any other hero index keeps
    /// the previous sprite. The arm is then hidden.
    /// </summary>
    public void setArmSprite()
    {
        armTime.color = GRManager.COLOR_ARMTIME[GManager.Instance.IndexHero];
        switch (GManager.Instance.IndexHero)
        {
            case GManager.HERO_PETER:
                armSprite.spriteId = armSprite.GetSpriteIdByName("peter_helmet");
                break;
            case GManager.HERO_JOICE:
                armSprite.spriteId = armSprite.GetSpriteIdByName("nana_helmet");
                break;
            case GManager.HERO_JIMMY:
                armSprite.spriteId = armSprite.GetSpriteIdByName("jimmy_helmet");
                break;
            case GManager.HERO_JACK:
                armSprite.spriteId = armSprite.GetSpriteIdByName("jack_helmet");
                break;
        }
        removeArmItem();
    }

    private void Update()
    {
 
        
    }
    private void FixedUpdate()
    {
        // Time.deltaTime read inside FixedUpdate is the fixed step, so the timers in process
        // advance by that amount on each call.
        if (gameboard.gameState == GameBoard.GAME_ON)
        {
            process();
        }
    }
    public void process() 
	{
  
		switch(action)
		{
			// Both flying states run the same code; the stored state only chooses the animation in
			// setAction. Arm fire replaces normal fire while the arm item is held.
			case ACTION_FLY_DOWN:
                if (flyflag)
                {
                    flyup();
                }
                else
                {
                    flydown();
                }
                if (haveArmItem)
                {
                    checkArmHero();
                }
                else
                {
                    checkBulletHero();
                }
                checkUndeadItem();
                checkItem();
				break;
			case ACTION_FLY_UP:
                if (flyflag)
                {
                    flyup();
                }
                else
                {
                    flydown();
                }
                if (haveArmItem)
                {
                    checkArmHero();
                }
                else
                {
                    checkBulletHero();
                }
                checkUndeadItem();
                checkItem();
				break;
			case ACTION_START:
				// Slides right by 0.01 per step; from x 0.1 it takes about 20 steps to reach
				// HERO_X. It then snaps to positHero and grants one undead shield before flying.
				this.transform.position += vectorStart;
				if(this.transform.position.x >=HERO_X)
				{
					this.transform.position = positHero;
                    getUndeadItem();
					setAction(ACTION_FLY_DOWN);
				}
                checkItem();
				break;
			case ACTION_CRASH:
                // Slides left by 0.05 per step. At x 0 one life is taken, and if GameLife is still
                // at least 0 the hero restarts with the shield circle shown again.
                this.transform.position -= new Vector3(0.05f, 0, 0);
                if (transform.position.x <= 0)
                {
                    gameboard.setLife(GManager.Instance.GameLife - 1);
                    if (GManager.Instance.GameLife >= 0)
                    {
                        this.transform.position = positHero;
                        setAction(ACTION_START);
                        effect.GetComponent<Renderer>().enabled = true;
                        effect.Play("effect_circle");
                    }
                }
                checkItem();
				break;
			case ACTION_DIE:
				
				break;
			case ACTION_ALIVE:
				break;
			case ACTION_FLY_RIGHT:
				break;
			case ACTION_FLY_LEFT:
				break;
			case ACTION_FLY_STOP:
				break;
			case ACTION_CRASH_BOSS:
				break;
			case ACTION_ATTACK:
				break;
            case ACTION_LEVEL_UP:
                break;
            case ACTION_LEVEL_UP_START:
                break;
            case ACTION_CLEAR:
                // Flies off to the right at 0.02 per step. Past x 1.5 it opens the GAME_CLEAR
                // popup, which pauses the board, and setAction(ACTION_START) moves the hero to the
                // start position.
                this.transform.position += vectorClear;
                if (transform.position.x >= 1.5f)
                {
                    setAction(HeroConroller.ACTION_START);
                    gameboard.popupController.startPopup(PopupController.GAME_CLEAR);
                    gameboard.stopGameInfo();
                }
                break;
            case ACTION_CLEAR_THEME:
                // Theme clear runs in two legs. First the hero moves right by 0.01 per step to x
                // 0.75, where the victory animation starts once. Then it rises by 0.01 per step
                // until y passes 1.0 and the THEME1 popup opens.
                if (transform.position.x >= 0.75f)
                {
                    if (transform.position.y > 1.0f)
                    {
                        setAction(HeroConroller.ACTION_START);
                        gameboard.popupController.startPopup(PopupController.GAME_CLEAR_THEME1);
                        gameboard.stopGameInfo();
                    }
                    else
                    {
                        transform.position += vectorClearThemeY;
                    }
                }
                else
                {
                    transform.position += vectorClearThemeX;
                    if (transform.position.x >= 0.75f)
                    {
                       setAni("victory");
                    }
                }
                break;
       }


	}

    /// <summary>
    /// Clamps at HIGH_Y by snapping to vectorSky, which also resets x to HERO_X and z to -0.1;
    /// flydown does the same at LOW_Y.
    /// </summary>
    public void flyup()
    {
        transform.position += vectorFlyup;
        if (this.transform.position.y >= HIGH_Y)
        {
            this.transform.position = vectorSky;
        }
    }
   public void flydown()
    {
        transform.position += vectorFlydown;
        if (this.transform.position.y <= LOW_Y)
        {
            this.transform.position = vectorBottom;
        }
    }
    /// <summary>
    /// The first shield sits itemGap1 behind the hero, and saveItemXY places the rest.
    /// </summary>
    public void checkItem()
    {
        if (itemArray != null && itemArray.Count > 0)
        {
            saveItemXY(itemArray, 0, new Vector3(transform.position.x - itemGap1, transform.position.y, transform.position.z));
        }
    }
    /// <summary>
    /// Moves item index to posit, then recurses with a target taken from where this item was before
    /// the move: x less itemGap2, and y pushed away from posit by the gap times index. Item 0 gets
    /// a gap of 0, so item 1 aims at item 0's old y. For index 1 at y 0.6 with posit y 0.5, the gap
    /// is 0.1 and the next target y is 0.7.
    /// </summary>
    public bool saveItemXY(ArrayList itemList, int index, Vector3 posit)
    {
        if (index >= itemList.Count)
            return false;

        tk2dAnimatedSprite item = (tk2dAnimatedSprite)itemList[index];
        float tempX = item.transform.position.x;
        float tempY = item.transform.position.y;
        float gapY;

        if (tempY >= posit.y)
        {
            gapY = (tempY - posit.y) * index;
        }
        else
        {
            gapY = -(posit.y - tempY) * index;
        }
        item.transform.position = new Vector3(posit.x, posit.y, posit.z);
        return saveItemXY(itemList, index + 1, new Vector3(tempX - itemGap2, tempY + gapY, posit.z));
    }
    /// <summary>
    /// Spawns a shield copy at the hero and marks it as hero-owned. Its collider is disabled so it
    /// raises no more triggers.
    /// </summary>
    public void addItem()
    {
        if (itemArray != null)
        {
            tk2dAnimatedSprite item_tk = (tk2dAnimatedSprite)Instantiate(item_shield, transform.position, Quaternion.identity);
            ItemConroller item_temp = item_tk.GetComponent<ItemConroller>();
            item_temp.heroItem = true;
            item_tk.Play("item_shield");
            item_tk.GetComponent<Collider>().enabled = false;
            itemArray.Add(item_tk);

        }
    }
    /// <summary>
    /// isClear true destroys every trailing shield; false destroys only the newest, the cost of one
    /// hit. Returns false when there are none, which lets OnTriggerEnter fall through to the arm
    /// item or a crash.
    /// </summary>
    public bool delItem(bool isClear)
    {
        if (itemArray != null && itemArray.Count > 0)
        {
            tk2dAnimatedSprite item_tk;
            if (isClear)
            {
                for (int i = 0; i < itemArray.Count; i++)
                {
                    item_tk = (tk2dAnimatedSprite)itemArray[i];
                    Destroy(item_tk.gameObject);
                }
                itemArray.Clear();
            }
            else
            {
                item_tk = (tk2dAnimatedSprite)itemArray[itemArray.Count - 1];
                Destroy(item_tk.gameObject);
                itemArray.RemoveAt(itemArray.Count - 1);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Hidden during clear runs and shown again by setAction(ACTION_START).
    /// </summary>
    public void setVisibleItem(bool flag)
    {
        if (itemArray != null && itemArray.Count > 0)
        {
            tk2dAnimatedSprite item_tk;
            for (int i = 0; i < itemArray.Count; i++)
            {
                item_tk = (tk2dAnimatedSprite)itemArray[i];
                item_tk.GetComponent<Renderer>().enabled = flag;
            }
        }
    }

	/// <summary>
	/// A burst runs indexBullet from 0 to indexBulletMax, one step per call, and each hero fires
	/// only on set steps: with max 10, Peter fires at 0, 1, 4, 5, 8 and 9, and Jack at 0, 3 and 4.
	/// The timer resets when a burst begins and keeps counting during it. The next burst starts on
	/// the first call after the current one ends in which SHOT_TIME has passed since it began.
	/// </summary>
	public void checkBulletHero()
	{
        if (gameboard.gameState != GameBoard.GAME_ON)
        {
            return;
        }
		if(shotBulletTime>=SHOT_TIME)
		{
			if(!shotFlag)
			{
				shotFlag = true;
                GManager.Instance.indexBullet = 0;
				shotBulletTime = 0;
			}
		}
		else
		{
			shotBulletTime += Time.deltaTime;
			
		}
		if(shotFlag)
		{
            switch (GManager.Instance.IndexHero)
            {
                case GManager.HERO_PETER:
                    switch (indexBullet)
                    {
                        case 0:
                            gameboard.createBulletHero(transform.position - vectorBulletup, BulletHero.BULLET_TYPE_8);
                            break;
                        case 1:
                            gameboard.createBulletHero(transform.position + vectorBulletup, BulletHero.BULLET_TYPE_8);
                            break;
                        case 4:
                            gameboard.createBulletHero(transform.position - vectorBulletup, BulletHero.BULLET_TYPE_3);
                            break;
                        case 5:
                            gameboard.createBulletHero(transform.position - vectorBulletup, BulletHero.BULLET_TYPE_4);
                            break;
                        case 8:
                            gameboard.createBulletHero(transform.position - vectorBulletup, BulletHero.BULLET_TYPE_8);
                            break;
                        case 9:
                            gameboard.createBulletHero(transform.position + vectorBulletup, BulletHero.BULLET_TYPE_8);
                            break;
                    }
                    break;
                case GManager.HERO_JOICE:
                    switch (indexBullet)
                    {
                        case 0:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_1);
                            break;
                        case 1:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_2);
                            break;
                        case 4:
                            gameboard.createBulletHero(transform.position - vectorBulletup, BulletHero.BULLET_TYPE_1);
                            break;
                        case 5:
                            gameboard.createBulletHero(transform.position + vectorBulletup, BulletHero.BULLET_TYPE_2);
                            break;
                        case 8:
                            gameboard.createBulletHero(transform.position - vectorBulletup2, BulletHero.BULLET_TYPE_1);
                            break;
                        case 9:
                            gameboard.createBulletHero(transform.position + vectorBulletup2, BulletHero.BULLET_TYPE_2);
                            break;
                    }
                    break;
                case GManager.HERO_JIMMY:
                    switch (indexBullet)
                    {
                        case 0:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_5);
                            break;
                        case 1:
                            gameboard.createBulletHero(transform.position + vectorBulletup2, BulletHero.BULLET_TYPE_5);
                            break;
                        case 4:
                            gameboard.createBulletHero(transform.position - vectorBulletup2, BulletHero.BULLET_TYPE_5);
                            break;
                        case 5:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_5);
                            break;
                        case 8:
                            gameboard.createBulletHero(transform.position + vectorBulletup2, BulletHero.BULLET_TYPE_5);
                            break;
                        case 9:
                            gameboard.createBulletHero(transform.position - vectorBulletup2, BulletHero.BULLET_TYPE_5);
                            break;
                    }
                    break;
                case GManager.HERO_JACK:
                    switch (indexBullet)
                    {
                        case 0:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_6);
                            break;
                        case 3:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_6_2);
                            break;
                        case 4:
                            gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_6_3);
                            break;
                    }
                    break;
            }



			// Step indexBulletMax itself also runs, so a burst spans indexBulletMax + 1 calls.
			if(indexBullet>=indexBulletMax)
			{
				shotFlag = false;
				indexBullet = 0;
			}
			else
			{
				indexBullet++;
			}
		}
	}

    /// <summary>
    /// The arm starts at x 0 at the hero's height and slides in from there. The timers reset, so a
    /// repeated pickup restarts the full time, and armEffectFlag makes checkArmHero create a fresh
    /// effect.
    /// </summary>
    public void addArmItem()
    {
        armSprite.transform.position = new Vector3(0, transform.position.y, transform.position.z);
        armSprite.GetComponent<Renderer>().enabled = true;
        armTime.GetComponent<Renderer>().enabled = true;
        haveArmItem = true;
        armItemTime = 0;
        indexBulletArm = 0;
        shotArmTime = 0;
        armEffectFlag = true;
    }
    /// <summary>
    /// Called on start, on hero change, at timeout, and when the arm item absorbs a hit.
    /// </summary>
    public void removeArmItem()
    {
        armSprite.GetComponent<Renderer>().enabled = false;
        armTime.GetComponent<Renderer>().enabled = false;
        haveArmItem = false;
        armItemTime = 0;
        indexBulletArm = 0;
        shotArmTime = 0;
        armEffectFlag = false;
    }
    public void checkArmHero()
    {
        if (gameboard.gameState != GameBoard.GAME_ON)
            return;

        // The countdown text is the remaining seconds times armItemTimeMax, truncated. After 2.5 s
        // it shows (10 - 2.5) * 10 = 75.
        if (armItemTime >= armItemTimeMax)
        {
            removeArmItem();
        }
        else
        {
            armItemTime += Time.deltaTime;
            armTime.text = string.Empty + (int)((armItemTimeMax - armItemTime) * armItemTimeMax);
            armTime.Commit();
        }
        // While the arm sprite is away from the hero, it moves right by 0.03 per step. The first
        // such step creates the effect at the arm's position, and later steps move that effect
        // onto the hero.
        if (transform.position != armSprite.transform.position)
        {
            if (armEffectFlag)
            {
                armEffectFlag = false;
                if (armEffectFirst != null) Destroy(armEffectFirst);
                armEffectFirst = (GameObject)Instantiate(armeffect, armSprite.transform.position, Quaternion.identity);
            }
            else
            {
                armEffectFirst.transform.position = transform.position;
            }
            armSprite.transform.position += new Vector3(speedArmStartX, 0, 0);
        }

        // Same burst timing as checkBulletHero, but indexBulletArm runs from 0 to 15, and eight
        // shots fire on fixed steps, all from the hero's position.
        if (shotArmTime >= ARM_SHOT_TIME)
        {
            if (!armShotFlag)
            {
                armShotFlag = true;
                indexBulletArm = 0;
                shotArmTime = 0;
            }
        }
        else
        {
            shotArmTime += Time.deltaTime;
        }
        if (armShotFlag)
        {
            switch (indexBulletArm)
            {
                case 0:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_5);
                    break;
                case 3:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_1);
                    break;
                case 4:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_2);
                    break;
                case 7:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_6);
                    break;
                case 9:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_1);
                    break;
                case 10:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_2);
                    break;
                case 11:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_3);
                    break;
                case 12:
                    gameboard.createBulletHero(transform.position, BulletHero.BULLET_TYPE_4);
                    break;
            }
            if (indexBulletArm >= indexBulletArmMax)
            {
                armShotFlag = false;
                indexBulletArm = 0;
            }
            else
            {
                indexBulletArm++;
            }
        }

    }
    /// <summary>
    /// The clip name is the hero's prefix plus name, so "jimmy_" and "crash" give "jimmy_crash". An
    /// unknown hero index plays nothing.
    /// </summary>
    private void setAni(string name)
    {
        switch (GManager.Instance.IndexHero)
        {
            case GManager.HERO_PETER:
                ani.Play("peter_" + name);
                break;
            case GManager.HERO_JOICE:
                ani.Play("joice_" + name);
                break;
            case GManager.HERO_JIMMY:
                ani.Play("jimmy_" + name);
                break;
            case GManager.HERO_JACK:
                ani.Play("jack_" + name);
                break;
        }
    }
    /// <summary>
    /// Stores the state before applying its animation and side effects. START also moves the hero
    /// to GRManager.heroGameStart and shows the shields again, and process's START leg then runs
    /// from there.
    /// </summary>
    public void setAction(int action)
    {
        this.action = action;
        switch (action)
        {
            case ACTION_FLY_DOWN:
			    setAni("fly_down");
			    break;
		    case ACTION_FLY_UP:
                setAni("fly_up");
			    break;
		    case ACTION_START:
                setAni("fly_down");
                transform.position = GRManager.heroGameStart;
                setVisibleItem(true);
                break;
		    case ACTION_CRASH:
                setAni("crash");
			    break;
		    case ACTION_DIE:
				
			    break;
		    case ACTION_ALIVE:
			    break;
		    case ACTION_FLY_RIGHT:
			    break;
		    case ACTION_FLY_LEFT:
			    break;
		    case ACTION_FLY_STOP:
			    break;
		    case ACTION_CRASH_BOSS:
			    break;
		    case ACTION_ATTACK:
			    break;
            case ACTION_LEVEL_UP:
                break;
            case ACTION_LEVEL_UP_START:
                break;
            case ACTION_CLEAR:
                setVisibleItem(false);
                break;
            case ACTION_CLEAR_THEME:
                setVisibleItem(false);
                break;
            default:
                break;
        }

    }
	void OnTriggerEnter(Collider theCollision) 
	{

           string tagStr = theCollision.gameObject.tag;
           // Hazards count only in the two flying states and are ignored during start, crash and
           // clear runs. An active undead shield ignores the hit. Otherwise the newest trailing
           // shield is spent, then the arm item, and only then does the hero crash.
           if (tagStr.Equals("block") || tagStr.Equals("npcbullet") || tagStr.Equals("npc_gorilla"))
		   {
                if (action == ACTION_FLY_UP || action == ACTION_FLY_DOWN)
                {
                    if (getItemUnDead <= 0)
                    {
                        if (!delItem(false))
                        {
                            if (haveArmItem)
                            {
                                removeArmItem();
                            }
                            else
                            {
                                setAction(ACTION_CRASH);
                            }
                        }
                    }
                }
		   }
           else if (tagStr.Equals("item"))
           {
               Vector3 posit;
               item = theCollision.gameObject.GetComponent<ItemConroller>();
               // Position for score and item effects, just ahead of the hero and 0.3 nearer the
               // camera in z; z -0.1 becomes -0.4.
               posit = new Vector3(transform.position.x + itemGap1, transform.position.y, transform.position.z - HERO_X);
               // Item types by number: 0 and 1 raise or lower GManager's speed index by one, and
               // 2, 3, 4, 8, 9 and 10 only add or subtract score. 5 adds a trailing shield, 6
               // shakes the screen and clears blocks, 7 adds a life with no score or sound, and 11
               // gives the arm item.
               switch (item.type)
               {
                   case 0:
                       gameboard.addScore(100);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SPEED_UP);
                       gameboard.setGameSpeed(GManager.Instance.IndexSpeed + 1);
                       gameboard.effectManager.createAddScore(posit, 100);
                       break;
                   case 1:
                       gameboard.addScore(100);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SPEED_DOWN);
                       gameboard.setGameSpeed(GManager.Instance.IndexSpeed - 1);
                       gameboard.effectManager.createAddScore(posit, 100);
                       break;
                   case 2:
                       gameboard.addScore(-100);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, -100);
                       break;
                   case 3:
                       gameboard.addScore(100);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, 100);
                       break;
                   case 4:
                       gameboard.addScore(200);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, 200);
                       break;
                   case 5:
                       addItem();
                       gameboard.addScore(100);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, 100);
                       break;
                   case 6:
                       gameboard.shakeScreen();
                       gameboard.addScore(100);
                       gameboard.clearBlock();
                       gameboard.soundManager.playSound(SoundManager.SOUND_CLEAR_BLOCK);
                       gameboard.effectManager.createAddScore(posit, 100);
                       break;
                   case 7:
                       gameboard.setLife(GManager.Instance.GameLife + 1);
                       break;
                   case 8:
                       gameboard.addScore(-200);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, -200);
                       break;
                   case 9:
                       gameboard.addScore(200);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, 200);
                       break;
                   case 10:
                       gameboard.addScore(300);
                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);
                       gameboard.effectManager.createAddScore(posit, 300);
                       break;
                   case 11:
                       gameboard.addScore(100);
                       gameboard.effectManager.createAddScore(posit, 100);
                       addArmItem();

                       gameboard.soundManager.playSound(SoundManager.SOUND_SCORE_ITEM);

                       break;
                }
                // Runs for every item pickup, including types not matched above.
                gameboard.effectManager.createItemEffect(posit);

           }

		   
	}
	void OnCollisionEnter(Collision collision)
	{

	}
    private void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
    }
    /// <summary>
    /// Stacks one more undead shield, restarts the shared timer and shows the circle effect. The
    /// guard passes whenever the count is not negative.
    /// </summary>
    private void getUndeadItem()
    {
        if (getItemUnDead >= 0)
        {
            getItemUnDead++;

            undeadTime = Time.time;
            effect.GetComponent<Renderer>().enabled = true;
            effect.Play("effect_circle");
        }
    }
    /// <summary>
    /// One shield is used up every UNDEAD_TIME seconds. Two shields granted at time 10 leave one at
    /// 14 and none at 18, when the circle is hidden. Returns whether any shield remains.
    /// </summary>
    private bool checkUndeadItem()
    {
        if (getItemUnDead > 0)
        {
            float nowTime = Time.time;
            if ((nowTime - undeadTime) >= UNDEAD_TIME)
            {
                getItemUnDead--;
                if (getItemUnDead > 0)
                {
                    undeadTime = nowTime;
                    return true;
                }
                else
                {
                    effect.Stop();
                    effect.GetComponent<Renderer>().enabled = false;
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }
    private void makeItemEffect(Vector3 posit)
    { 
    
    }
}
