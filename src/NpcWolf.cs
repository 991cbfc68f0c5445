/*
 * Drives a boss enemy that walks in from the right until it reaches minX, then wanders at random
 * within minX..maxX and gapHeight..maxHeight. While wandering it fires one bullet every two
 * seconds and drops blocks every two BLOCK_INTERVALs of distance. setHero must supply the
 * GameBoard before FixedUpdate runs. Hits lower power from 80, and a root boss spawns one sub boss
 * when a hit leaves exactly 70. At 0 the boss plays its death path and removes itself from the
 * board.
 */
using UnityEngine;

public class NpcWolf : Npc {
	
	private const string className = "NpcWolf";
	
	////////////////////////////////////
	// sub type
	private const int ROOT_BOSS 	  = 0;
	private const int SUB_BOSS 	  = 1;
	
	// for moveState
	private const int MOVE_LEFT = 0;
	private const int MOVE_RIGHT = 1;
	private const int MOVE_UP   = 2;
	private const int MOVE_DOWN_LEFT  = 3;
	private const int MOVE_DOWN_RIGHT  = 4;
	
	/// <summary>
	/// Defaults to 0, which is ROOT_BOSS, so a wolf acts as a root boss unless setSubType(SUB_BOSS)
	/// is called.
	/// </summary>
	private int bossType;
	
	
	
	private const float SLEEP_TIME     = 2;
	private const float SHOTTIME       = 2;
	
	private Vector3 speedX = new Vector3(0.01f, 0, 0);
	private Vector3 speedY = new Vector3(0, 0.01f, 0);

	private int moveState = 0;
	
	public tk2dAnimatedSprite ani; //应该显示的动画
	
	private float sleepTime = 0;

	private float shotBulletTime;
	
	private bool blockFlag = false;   //空气墙产生控制
	private float distance = 0;    //creator distance
	
	private tk2dAnimatedSprite aniHero;
	
	private Vector3 speedMoveDownLeft = new Vector3(-0.01f, -0.5f / 100, 0);
	private Vector3 speedMoveDownRight = new Vector3(0.01f, -0.5f / 100, 0);
	private Vector3 speedMoveRight = new Vector3(0.01f, 0.0f, 0);
	private Vector3 speedMoveLeft = new Vector3(-0.01f, 0.0f, 0);
	private Vector3 speedMoveUp = new Vector3(0, 0.01f, 0);
	private float upDistance = 0;
	
	private Vector3 dieSpeed = new Vector3(0.01f, -0.025f, 0);
	
	private int indexAni;
	
	/// <summary>
	/// Multiplier on BLOCK_INTERVAL in checkBlock.
	/// </summary>
	private int NPC_NUM = 2;
	
	// Use this for initialization
	void Start () {
		

		
		ani = GetComponent<tk2dAnimatedSprite>();
		ani.animationCompleteDelegate = AnimationCompleteDelegate;
		ani.Play("npc3_move_walk");
		
		// Health is set after the start state, and hits are ignored until the walk-in ends.
		setState(ON_NPC_START, false);
		power = 80;
	}
	
	public void setHero(tk2dAnimatedSprite heroPosit, GameBoard game){
		aniHero = heroPosit;
		gameboard = game;
		gameboard.setGameSpeed(0);
	}
	
	
	public void setSubType(int subType){
		bossType = subType;
		Util.print(className, "setSubType:::::" + bossType);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate(){
		if(gameboard.gameState == GameBoard.GAME_ON){
			move();
		}
	}
	
	
	///////////////////////////////////////////////////////
    /////////////移动控制
    ///////////////////////////////////////////////////////
	private void move () { 
		// Wander rules: each direction runs until it reaches an edge, then picks a new one at
		// random. Up-moves end at maxHeight or when the climb budget runs out. Every two seconds a
		// rightward walk is turned left.
		if (state == ON_NPC_MOVE) {
			switch (moveState) {
				
				case MOVE_DOWN_LEFT:
					if (transform.position.x <= minX) {
						switch (Random.Range(0, 2)) {
							case 0:
								setMoveState(MOVE_DOWN_RIGHT);
								break;

							case 1:
								setMoveState(MOVE_RIGHT);
								break;

						}
					} else {
						transform.position += speedMoveDownLeft;
					}

					// Runs after the x check, so when both edges are reached in one step this
					// choice wins.
					if (transform.position.y <= gapHeight) {
						transform.position = new Vector3(transform.position.x, gapHeight, transform.position.z);

						switch (Random.Range(0, 2)) {
							case 0:
								setMoveState(MOVE_RIGHT);
								break;

							case 1:
								setMoveState(MOVE_LEFT);
								break;
						}
					}
					break;
					
					case MOVE_DOWN_RIGHT:
					if (transform.position.x >= maxX) {
						switch (Random.Range(0, 2)) {
							case 0:
								setMoveState(MOVE_DOWN_LEFT);
								break;

							case 1:
								setMoveState(MOVE_LEFT);
								break;	
						}
					} else {
						transform.position += speedMoveDownRight;
					}

					if (transform.position.y <= gapHeight) {
						transform.position = new Vector3(transform.position.x, gapHeight, transform.position.z);

						switch (Random.Range(0, 2)) {
							case 0:
								setMoveState(MOVE_RIGHT);
								break;

							case 1:
								setMoveState(MOVE_LEFT);
								break;
						}
					}
					break;
				case MOVE_UP:
					if (transform.position.y >= maxHeight) {
						upDistance = 0;
						switch (Random.Range(0, 2)) {
							case 0:									
								setMoveState(MOVE_DOWN_LEFT);
								break;

							case 1:								
								setMoveState(MOVE_DOWN_RIGHT);
								break;
						}
					} else if (upDistance <= 0) {
						upDistance = 0;
						switch (Random.Range(0, 4)) {
							case 0:									
								setMoveState(MOVE_DOWN_LEFT);
								break;

							case 1:								
								setMoveState(MOVE_DOWN_RIGHT);
								break;

							case 2:								
								setMoveState(MOVE_RIGHT);
								break;
							case 3:								
								setMoveState(MOVE_LEFT);
								break;
						}
					} else {
						transform.position += speedMoveUp;
						// 0.01 per step, so a budget of 0.4 lasts 40 steps.
						upDistance -= speedMoveUp.y;
					}
					break;
					
				case MOVE_LEFT:
				
					if (transform.position.x <= minX) {
						switch (Random.Range(0, 3)) {
							case 0:									
								setMoveState(MOVE_DOWN_RIGHT);
								break;

							case 1:								
								setMoveState(MOVE_RIGHT);
								break;
								
							case 2:								
								setMoveState(MOVE_UP);
								break;
						}
					} else {
						transform.position += speedMoveLeft;
					}
					break;
					
				case MOVE_RIGHT:
					if (transform.position.x >= maxX) {
						switch (Random.Range(0, 3)) {
							case 0:
								setMoveState(MOVE_DOWN_LEFT);
								break;

							case 1:
								setMoveState(MOVE_LEFT);
								break;
								
							case 2:
								setMoveState(MOVE_UP);
								break;
						}
					} else {
						transform.position += speedMoveRight;
					}
					break;
					
			}

			if (sleepTime >= SLEEP_TIME) {
				sleepTime = 0;
				switch (moveState) {
					case MOVE_DOWN_LEFT:
						break;

					case MOVE_DOWN_RIGHT:
						break;

					case MOVE_UP:
						break;

					case MOVE_LEFT:
						break;

					case MOVE_RIGHT:
						setMoveState(MOVE_LEFT);
						break;
				}
			} else {
				sleepTime += Time.deltaTime;
			}

			checkBullet();
			checkBlock();

		} else {
			switch(state){
				
			// Walks left by 0.01 per step until it reaches minX, then starts wandering down and to
			// the right.
			case ON_NPC_START:
				if(transform.position.x <= minX){
					setState(ON_NPC_MOVE, false);
					setMoveState(MOVE_DOWN_RIGHT);
				}else{
					transform.position -= speedX;
				}
				break;
				
			case ON_NPC_DAMAGE:
				checkBullet();
				break;
				
			case ON_NPC_DIE:
				// Steps through the GRManager.mushroomDie offsets, then drifts by dieSpeed until x
				// reaches 1.5 or y reaches 0, and then removes itself.
				if(indexAni >= GRManager.mushroomDie.Length){
					transform.position += dieSpeed;
					if(transform.position.x >= 1.5f || transform.position.y <=0){
						destroy();
					}
				}else{
					transform.position += GRManager.mushroomDie[indexAni];
					indexAni++;
				}
				
				break;
			}
		}
        
	}   
	
	///////////////////////////////////////////////////////
    /////////////bullet control
    ///////////////////////////////////////////////////////
	public void checkBullet(){
		// After two seconds of accumulated time, fires one bullet and plays the attack clip,
		// saving the current state for backToState.
		if (shotBulletTime >= SHOTTIME) {
			gameboard.createBulletNpc (transform.position, BulletNpc.BULLET_WOLF);
			shotBulletTime = 0;
			setState (ON_NPC_ATTACK, true);
		} else {
			shotBulletTime += Time.deltaTime;
		}

	}
	
	///////////////////////////////////////////////////////
    /////////////block control
    ///////////////////////////////////////////////////////
	public void checkBlock(){
		// Distance builds up by the game speed per call. Reaching 2 × BLOCK_INTERVAL sets
		// blockFlag, and the next call spawns a block unless the state is ON_NPC_DAMAGE.
		distance = distance + GManager.Instance.getGameSpeed ();

		if (blockFlag) {
			if(state == ON_NPC_DAMAGE){//当前状态是 ON_NPC_DAMAGE 时不产生
			}else{
				int col = Random.Range(0, 14);
				// Same clamp as in the other boss: posY + (col + 1) gaps never goes past
				// GAME_MAX_HEIGHT. For example, col = 6 with 4 gaps becomes 7 gaps.
				float posY = GameBoard.GAME_MAX_HEIGHT - (Random.Range(0, 20) + 1) * GRManager.BOSS_BLOCK_GAP;
				if(posY + (col + 1) * GRManager.BOSS_BLOCK_GAP >= GameBoard.GAME_MAX_HEIGHT){
					posY = GameBoard.GAME_MAX_HEIGHT - (col + 1) * GRManager.BOSS_BLOCK_GAP;
				}
				gameboard.createBossBlock(transform.position, BulletNpc.BULLET_WOLF, col, BlockController.BOSS_GEN, transform.position, new Vector3(GameBoard.GAME_MAX_WIDTH, posY, 0));
			}
			
			blockFlag = false;
		} else {
			if(distance >= BLOCK_INTERVAL * NPC_NUM){
				distance = 0;
				blockFlag = true;
			}

		}

	}
	
	///////////////////////////////////////////////////////
    /////////////DELEGATE CONTROLLER
    ///////////////////////////////////////////////////////
	void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		// The end of an attack or hurt clip returns the boss to its saved state; the end of other
		// clips changes nothing.
		Util.print("NpcWolfAnimationCompleteDelegate~!");
		
		switch(state){		

		case ON_NPC_MOVE:
			break;
		case ON_NPC_ATTACK:
			backToState();
			break;
		case ON_NPC_DAMAGE:
			backToState();
			break;
		case ON_NPC_DIE:

			break;
		}
		
	}
	
	void OnTriggerEnter(Collider theCollision) {
		Debug.Log("OnTriggerEnter~! NpcMushroom");
		string colliderTag = theCollision.gameObject.tag;

		// Hero bullets hurt the wolf in MOVE, ATTACK, DAMAGE and CRASH; the walk-in and dying
		// states ignore them.
		if (colliderTag.Equals("herobullet")) {
			switch (state) {
				
				case ON_NPC_START:
					break;

				case ON_NPC_MOVE:
					damage(GameBoard.HERO_BULLET_LEVEL_1);
					break;
				case ON_NPC_ATTACK:
					damage(GameBoard.HERO_BULLET_LEVEL_1);
					break;

				case ON_NPC_DAMAGE:
					damage(GameBoard.HERO_BULLET_LEVEL_1);
					break;

				case ON_NPC_CRASH:
					damage(GameBoard.HERO_BULLET_LEVEL_1);
					break;

				case ON_NPC_DIE:
					
					break;
			}
		}
	}
	
	
	///////////////////////////////////////////////////////
    /////////////state process
    ///////////////////////////////////////////////////////	
	public void setState(int npcState, bool isSave){
		// With isSave, the previous state is stored in stateSave for backToState. ON_NPC_DIE also
		// restarts the death offset index.
		if(isSave){
			stateSave = state;
		}
		state = npcState;
		switch (state){
		case OFF_NPC:
			break;
		case ON_NPC_START:
			ani.Play("npc3_move_walk");
			break;
		case ON_NPC_MOVE:
			ani.Play("npc3_move_walk");
			break;
		case ON_NPC_ATTACK:
			ani.Play("npc3_attack");
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc3_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			indexAni = 0;
			ani.Play("npc3_die");
			break;
		}
	}
	
	public void backToState(){
		// -1 means nothing was saved, so the wolf falls back to ON_NPC_MOVE. The slot is then
		// cleared and the matching clip replayed.
		if(stateSave == -1){
			state = ON_NPC_MOVE;
		}else{
			state = stateSave;
		}
		stateSave = -1;
		
		switch(state){
		case OFF_NPC:
			break;
		case ON_NPC_START:
			ani.Play("npc3_move_walk");
			break;
		case ON_NPC_MOVE:
			ani.Play("npc3_move_walk");
			break;
		case ON_NPC_ATTACK:
			ani.Play("npc3_attack");
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc3_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			ani.Play("npc3_die");
			break;
		}
	}
	
	public void setMoveState(int state){
		moveState = state;
		switch(moveState){
			case MOVE_DOWN_LEFT:
				break;
			case MOVE_DOWN_RIGHT:
				break;
			case MOVE_UP:
				// Climb budget of 0.3 to 0.7. If it would carry the wolf to maxHeight, it is
				// replaced by maxHeight, and the maxHeight check in move stops the climb.
				upDistance = Random.Range(0.3f, 0.7f);
				if(transform.position.y + upDistance >= maxHeight){
					upDistance = maxHeight;
				}
				break;
			case MOVE_LEFT:
				break;
			case MOVE_RIGHT:
				break;
		}
	}
	
	
	public void damage(int damager){
		power = power - damager;
		if(power <= 0){
			power = 0;
			setState(ON_NPC_DIE, false);
		}else{
			// A hit during a hurt or attack clip keeps the earlier saved state. Any other state is
			// saved before the hurt clip plays.
			if(state == ON_NPC_DAMAGE || state == ON_NPC_ATTACK){
				setState(ON_NPC_DAMAGE, false);
			}else{
				setState(ON_NPC_DAMAGE, true);
			}
			// Needs an exact match. From 80, a single hit of 10 reaches 70, but a hit that skips
			// past 70 spawns no sub boss. Sub bosses never spawn further copies.
			if(bossType == ROOT_BOSS){
				if(power == 70){
					// The copy appears 0.01 to the right of this wolf and is created as SUB_BOSS.
					gameboard.createNpcWolf(transform.position + new Vector3(0.01f, 0, 0), 3, SUB_BOSS);	
				}
			}
		}
	}
	
	public void destroy(){
		// Removes the wolf from the board's list before destroying its GameObject.
		gameboard.deleteNpc(transform);
		Destroy(gameObject);
	}

}
