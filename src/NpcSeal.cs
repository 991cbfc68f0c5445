/*
 * Drives a boss enemy that appears and vanishes through an animated gate, wanders inside
 * minX..maxX and gapHeight..maxHeight, fires three bullets every two seconds and drops blocks as
 * distance builds up. setHero must supply the GameBoard before FixedUpdate runs, because every
 * step reads its gameState. Start enters ON_NPC_START, which opens the gate; bossVisibleProcess
 * then fades the gate and the boss in until the state becomes ON_NPC_MOVE. A hit that leaves power
 * at a nonzero multiple of ten sends the boss through the hide cycle: it fades out, waits three
 * seconds, and reappears at a random spot.
 */
using UnityEngine;

public class NpcSeal : Npc  {
	
	private const string className = "NpcSeal";
	
	/// <summary>
	/// Extra state values used only by this boss's hide-and-show cycle. The state switches test
	/// them alongside the values inherited from Npc, so they need distinct values.
	/// </summary>
	public const int ON_NPC_SHOW    = 7;//当前Npc在显现中
	public const int ON_NPC_HIDE    = 8;//当前Npc隐藏中
	public const int ON_NPC_HIDE_TIME = 9;//当前Npc隐藏中
	
	private const int MOVE_LEFT = 0;	
	private const int MOVE_RIGHT = 1;
	private const int MOVE_UP   = 2;
	private const int MOVE_DOWN_LEFT  = 3;
	private const int MOVE_DOWN_RIGHT  = 4;
	private const float SLEEP_TIME     = 2f;
	private const float SHOTTIME = 2f;
	
	private Vector3 speedX = new Vector3(0.01f, 0, 0);
	private Vector3 speedY = new Vector3(0, 0.01f, 0);
	
	
	private int moveState = 0;
		
	public tk2dAnimatedSprite ani; //应该显示的动画
	
	private float sleepTime = 0;
	
	public tk2dSprite gate;
	private const int indexGateMax = 30;
	private const int indexBossMax = 40 ;
	
	/// <summary>
	/// The gate animation lasts 30 steps: its scale grows from 0 to 0.8 in steps of 0.8/30, and its
	/// alpha from 0 to 1 in steps of 1/30. The boss fade lasts 40 steps of 1/40 alpha each.
	/// </summary>
	private Vector3  START_SCALE = new Vector3(0, 0, 0);
	private Vector3  END_SCALE = new Vector3(0.8f, 0.8f, 1f);
	private Vector3  SPEED_SCALE = new Vector3(0.8f/30, 0.8f/30, 0);
	
	private Color SPEED_COLOR = new Color(0, 0, 0, 1.0f/30);
	private Color SPEED_BOSS_COLOR = new Color(0, 0, 0, 1.0f/40);
	private Color START_COLOR = new Color(1, 1, 1, 0);
	private Color END_COLOR =  new Color(1, 1, 1, 1);
	
	/// <summary>
	/// Seconds added up by checkBullet since the last volley. It only grows while checkBullet is
	/// being called, that is, in ON_NPC_MOVE and ON_NPC_DAMAGE.
	/// </summary>
	private float shotBulletTime;
		
	private bool blockFlag = false;   //空气墙产生控制
	private float distance = 0;    //creator distance
	
	private bool opengate = false;//打开大门
	private bool closegate = false;//关闭大门
	/// <summary>
	/// Step counter shared by the gate opening and closing; openGate and closeGate each reset it to
	/// 0.
	/// </summary>
	private int indexGate = 0;
	
	private bool hideboss = false;//隐藏
	private bool showboss = false;//显示
	/// <summary>
	/// Step counter for the boss fade in or out; showBoss and hideBoss reset it.
	/// </summary>
	private int indexBoss = 0;
	private Color bossColor;
	
	private float hideTime =0;
	private const float HIDE_TIME = 3;
	
	private tk2dAnimatedSprite aniHero;
	
	/// <summary>
	/// Spot the boss is moved to once it has fully faded out, before the three-second wait.
	/// </summary>
	private Vector3 hidePosit = new Vector3(0.75f, 1.20f, -0.2f);
	
	private Vector3 speedMoveDownLeft = new Vector3(-0.01f, -0.5f / 100, 0);
	private Vector3 speedMoveDownRight = new Vector3(0.01f, -0.5f / 100, 0);
	private Vector3 speedMoveRight = new Vector3(0.01f, 0.0f, 0);
	private Vector3 speedMoveLeft = new Vector3(-0.01f, 0.0f, 0);
	private Vector3 speedMoveUp = new Vector3(0, 0.01f, 0);
	/// <summary>
	/// Climb left in the current MOVE_UP. It is set by setMoveState and reduced by 0.01 per step.
	/// </summary>
	private float upDistance = 0;
	
	private Vector3 dieSpeed = new Vector3(0.01f, -0.025f, 0);
	
	private int indexAni;
	
	
	// Use this for initialization
	void Start () {
		
		ani.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
		
		ani = GetComponent<tk2dAnimatedSprite>();
		ani.animationCompleteDelegate = AnimationCompleteDelegate;
		ani.Play("npc2_move_walk");
		
		// Shifts the spawn point half a unit left before the gate starts opening.
		transform.position +=  new Vector3(-0.5f, 0, 0);
		setState(ON_NPC_START, false);
		// Starting health. damage() starts the hide cycle whenever a hit leaves 60, 50, ... 10,
		// and kills the boss at 0.
		power = 70;
		
		bossColor = ani.GetComponent<tk2dSprite>().color;
		bossColor = START_COLOR;
	}
	
	public void setHero(tk2dAnimatedSprite heroPosit, GameBoard game){
		aniHero = heroPosit;
		gameboard = game;
		// Must run before the first FixedUpdate, which reads gameboard. It also sets the board's
		// game speed to 0.
		gameboard.setGameSpeed(0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate(){
		// No state advances unless the board reports GAME_ON, so timers and fades pause with the
		// game.
		if(gameboard.gameState == GameBoard.GAME_ON){
			move();
		}
	}
	
	
	///////////////////////////////////////////////////////
    /////////////移动控制
    ///////////////////////////////////////////////////////
	private void move () { 
		// Random walk. Each direction runs until it reaches an edge, then picks a new direction at
		// random.
		if (state == ON_NPC_MOVE) {
			switch (moveState) {
				
				// Moves by (-0.01, -0.005) per step. Reaching minX switches at random to
				// MOVE_DOWN_RIGHT or MOVE_RIGHT.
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

					// Runs after the x check. If both edges are reached in the same step, this
					// choice replaces the one made above, and y is clamped to gapHeight.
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
				// Reaching maxHeight turns the boss downward. Using up the climb budget first
				// picks any of the four other directions.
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
						// Each step climbs 0.01, so a budget of 0.5 lasts 50 steps.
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

			// Every two seconds spent in ON_NPC_MOVE, a rightward walk is turned left; the other
			// directions carry on.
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

			// checkBullet may switch the state to ON_NPC_ATTACK before checkBlock runs in the same
			// step.
			checkBullet();
			checkBlock();

		} else {
			// Non-moving states. Start, show and hide each advance the gate and fade animation by
			// one step.
			switch(state){
				
			case ON_NPC_START:
				bossVisibleProcess(true);
				break;
				
			case ON_NPC_SHOW:
				bossVisibleProcess(true);
				break;
				
			case ON_NPC_HIDE:
				bossVisibleProcess(false);
				break;
				
			// Waits three seconds off screen, then reappears. Setting shotBulletTime to SHOTTIME
			// makes the first checkBullet call after reappearing fire at once.
			case ON_NPC_HIDE_TIME:
				if(hideTime >= HIDE_TIME){
					hideTime = 0;
					sleepTime = 0;
					shotBulletTime = SHOTTIME;
					setState(ON_NPC_SHOW, false);
				}else{
					hideTime += Time.deltaTime;
				}
				break;
				
			// A hurt boss stays in place but its volley timer keeps running.
			case ON_NPC_DAMAGE:
				checkBullet();
				break;
				
			// First steps through the GRManager.mushroomDie offsets one per step. It then drifts
			// right and down by dieSpeed until x reaches 1.5 or y reaches 0, and then removes
			// itself.
			case ON_NPC_DIE:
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
    /////////////boss visible control
    ///////////////////////////////////////////////////////
	public void bossVisibleProcess(bool isShow){
		if(opengate == true){//gate 显示
				if(indexGate >= indexGateMax){	
					gate.color = END_COLOR;
					gate.scale = END_SCALE;
					closeGate();
				}else{
					indexGate ++;
					gate.color += SPEED_COLOR;
					gate.scale += SPEED_SCALE;
					gate.transform.Rotate(new Vector3(0, 0, -180) * Time.deltaTime);
				}
				// Checked after the increment, so it fires once, on the 20th opening step.
				// closeGate clears opengate, so this check cannot repeat during closing.
				if(indexGate == 20){
					if(isShow){
						showBoss();
					}else{
						hideBoss();
					}
				}
			}
			if(closegate == true){//关闭 gate
				if(indexGate >= indexGateMax){	
					gate.color = START_COLOR;
					gate.scale = START_SCALE;
					bossColor = END_COLOR;
					closegate = false;
				}else{
					indexGate ++;
					gate.color -= SPEED_COLOR;
					gate.scale -= SPEED_SCALE;
					gate.transform.Rotate(new Vector3(0, 0, 180) * Time.deltaTime);
					
					bossColor = bossColor + SPEED_COLOR;
				}
			}
			
			if(showboss == true){
				if(indexBoss >= indexBossMax){	
					ani.GetComponent<tk2dSprite>().color = END_COLOR;
					showboss = false;
					// The fade-in is finished, so the boss starts wandering, heading left first.
					setState(ON_NPC_MOVE, false);
					setMoveState(MOVE_LEFT);
				}else{
					ani.GetComponent<tk2dSprite>().color = ani.GetComponent<tk2dSprite>().color + SPEED_BOSS_COLOR;
					indexBoss ++;
				}
			}
			
			if(hideboss == true){
				if(indexBoss >= indexBossMax){	
					ani.GetComponent<tk2dSprite>().color = START_COLOR;
					hideboss = false;
					// The boss is fully transparent here, so it can be moved out of the way
					// unseen.
					transform.position = hidePosit;//第一次 boss隐藏时
					
					setState(ON_NPC_HIDE_TIME, false);
					Util.print(className, "state:" + state + ":move:" + moveState);
				}else{
					ani.GetComponent<tk2dSprite>().color = ani.GetComponent<tk2dSprite>().color - SPEED_BOSS_COLOR;
					indexBoss ++;
				}
			}
	}
	
	///////////////////////////////////////////////////////
    /////////////boss visible control
    ///////////////////////////////////////////////////////
	public Vector3 showPosit(){
		Vector3 posit ;
		// Random spot inside the wander bounds, at z = -0.2, used by ON_NPC_SHOW.
		float x = Random.Range(minX, maxX);
		float y = Random.Range(gapHeight, maxHeight);
		posit = new Vector3(x, y, -0.2f);	
		return posit;
	}
	
	///////////////////////////////////////////////////////
    /////////////bullet control
    ///////////////////////////////////////////////////////
	public void checkBullet(){
		// Fires three bullets from the boss position. Passing true to setState saves the current
		// state, so backToState can return to it when the attack clip ends.
		if (shotBulletTime >= SHOTTIME) {
			gameboard.createBulletNpc (transform.position, BulletNpc.BULLET_SEAL);
			gameboard.createBulletNpc (transform.position, BulletNpc.BULLET_SEAL_UP);
			gameboard.createBulletNpc (transform.position, BulletNpc.BULLET_SEAL_DOWN);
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
		
		// Distance builds up by the game speed on every call. Once it reaches BLOCK_INTERVAL,
		// blockFlag is set and the next call spawns one block, unless the state is ON_NPC_DAMAGE.
		distance += GManager.Instance.getGameSpeed ();
		
		if (blockFlag) {
			if(state == ON_NPC_DAMAGE){//当前状态是 ON_NPC_DAMAGE 时不产生
			}else{
				// posY starts 1 to 20 gaps below the top. If posY + (col + 1) gaps would reach the
				// top, posY is pulled down to exactly (col + 1) gaps below it. For example, col =
				// 4 with 3 gaps becomes 5 gaps, while col = 2 with 10 gaps is kept.
				int col = Random.Range(0, 14);
				float posY = GameBoard.GAME_MAX_HEIGHT - (Random.Range(0, 20) + 1) * GRManager.BOSS_BLOCK_GAP;
				if(posY + (col + 1) * GRManager.BOSS_BLOCK_GAP >= GameBoard.GAME_MAX_HEIGHT){
					posY = GameBoard.GAME_MAX_HEIGHT - (col + 1) * GRManager.BOSS_BLOCK_GAP;
				}
				// The block is created at the boss and aimed at the right edge, x =
				// GAME_MAX_WIDTH, at height posY.
				gameboard.createBossBlock(transform.position, BulletNpc.BULLET_SEAL, col, BlockController.BOSS_GEN, transform.position, new Vector3(GameBoard.GAME_MAX_WIDTH, posY, 0));
			}
			
			blockFlag = false;
		} else {
			if(distance >= BLOCK_INTERVAL){
				distance = 0;
				blockFlag = true;
			}

		}

	}

	///////////////////////////////////////////////////////
    /////////////DELEGATE CONTROLLER
    ///////////////////////////////////////////////////////
	void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		Util.print(className, "AnimationCompleteDelegate~! ");
		
		switch(state){		
		case ON_NPC_START:
			gate.scale = START_SCALE;
			break;
		case ON_NPC_MOVE:
			break;
		case ON_NPC_ATTACK://正在发射炮弹状态
			backToState();
			break;
		case ON_NPC_DAMAGE://正在受伤状态
			backToState();
			break;
		case OFF_NPC:

			break;
		case ON_NPC_DIE:
			
			break;
		}
		
	}
	
	/// <summary>
	/// Only hero bullets count, and only in MOVE, ATTACK, DAMAGE and CRASH. Hits during start,
	/// show, hide or dying are ignored.
	/// </summary>
	void OnTriggerEnter(Collider theCollision) {
		Debug.Log("OnTriggerEnter~! NpcMushroom");
		string colliderTag = theCollision.gameObject.tag;

		if (colliderTag.Equals("herobullet")) {
			switch (state) {

				case OFF_NPC:
					//NONE ACTION
					break;
					
				case ON_NPC_START:
					//NONE ACTION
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
	
	
	public void destroy(){
		gameboard.deleteNpc(transform);
		Destroy(gameObject);
	}
	
	///////////////////////////////////////////////////////
    /////////////state process
    ///////////////////////////////////////////////////////	
	public void setState(int npcState, bool isSave){
		if(isSave){
			stateSave = state;
		}
		state = npcState;
		switch (state){
		case OFF_NPC:
			break;
		case ON_NPC_START:
			openGate();
			ani.Play("npc2_move_walk");
			break;
		case ON_NPC_MOVE:
			ani.Play("npc2_move_walk");
			break;
		case ON_NPC_ATTACK:
			ani.Play("npc2_attack");
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc2_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			indexAni = 0;
			ani.Play("npc2_die");
			break;
		case ON_NPC_HIDE:
			ani.Play("npc2_move_walk");
			openGate();
			break;
			
		case ON_NPC_SHOW:
			ani.Play("npc2_move_walk");
			transform.position = showPosit();
			openGate();
			break;
			
		case ON_NPC_HIDE_TIME:
			ani.Play("npc2_move_walk");
			hideTime = 0;
			break;
		}
	}
	
	/// <summary>
	/// MOVE_UP draws a climb budget of 0.3 to 0.7. If that climb would reach maxHeight, the budget
	/// is replaced by maxHeight, and the maxHeight check in move ends the climb instead.
	/// </summary>
	public void setMoveState(int state){
		moveState = state;
		switch(moveState){
			case MOVE_DOWN_LEFT:
				break;
			case MOVE_DOWN_RIGHT:
				break;
			case MOVE_UP:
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
	
	
	/// <summary>
	/// A saved value of -1 means nothing was saved, so the boss returns to ON_NPC_MOVE. The saved
	/// slot is always cleared. Only the clip is replayed, so none of the side effects of setState,
	/// such as gate opening or repositioning, happen here.
	/// </summary>
	public void backToState(){
		Util.print(className, "state:" + state + ":stateSave:" + stateSave);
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
			ani.Play("npc2_move_walk");
			break;
		case ON_NPC_MOVE:
			ani.Play("npc2_move_walk");
			break;
		case ON_NPC_ATTACK:
			ani.Play("npc2_attack");
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc2_hurt");
			break;
		case ON_NPC_CRASH:
			break;
		case ON_NPC_DIE:
			ani.Play("npc2_die");
			break;
		}
	}
	
	///////////////////////////////////////////////////////
    /////////////damage  control
    ///////////////////////////////////////////////////////
	public void damage(int damager){
		// For example, a hit that takes power from 65 to 60 starts the hide cycle, while one that
		// takes it from 65 to 58 only plays the hurt clip.
		power = power - damager;
		if(power <= 0){
			power = 0;
			setState(ON_NPC_DIE, false);
		}else{
			// Only a hit while moving saves the state. Hits during a hurt or attack clip keep the
			// state saved earlier.
			if(state == ON_NPC_DAMAGE || state == ON_NPC_ATTACK){
				setState(ON_NPC_DAMAGE, false);
			}else if(state == ON_NPC_MOVE){
				setState(ON_NPC_DAMAGE, true);
			}
			// Replaces the damage state just set, so the hurt clip gives way to the gate and
			// fade-out.
			if(power % 10 == 0){
				setState(ON_NPC_HIDE, false);
			}
		}
	}
	
	/// <summary>
	/// Restarts the gate opening from invisible and zero scale; bossVisibleProcess does the
	/// animating.
	/// </summary>
	public void openGate(){
		opengate = true;
		closegate = false;
		indexGate = 0;
		
		gate.color = START_COLOR;
		gate.scale = START_SCALE;
	}
	
	/// <summary>
	/// Starts the closing from full size and full alpha, and stops the opening branch.
	/// </summary>
	public void closeGate(){
		closegate = true;
		opengate = false;
		indexGate = 0;
		
		gate.color = END_COLOR;
		gate.scale = END_SCALE;
	}
	
	/// <summary>
	/// Starts a fade-in from transparent; bossVisibleProcess raises the alpha each step.
	/// </summary>
	public void showBoss(){
		showboss = true;
		hideboss = false;
		indexBoss = 0;
		ani.GetComponent<tk2dSprite>().color = START_COLOR;
	}
	
	/// <summary>
	/// Starts a fade-out from opaque; bossVisibleProcess lowers the alpha each step.
	/// </summary>
	public void hideBoss(){
		showboss = false;
		hideboss = true;
		indexBoss = 0;
		ani.GetComponent<tk2dSprite>().color = END_COLOR;
	}
	
}
