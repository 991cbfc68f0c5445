/*
 * Drives a bird enemy that rotates as it slides in from the right and, after reaching minX, moves
 * through a second set of numbered move states while in ON_NPC_MOVE. In those states it glides
 * diagonally down, rolls left or right along the ground with spinning, or jumps to a random
 * height. A two-second timer lets the rolling states reverse or jump. It also fires offset bullets
 * and spawns boss blocks, some of them circle blocks capped by the board's NpcBlockNum. Attack and
 * hurt save and restore the prior state through the completion callback, and running out of power
 * plays the same offset-based death path as the mushroom.
 */
using UnityEngine;

public class NpcSbird : Npc
{
	/// <summary>
	/// move and setMoveState use the bare numbers of these constants: 0 left roll, 1 right roll, 2
	/// up, 3 down-left glide, 4 jump, 5 rotate and 6 down-right glide.
	/// </summary>
	private const int MOVE_LEFT = 0;
	private const int MOVE_RIGHT = 1;
	private const int MOVE_UP = 2;
	private const int MOVE_DOWN_LEFT = 3;
	private const int MOVE_JUMP = 4;
	private const int MOVE_ROTATE = 5;
	private const int MOVE_DOWN_RIGHT = 6;
	private const float SLEEP_TIME = 2;
	private const float SHOTTIME = 2f;
	private int moveState;
	/// <summary>
	/// Offset from the bird's position at which its bullets are created.
	/// </summary>
	private Vector3 addPositBullet = new Vector3(-0.06f, -0.05f,-0.01f);
	private Vector3 speedX = new Vector3 (0.01f, 0, 0);
	/// <summary>
	/// Glide vectors fall 0.005 for every 0.01 of sideways travel, and a jump climbs 0.03 per step.
	/// None of them are scaled by Time.deltaTime.
	/// </summary>
	private Vector3 speedMoveRightDown = new Vector3 (0.01f, -0.005f, 0);
	private Vector3 speedMoveLeftDown = new Vector3 (-0.01f, -0.005f, 0);
	private Vector3 speedMoveRight = new Vector3 (0.01f, 0, 0);
	private Vector3 speedMoveLeft = new Vector3 (-0.01f, 0, 0);
	private Vector3 speedMoveJump = new Vector3 (0, 0.03f, 0);
	private Vector3 dieSpeed = new Vector3 (0.01f, -0.025f, 0);
	public tk2dAnimatedSprite ani;
	private float sleepTime;
	private float shotBulletTime;
	private tk2dAnimatedSprite aniHero;
	/// <summary>
	/// Target height of the current jump, chosen by setMoveState(4).
	/// </summary>
	private float endPositY;
	private bool blockFlag;
	private float distance;
	private int indexAni;

	// Use this for initialization
	void Start ()
	{
		ani = this.GetComponent<tk2dAnimatedSprite> ();
		ani.animationCompleteDelegate = (tk2dAnimatedSprite.AnimationCompleteDelegate)AnimationCompleteDelegate;
		ani.Play ("npc1_move_walk");
		// setState plays the same walk clip, so the bird starts in ON_NPC_START.
		this.setState (ON_NPC_START, false);
		this.power = 60;
	}

	/// <summary>
	/// Stores the hero sprite and the board used by movement, shooting and block spawning, and sets
	/// the board's speed step to GRManager.STEP_STOP.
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
		// Only ON_NPC_MOVE runs the move states, the timer, shooting and blocks. Attack and hurt
		// have no case below, so the bird holds still until their clips end.
		if (this.state == ON_NPC_MOVE) {
			switch (this.moveState) {
			// A down-left glide bounces into a down-right glide at minX. On reaching gapHeight it
			// is clamped and starts rolling left or right with even odds.
			case 3:
				if (this.transform.position.x <= minX) {
					this.transform.position = new Vector3 (minX, this.transform.position.y, this.transform.position.z);
					this.setMoveState (6);
				} else {
					this.transform.position += speedMoveLeftDown;
				}
				if (this.transform.position.y <= gapHeight) {
					this.transform.position = new Vector3 (this.transform.position.x, gapHeight, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.setMoveState (0);
					} else {
						this.setMoveState (1);
					}
				}
				break;   
			// A down-right glide only clamps at gapHeight without changing state. It then slides
			// along the floor until maxX, turns into state 3, and on the next step state 3 finds
			// itself on the floor and starts a roll.
			case 6:
				if (this.transform.position.x >= maxX) {
					this.transform.position = new Vector3 (maxX, this.transform.position.y, this.transform.position.z);
					this.setMoveState (3);
				} else {
					this.transform.position += speedMoveRightDown;
				}
				if (this.transform.position.y <= gapHeight) {
					this.transform.position = new Vector3 (this.transform.position.x, gapHeight, this.transform.position.z);
				}
				break;
			case 2:
				break;
			// Rolling spins the sprite 1080 degrees per second, about Z, in the direction of
			// travel; each roll reverses at its edge. Move states 2 and 5 do nothing.
			case 0:
				if (this.transform.position.x <= minX) {
					this.transform.position = new Vector3 (minX, this.transform.position.y, this.transform.position.z);
					this.setMoveState (1);
				} else {
					this.transform.position += speedMoveLeft;
					this.transform.Rotate (0, 0, 360 * Time.deltaTime * 3);
				}
				break;
			case 1:
				if (this.transform.position.x >= maxX) {
					this.transform.position = new Vector3 (maxX, this.transform.position.y, this.transform.position.z);
					this.setMoveState (0);
				} else {
					this.transform.position += speedMoveRight;
					this.transform.Rotate (0, 0, -360 * Time.deltaTime * 3);
				}
				break; 
			case 5:
				break;
			case 4:
				// A jump rises to endPositY, then glides down to the left or right.
				if (this.transform.position.y >= this.endPositY) {
					this.transform.position = new Vector3 (this.transform.position.x, this.endPositY, this.transform.position.z);
					if (Random.Range (0, 2) == 0) {
						this.setMoveState (3);
					} else {
						this.setMoveState (6);
					}
				} else {
					this.transform.position += speedMoveJump;
				}
				break;
			}
			// Every 2 seconds, only a rolling bird reacts: with even odds it reverses or jumps. In
			// other move states the tick is used up without effect.
			if (this.sleepTime >= NpcSbird.SLEEP_TIME) { 
				this.sleepTime = 0;
				switch (this.moveState) {
				case 3:
					break;
				case 6:
					break;
				case 2: 
					break;
				case 0:
					int r = Random.Range (0, 2);
					switch (r) {
					case 0:
						this.setMoveState (1);
						break;
					case 1:
						this.setMoveState (4);
						break;
					}
					break;
				case 1:
					r = Random.Range (0, 2);
					switch (r) {
					case 0:
						this.setMoveState (0);
						break;
					case 1:
						this.setMoveState (4);
						break;
					}
					break;
				case 5:
					break;
				case 4:
					break;
				}

			} else {
				this.sleepTime += Time.deltaTime;
			}
			this.checkBullet ();
			this.checkBlock ();
		} else {
			switch (this.state) {
			case ON_NPC_START:
				// On arrival at minX the spin from the entry is cleared and the bird starts a
				// down-right glide.
				if (this.transform.position.x <= minX) {
					this.setState (ON_NPC_MOVE, false);
					this.setMoveState (6);
					this.transform.rotation = Quaternion.identity;
				} else {
					this.transform.position -= speedX;
					this.transform.Rotate (0, 0, 360 * Time.deltaTime * 2);
				}
				break; 
			case ON_NPC_DIE:
			        
                // Plays the GRManager.mushroomDie offsets one per step, then falls by dieSpeed
                // until x reaches 1.5 or y reaches 0, and is then destroyed.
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
		// Every 2 seconds of ON_NPC_MOVE it fires from the offset point, then switches to
		// ON_NPC_ATTACK with the move state saved.
		if (this.shotBulletTime >= SHOTTIME) {
			this.gameboard.createBulletNpc (this.transform.position + addPositBullet, BulletNpc.BULLET_SBIRD);
			this.shotBulletTime = 0;
			this.setState (ON_NPC_ATTACK, true);
		} else {
			this.shotBulletTime += Time.deltaTime;
		}
	}

	public void checkBlock ()
	{
		this.distance += GManager.Instance.getGameSpeed ();
		// A raised blockFlag spawns blocks on this call; crossing BLOCK_INTERVAL only raises it
		// for the next call.
		if (this.blockFlag) {
			if (this.state == ON_NPC_DAMAGE) {
				// Circle blocks receive the bird's transform instead of a target point and are
				// spawned only while the board's NpcBlockNum is 20 or less.
				if (this.gameboard.NpcBlockNum <= 20) {
					this.gameboard.createBossBlock (this.transform.position, 2, 0, BlockController.BOSS_CIRCLE, this.transform);
				}
			} else {
				int index = Random.Range (0, 14);
				// Keeps y + (index+1) gaps at or below GAME_MAX_HEIGHT, the same way as the
				// mushroom. For index 2 and k 2, y is reset to 3 gaps below the top.
				float y=GameBoard.GAME_MAX_HEIGHT - (Random.Range(0, 20)+1)*GRManager.BOSS_BLOCK_GAP;
				if((y+((index+1)*GRManager.BOSS_BLOCK_GAP))>=GameBoard.GAME_MAX_HEIGHT){
					y = GameBoard.GAME_MAX_HEIGHT - (index+1)* GRManager.BOSS_BLOCK_GAP;
				}
				this.gameboard.createBossBlock (this.transform.position, 2, index, BlockController.BOSS_GEN, this.transform.position, new Vector3 (GameBoard.GAME_MAX_WIDTH, y, 0));
				// Even values of index, 7 of the 14, also add a circle block when the cap allows.
				if (index % 2 == 0 && this.gameboard.NpcBlockNum <= 20) {
					this.gameboard.createBossBlock (this.transform.position, 2, 0, BlockController.BOSS_CIRCLE, this.transform);
				}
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
		// Attack and hurt are one-shot phases whose end restores the saved state; completion in
		// any other state is ignored.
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
		// Bullet hits count only between the end of the entry and death.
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
		// Saving is skipped when the current state is already temporary, so stateSave keeps the
		// last lasting state.
		if (isSave) {
			this.stateSave = this.state;
		}
		this.state = npcState;
		switch (this.state) {
		case ON_NPC_MOVE:
			this.ani.Play ("npc1_move_walk");
			break;
		case ON_NPC_START:
			this.ani.Play ("npc1_move_walk");
			break;
		case OFF_NPC:
			break;
		case ON_NPC_ATTACK:
			this.ani.Play ("npc1_attack");
			break;
		case ON_NPC_DAMAGE:
			this.ani.Play ("npc1_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			this.indexAni = 0;
			this.ani.Play ("npc1_die");
			break;
		}

	}

	public void setMoveState (int state)
	{
		this.moveState = state;
		// Only the jump has setup: it clears the rolling spin and draws its peak height from 0.4
		// to 0.9.
		switch (this.moveState) {
		case 3:
			break;
		case 6:
			break;
		case 2: 
			break;
		case 0:
			break;
		case 1:
			break;
		case 5:
			break;
		case 4:
			this.transform.rotation = Quaternion.identity;
			this.endPositY = Random.Range (0.4f, 0.9f);
			break;
		}
	}

	public void backToState ()
	{

		// Replays the restored state's clip and marks stateSave as used with -1; indexAni is not
		// reset here.
		this.state = this.stateSave;
		this.stateSave = -1;
		switch (this.state) {
		case ON_NPC_MOVE:
			this.ani.Play ("npc1_move_walk");
			break;
		case ON_NPC_START:
			this.ani.Play ("npc1_move_walk");
			break;
		case OFF_NPC:
			break;
		case ON_NPC_ATTACK:
			this.ani.Play ("npc1_attack");
			break;
		case ON_NPC_DAMAGE:
			this.ani.Play ("npc1_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			this.ani.Play ("npc1_die");
			break;
		}
	}

	public void damage (int damager)
	{
		// Power is clamped at 0 on the killing hit. A hit taken while already attacking or hurt
		// re-enters hurt without saving, so the move state survives for backToState.
		this.power -= damager;
		if (this.power <= 0) {
			this.power = 0;
			this.setState (ON_NPC_DIE, false);
		} else {
			if (this.state == ON_NPC_DAMAGE || this.state == ON_NPC_ATTACK) {
				this.setState (ON_NPC_DAMAGE, false);
			} else {
				this.setState (ON_NPC_DAMAGE, true);
			}
		}
	}

	public void destroy ()
	{
		// The board drops the bird from its NPC tracking before the object is destroyed.
		this.gameboard.deleteNpc (this.transform);
		Destroy (this.gameObject);
	}
}
