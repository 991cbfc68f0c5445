/*
 * Drives a mushroom enemy through a state machine that advances once per FixedUpdate step while
 * the board's gameState is GAME_ON. It slides in from the right until minX, then patrols inside
 * the box from minX to maxX and from gapHeight to maxHeight. While patrolling it turns at the
 * edges, picks a new heading every SLEEP_TIME seconds, fires on a timer and spawns boss blocks.
 * Attack and hurt are brief states: the state before them is saved, and backToState restores it
 * when their animation completes. Running out of power starts a death path that ends with destroy.
 */
using UnityEngine;

public class NpcMushroom : Npc
{
	private const float SLEEP_TIME = 2;
	private const float SHOTTIME = 0.7f;
	/// <summary>
	/// Offsets are applied once per FixedUpdate call without Time.deltaTime scaling, so travel
	/// speed follows the fixed timestep. dieSpeed makes the final fall drift right and down.
	/// </summary>
	private Vector3 speedX = new Vector3(0.01f, 0, 0);
	private Vector3 speedY = new Vector3(0, 0.01f, 0);
	private Vector3 damageSpeed = new Vector3(0.005f, 0, 0);
	private Vector3 dieSpeed = new Vector3(0.01f, -0.025f, 0);
	public tk2dAnimatedSprite ani; 
	private float sleepTime;
	/// <summary>
	/// Set by checkBlock when distance reaches BLOCK_INTERVAL; the spawn itself happens on the next
	/// checkBlock call, which clears it.
	/// </summary>
	private bool blockFlag;
	private float shotBulletTime;
	/// <summary>
	/// Step through the GRManager.mushroomDie offsets; setState(ON_NPC_DIE) resets it to 0.
	/// </summary>
	private int indexAni;
	private tk2dAnimatedSprite aniHero;

	private float distance;

	// Use this for initialization
	void Start ()
	{
		ani = this.GetComponent<tk2dAnimatedSprite> ();
		// The callback is wired before setState so the attack and hurt clips can hand control back
		// through backToState.
		ani.animationCompleteDelegate = (tk2dAnimatedSprite.AnimationCompleteDelegate)AnimationCompleteDelegate;
		ani.Play ("npc0_move0");
		this.setState (ON_NPC_START, false);
		this.power = 50;
	}

	/// <summary>
	/// Stores the hero sprite, whose height the random turn in move follows, and the board that
	/// movement, shooting and block spawning use. It also sets the board's speed step to
	/// GRManager.STEP_STOP.
	/// </summary>
	public void setHero (tk2dAnimatedSprite heroPosit, GameBoard game)
	{
		this.aniHero = heroPosit;
		this.gameboard = game;
		gameboard.setGameSpeed(GRManager.STEP_STOP);
	}
	// Update is called once per frame
	void Update ()
	{

 
	}

	void FixedUpdate ()
	{
		if (this.gameboard.gameState == GameBoard.GAME_ON) {
			this.move ();
		}
	}
	private void move ()
	{
		// Only the patrol state shoots and runs the turn timer; ON_NPC_ATTACK has no case below,
		// so the mushroom stands still until its attack clip ends.
		if (this.state == ON_NPC_MOVE) {
			switch (this.direct) {
			case LEFT:
				// At an edge the position is clamped and the heading turns at a right angle, up or
				// down with even odds, since Random.Range(0, 2) returns 0 or 1.
				if (this.transform.position.x <= minX) {
					this.transform.position = new Vector3 (minX, this.transform.position.y, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.direct = UP;
					} else {
						this.direct = DOWN;
					}
				} else {
					this.transform.position -= speedX;
				}
				break;
			case RIGHT:
				if (this.transform.position.x >= maxX) {
					this.transform.position = new Vector3 (maxX, this.transform.position.y, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.direct = UP;
					} else {
						this.direct = DOWN;
					}
				} else {
					this.transform.position += speedX;
				}
				break;
			case UP:
				if (this.transform.position.y >= maxHeight) {
					this.transform.position = new Vector3 (this.transform.position.x, maxHeight, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.direct = LEFT;
					} else {
						this.direct = RIGHT;
					}
				} else {
					this.transform.position += speedY;
				}
				break;
			case DOWN:		    
				if (this.transform.position.y <= gapHeight) {
					this.transform.position = new Vector3 (this.transform.position.x, gapHeight, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.direct = LEFT;
					} else {
						this.direct = RIGHT;
					}
				} else {
					this.transform.position -= speedY;
				}
				break;
			}
			// The timer is checked after this step's move. Every 2 seconds r runs from 0 to 4.
			// Choices 0 to 3 pick a heading but reverse it if the mushroom already sits on that
			// edge, and choice 4 steers toward the hero's height.
			if (this.sleepTime >= NpcMushroom.SLEEP_TIME) {
                this.sleepTime = 0;
				int r = Random.Range (0, 5);
				switch (r) {
				case 0:
					if (this.transform.position.x <= minX) {
						this.direct = RIGHT;
					} else {
						this.direct = LEFT;
					}
					break;
				case 1:
					if (this.transform.position.x >= maxX) {
						this.direct = LEFT;
					} else {
						this.direct = RIGHT;
					}
					break;
				case 2:
					if (this.transform.position.y >= maxHeight) {
						this.direct = DOWN;
					} else {
						this.direct = UP;
					}
					break;
				case 3:
					if (this.transform.position.y <= gapHeight) {
						this.direct = UP;
					} else {
						this.direct = DOWN;
					}
					break; 
				case 4:
					if (this.aniHero.transform.position.y >= this.transform.position.y) {
						this.direct = UP;
					} else {
						this.direct = DOWN;
					}
					break;
				}
			} else {
				this.sleepTime += Time.deltaTime;
			}
			this.checkBullet ();
			this.checkBlock ();
		} else {
			// Entry, hurt and death move the mushroom on their own paths; the other states leave
			// it where it is.
			switch (this.state) {
			case ON_NPC_START:
				if (this.transform.position.x <= minX) {
					this.setState (ON_NPC_MOVE, false);
				} else {
					this.transform.position -= speedX;
				}
				break;
			// While hurt it drifts right by 0.005 per step until x passes maxX, and it keeps
			// calling checkBlock, which spawns the two-block pattern in this state.
			case ON_NPC_DAMAGE:
				if (this.transform.position.x <= maxX) {
					this.transform.position += this.damageSpeed;
				}
				this.checkBlock ();
				break;
			case ON_NPC_DIE:

                // First each GRManager.mushroomDie offset is added on one step, then dieSpeed
                // applies until x reaches 1.5 or y reaches 0, and then the object is destroyed.
                if (this.indexAni >= GRManager.mushroomDie.Length)
                {
                    this.transform.position += this.dieSpeed;
                    if(this.transform.position.x >= 1.5f || this.transform.position.y <= 0)
                    {
                        this.destroy();
                    }
                } else {
                    this.transform.position += GRManager.mushroomDie[this.indexAni];
                    this.indexAni++;
                }
			    break;
			}
		}
	}

	public void checkBullet ()
	{
		// Fires every 0.7 seconds of patrol and then enters ON_NPC_ATTACK with the patrol state
		// saved, so backToState returns to it.
		if (this.shotBulletTime >= SHOTTIME) {
			this.gameboard.createBulletNpc (this.transform.position, BulletNpc.BULLET_MUSHROOM);
			this.shotBulletTime = 0;
			this.setState (ON_NPC_ATTACK, true);
		} else {
			this.shotBulletTime += Time.deltaTime;
		}
	}

	public void checkBlock ()
	{
		// distance grows by the game speed on every call. Crossing BLOCK_INTERVAL only raises
		// blockFlag, so spawning lags one call behind.
		this.distance += GManager.Instance.getGameSpeed ();
		if (this.blockFlag) {
			if (this.state == ON_NPC_DAMAGE) {
				// When hurt, it sends two blocks toward the right edge, one
				// GRManager.BOSS_BLOCK_GAP above its own height and one below.
				this.gameboard.createBossBlock (this.transform.position, 1, 1, BlockController.BOSS_GEN, this.transform.position, new Vector3 (GameBoard.GAME_MAX_WIDTH, this.transform.position.y + GRManager.BOSS_BLOCK_GAP, 0));
				this.gameboard.createBossBlock (this.transform.position, 1, 1, BlockController.BOSS_GEN, this.transform.position, new Vector3 (GameBoard.GAME_MAX_WIDTH, this.transform.position.y - GRManager.BOSS_BLOCK_GAP, 0));
			} else {
				int index = Random.Range (0, 14);
				// y is GAME_MAX_HEIGHT minus k gaps, with k from 1 to 20. If y + (index+1) gaps
				// would reach the top, y drops to exactly index+1 gaps below it. For example, with
				// index 4 and k 3, y is reset to 5 gaps below the top; with k 8 it stays at 8 gaps
				// below.
				float y=GameBoard.GAME_MAX_HEIGHT - (Random.Range(0, 20)+1)*GRManager.BOSS_BLOCK_GAP;
				if((y+((index+1)*GRManager.BOSS_BLOCK_GAP))>=GameBoard.GAME_MAX_HEIGHT){
				   y = GameBoard.GAME_MAX_HEIGHT - (index+1)* GRManager.BOSS_BLOCK_GAP;
				}
				this.gameboard.createBossBlock (this.transform.position, 1, index, BlockController.BOSS_GEN, this.transform.position, new Vector3 (GameBoard.GAME_MAX_WIDTH, y, 0));
			}
			this.blockFlag = false;
		} else if (this.distance >= BLOCK_INTERVAL) {
			this.distance = 0;
			this.blockFlag = true;
		}
	}

	private void AnimationCompleteDelegate (tk2dAnimatedSprite sprite, int clipId)
	{
		Debug.Log ("AnimationCompleteDelegate~! NpcMushroom");
		// Only the attack and hurt clips end in a state change; completion in every other state is
		// ignored.
		switch (this.state) {
		case ON_NPC_MOVE:
			break;
		case ON_NPC_START:
			break;
		case OFF_NPC:
			break;
		case ON_NPC_ATTACK:
			this.backToState ();
			break;
		case ON_NPC_DAMAGE:
			this.backToState ();
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			break;
		}
	}
	private void OnTriggerEnter (Collider theCollision)
	{
		Debug.Log ("OnTriggerEnter~! NpcMushroom");
		string tag = theCollision.gameObject.tag;
		// Only colliders tagged herobullet do harm, and only after the entry state and before
		// death.
		if (tag.Equals ("herobullet")) {
			switch (this.state) {
			case OFF_NPC:
				break;
			case ON_NPC_START:
				break;
			case ON_NPC_MOVE:
				this.damage (GameBoard.HERO_BULLET_LEVEL_1);
				break;
			case ON_NPC_ATTACK:
				this.damage (GameBoard.HERO_BULLET_LEVEL_1);
				break;
			case ON_NPC_DAMAGE:
				this.damage (GameBoard.HERO_BULLET_LEVEL_1);
				break;
			case ON_NPC_CRASH:
				this.damage (GameBoard.HERO_BULLET_LEVEL_1);
				break;
			case ON_NPC_DIE:
				break;
			}
			   
		}
	}

	public void setState (int npcState, bool isSave)
	{
		// isSave keeps the previous state in stateSave for backToState; callers pass false when
		// the current state is itself temporary.
		if (isSave) {
			this.stateSave = this.state;
		}
		this.state = npcState;
		switch (this.state) {
		case ON_NPC_MOVE:
			this.ani.Play ("npc0_move");
			break;
		case ON_NPC_START:
			this.ani.Play ("npc0_move");
			break;
		case OFF_NPC:
			break;
		case ON_NPC_ATTACK:
			this.ani.Play ("npc0_attack");
			break;
		case ON_NPC_DAMAGE:
			this.ani.Play ("npc0_hurt");
			gameboard.playBlockCrash();
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			this.ani.Play ("npc0_die");
            this.indexAni = 0;
			break;
		}

	}

	public void backToState ()
	{

		// Unlike setState, this only replays the clip: it skips playBlockCrash and the indexAni
		// reset, then marks stateSave as used with -1.
		this.state = this.stateSave;
		this.stateSave = -1;
		switch (this.state) {
		case ON_NPC_MOVE:
			this.ani.Play ("npc0_move");
			break;
		case ON_NPC_START:
			this.ani.Play ("npc0_move");
			break;
		case OFF_NPC:
			break;
		case ON_NPC_ATTACK:
			this.ani.Play ("npc0_attack");
			break;
		case ON_NPC_DAMAGE:
			this.ani.Play ("npc0_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			this.ani.Play ("npc0_die");
			break;
		}
	}

	public void damage (int damager)
	{
		this.power -= damager;
		if (this.power <= 0) {
			this.power = 0;
   		   this.setState (ON_NPC_DIE, false);
		} else {
			// A hit during attack or hurt does not save the state again, so stateSave keeps the
			// patrol state instead of the temporary one.
			if(this.state == ON_NPC_DAMAGE || this.state == ON_NPC_ATTACK) {
				this.setState (ON_NPC_DAMAGE, false);
			} else {
			this.setState (ON_NPC_DAMAGE, true);
			}
		}
	}

	public void destroy ()
	{
		// Removes the transform from the board's NPC tracking before destroying the object.
		this.gameboard.deleteNpc (this.transform);
		Destroy (this.gameObject);
	}
}
