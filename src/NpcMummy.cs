/*
 * Moves an enemy that walks in from the right, then wanders between minX/maxX and
 * gapHeight/maxHeight, firing three BULLET_MUMMY shots of different kinds every 1.5 seconds and
 * periodically asking the game board for a block. FixedUpdate calls move only in GAME_ON; move
 * branches on the inherited state and, during ON_NPC_MOVE, on moveState. setState, damage and
 * backToState share stateSave so attack and hurt clips return to the state they interrupted once
 * AnimationCompleteDelegate sees them finish. The board reference assigned by setHero is used on
 * every fixed step.
 */
using UnityEngine;

public class NpcMummy : Npc {
	
	private const int MOVE_LEFT      = 0 ;
	private const int MOVE_RIGHT     = 1 ;
	private const int MOVE_UP        = 2 ;
	private const int MOVE_DOWN_LEFT = 3 ;
	private const int MOVE_DOWN_RIGHT= 4 ;
	
	/// <summary>
	/// Begins at 0, MOVE_LEFT, so the first patrol leg goes left.
	/// </summary>
	private int moveState;
	
	public tk2dAnimatedSprite ani ;
	
	/// <summary>
	/// Seconds toward the 2-second check in move; reset to 0 when it passes.
	/// </summary>
	private float sleepTime = 0 ;
	private const float SLEEP_TIME = 2 ;
	
	private const float SHOTTIME  = 1.5f;
	/// <summary>
	/// Time toward the next volley; checkBullet fires and resets it at 1.5.
	/// </summary>
	private float   shotBulletTime= 0 ;
	
	/// <summary>
	/// Marks a block spawn due on the next checkBlock call.
	/// </summary>
	private bool blockFlag = false ;
	private float distance = 0  ;
	
	/// <summary>
	/// Per-fixed-step offsets; speedX is subtracted during the entry walk.
	/// </summary>
	private Vector3 speedX          = new Vector3( 0.01f,  0 , 0) ;
	private Vector3 speedY          = new Vector3( 0    ,  0.01f, 0) ;
	private Vector3 speedMoveDownLeft  = new Vector3(-0.01f, -0.005f) ;
	private Vector3 speedMoveDownRight = new Vector3( 0.01f, -0.005f) ;
	private Vector3 speedMoveRight  = new Vector3( 0.010f , 0) ;
	private Vector3 speedMoveLeft   = new Vector3(-0.010f , 0) ;
	private Vector3 speedMoveUp     = new Vector3( 0      , 0.010f) ;
	private Vector3 speedMoveAttack = new Vector3(-0.020f,  0) ;
	/// <summary>
	/// Post-death drift: 0.01 right, 0.025 down per step.
	/// </summary>
	private Vector3 dieSpeed	= new Vector3(0.01f, -0.025f, 0);
	private tk2dAnimatedSprite aniHero ;
	/// <summary>
	/// Remaining climb in MOVE_UP, decreasing 0.01 per step.
	/// </summary>
	private float upDistance = 0 ;
	
	/// <summary>
	/// Index into GRManager.mushroomDie while dying.
	/// </summary>
	private int indexAni = 0 ;
	
	// Use this for initialization
	void Start () {
		ani = this.GetComponent<tk2dAnimatedSprite>() ;
		// Attack and hurt states rely on this callback to end.
		ani.animationCompleteDelegate = AnimationCompleteDelegate;
		ani.Play("npc6_move_walk") ;	
		setState(ON_NPC_START, false) ;
		// Starting power; each hero bullet subtracts HERO_BULLET_LEVEL_1 from it.
		power = 110 ;
	}
	
	public void setHero (tk2dAnimatedSprite heroPosit , GameBoard game ) {
		aniHero = heroPosit ;
		gameboard = game ;		
		// The board's speed is set to 0 when this enemy is attached.
		gameboard.setGameSpeed(0) ;
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate() {
		// All movement and timers stop outside GAME_ON.
		if(gameboard.gameState == GameBoard.GAME_ON) {
			move() ;
		}
		
	}
	
	private void move () {
		
		// Only this state patrols, fires and spawns; ON_NPC_ATTACK freezes the enemy until its
		// clip ends.
		if( state == ON_NPC_MOVE ) {
			//State Order-- Move in,Move in state,Change moveState---------------
			switch(moveState) {
			case MOVE_DOWN_LEFT:
				// A leg chosen at minX may be overridden in the same step by the gapHeight check
				// below.
				if(this.transform.position.x<=minX) {
					switch(Random.Range(0,2)) {
					case 0:
						setMoveState(MOVE_DOWN_RIGHT) ;
						break ;
					case 1:
						setMoveState(MOVE_RIGHT) ;
						break ;
					}
				} else {
					this.transform.position += speedMoveDownLeft ;
				}
				// Keeps y from dropping below gapHeight and turns horizontal.
				if(this.transform.position.y<=gapHeight) {
					this.transform.position = new Vector3(this.transform.position.x , gapHeight , this.transform.position.z) ;
					switch(Random.Range(0,2)) {
					case 0:
						setMoveState(MOVE_RIGHT) ;
						break ;
					case 1:
						setMoveState(MOVE_LEFT) ;
						break ;
					}
				}
				break ;
			case MOVE_DOWN_RIGHT:
				if(this.transform.position.x>=maxX) {
					switch(Random.Range(0,2)) {
					case 0:
						setMoveState(MOVE_DOWN_LEFT) ;
						break ;
					case 1:
						setMoveState(MOVE_LEFT) ;
						break ;
					}
				} else {
					this.transform.position += speedMoveDownRight ;
				}
				if(this.transform.position.y<=gapHeight) {
					this.transform.position = new Vector3(this.transform.position.x , gapHeight , this.transform.position.z) ;
					switch(Random.Range(0,2)) {
					case 0:
						setMoveState(MOVE_RIGHT) ;
						break ;
					case 1:
						setMoveState(MOVE_LEFT) ;
						break ;
					}
				}
				break ;
			case MOVE_UP:
				// Dives at maxHeight, picks one of four legs once upDistance is spent, otherwise
				// rises 0.01.
				if(this.transform.position.y>=maxHeight) {
					upDistance=0;
					switch(Random.Range(0,2)) {
					case 0:
						setMoveState(MOVE_DOWN_LEFT) ;
						break ;
					case 1:
						setMoveState(MOVE_DOWN_RIGHT) ;
						break ;
					}
				}	else if(upDistance<=0) {
					upDistance=0;
					switch(Random.Range(0,4)) {
					case 0:
						setMoveState(MOVE_DOWN_LEFT) ;
						break ;
					case 1:
						setMoveState(MOVE_DOWN_RIGHT);
						break ;
					case 2:
						setMoveState(MOVE_RIGHT);
						break ;
					case 3:
						setMoveState(MOVE_LEFT);
						break ;
					}
				}	else {
					this.transform.position += speedMoveUp ;
					upDistance -= speedMoveUp.y;
				}
				break ;
			case MOVE_LEFT:
				if(this.transform.position.x<=minX) {
					// Three equally likely legs at the left edge.
					switch(Random.Range(0,3)) {
					case 0:
						setMoveState(MOVE_DOWN_RIGHT) ;
						break ;
					case 1:
						setMoveState(MOVE_RIGHT) ;
						break ;
					case 2 :
						setMoveState(MOVE_UP) ;
						break ;
					}
				} else {
					this.transform.position+=speedMoveLeft ;
				}
				break ;
			case MOVE_RIGHT:
				if(this.transform.position.x>=maxX) {
					switch(Random.Range(0,3)) {
					case 0:
						setMoveState(MOVE_DOWN_LEFT) ;
						break ;
					case 1:
						setMoveState(MOVE_LEFT) ;
						break ;
					case 2 :
						setMoveState(MOVE_UP) ;
						break ;
					} 
				}	else {
					this.transform.position+=speedMoveRight ;
				}
				break ;
			}
			
			// Every 2 seconds, a rightward leg at or past maxX is turned left.
			if(sleepTime>=SLEEP_TIME)	{
				sleepTime = 0 ;
				switch(moveState) {
				case MOVE_DOWN_LEFT:
					break ;
				case MOVE_DOWN_RIGHT:
					break ;
				case MOVE_UP:
					break;
				case MOVE_LEFT:
					break;
				case MOVE_RIGHT:
					if(this.transform.position.x >= maxX) {
						setMoveState(MOVE_LEFT);
					}
					break ;
				}
			}	else	{
				sleepTime+=Time.deltaTime ;
			}
			//----------------------------------------------
			checkBullet() ;
			checkBlock() ;
			return ;
		}
		
		switch(state) {
		case ON_NPC_START:
			// Entry walk of 0.01 per step until x <= 0.75; from 1.25 that is 50 steps.
			if(this.transform.position.x <= 0.75f)	{
				setState(ON_NPC_MOVE, false) ;
			}	else	{
				this.transform.position -= speedX ;
			}
			break ;
		case ON_NPC_DAMAGE:
			// While hurt only the block timer runs; a pending spawn is dropped.
			checkBlock() ;
			break ;
		case ON_NPC_DIE:
			// Plays the mushroomDie offsets one per step, then drifts by dieSpeed until x >= 1.5
			// or y <= 0 and removes itself.
			if(indexAni>=GRManager.mushroomDie.Length) {
				this.transform.position += dieSpeed ;
				if(this.transform.position.x>=1.5f || this.transform.position.y<=0) {
					destroy() ;
				}	
			}	else {
				this.transform.position+=GRManager.mushroomDie[indexAni] ;
				indexAni++;
			}
			break ;
		}
	}
	
	public void checkBullet() {
		if(shotBulletTime>=SHOTTIME) {
			// Three bullets per volley, all from the current position, differing only in kind.
			gameboard.createBulletNpc(this.transform.position,BulletNpc.BULLET_MUMMY);
			gameboard.createBulletNpc(this.transform.position,BulletNpc.BULLET_MUMMY_UP);
			gameboard.createBulletNpc(this.transform.position,BulletNpc.BULLET_MUMMY_DOWN);
			shotBulletTime=0 ;
			// Saves ON_NPC_MOVE so the attack clip returns to patrolling.
			setState(ON_NPC_ATTACK, true) ;
		}	else {
			shotBulletTime+=Time.deltaTime;
		}
	}
	
	public void checkBlock() {
		// Accumulates the global game speed; BLOCK_INTERVAL of it arms the next spawn.
		distance+=GManager.Instance.getGameSpeed();
		if(blockFlag) {
			if(state != ON_NPC_DAMAGE) {
				int nLindex = Random.Range(0,14) ;  //生成方块的线路
				// Row 1 to 20 gaps below the top; nLindex 6 with a draw of 4 gaps gives 4 <= 7, so
				// the check below moves it to 7 gaps down.
				float fFinal = GameBoard.GAME_MAX_HEIGHT-(Random.Range(0,20)+1)*GRManager.BOSS_BLOCK_GAP;//生成方块的高度
				// Keeps the target at least nLindex+1 gaps below GAME_MAX_HEIGHT.
				if(fFinal+(nLindex+1)*GRManager.BOSS_BLOCK_GAP>=GameBoard.GAME_MAX_HEIGHT) {
					fFinal = GameBoard.GAME_MAX_HEIGHT-(nLindex+1)*GRManager.BOSS_BLOCK_GAP;
				}
				gameboard.createBossBlock(transform.position , GameBoard.NPC_R_BALL , nLindex , BlockController.BOSS_GEN ,
						transform.position , new Vector3(GameBoard.GAME_MAX_WIDTH , fFinal , 0)) ;
			}
			blockFlag = false ;
		} else if(distance>=BLOCK_INTERVAL) {
			distance=0 ;
			blockFlag=true;
		}
	}
	
	private void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		
		Debug.Log("AnimationCompleteDelegate~! NpcMushroom" ) ;
		// Attack and hurt clips restore the saved state on completion.
		switch(state ) {
		case OFF_NPC:
			break ;
		case ON_NPC_START:
			break ;
		case ON_NPC_MOVE:
			break ;
		case ON_NPC_ATTACK:
			backToState() ;
			break;
		case ON_NPC_DAMAGE:
			backToState() ;
			break;
		case ON_NPC_CRASH:
			break ;
		case ON_NPC_DIE:
			break ;
		}
	}
	
	void OnTriggerEnter (Collider theCollision) {
		
		Debug.Log("OnTriggerEnter~! NpcMushroom" ) ;
		string  mTag = theCollision.gameObject.tag;
		// Only herobullet colliders hurt the enemy, and not while entering or dying.
		if(mTag.Equals("herobullet")) {
			switch(state ) {
			case OFF_NPC:
				break ;
			case ON_NPC_START:
				break ;
			case ON_NPC_MOVE:
				damage(GameBoard.HERO_BULLET_LEVEL_1) ;
				break ;
			case ON_NPC_ATTACK:
				damage(GameBoard.HERO_BULLET_LEVEL_1) ;
				break;
			case ON_NPC_DAMAGE:
				damage(GameBoard.HERO_BULLET_LEVEL_1) ;
				break;
			case ON_NPC_CRASH:
				damage(GameBoard.HERO_BULLET_LEVEL_1) ;
				break ;
			case ON_NPC_DIE:
				break ;
			}
		}
	}
	
	public void setState(int npcState,bool isSave) {
		if(isSave) {
			// Records the state being left for backToState.
			stateSave=state;
		}
		state = npcState ;
		switch(state) {
		case OFF_NPC:
			break ;
		case ON_NPC_START:
			ani.Play("npc6_move_walk") ;	
			break ;
		case ON_NPC_MOVE:
			ani.Play("npc6_move_walk") ;
			break ;
		case ON_NPC_ATTACK:
			ani.Play("npc6_attack") ;
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc6_hurt") ;
			break;
		case ON_NPC_CRASH:
			break ;
		case ON_NPC_DIE:
			// Restarts the death offsets.
			indexAni=0;
			ani.Play("npc6_die") ;
			break ;
		}
	}
	
	public void setMoveState(int state) {
		moveState = state ;
		switch(moveState) {
		case MOVE_DOWN_LEFT:
			break ;
		case MOVE_DOWN_RIGHT:
			break ;
		case MOVE_UP:
			// Climb 0.3 to 0.7; if that would pass maxHeight, upDistance becomes maxHeight and the
			// y >= maxHeight test in move stops the climb.
			upDistance = Random.Range(0.3f,0.7f);
			if(this.transform.position.y+upDistance>=maxHeight) {
				upDistance=maxHeight;
			}
			break ;
		case MOVE_LEFT:
			break ;
		case MOVE_RIGHT:
			break ;
		}
	}
	
	public void backToState() {
		state = stateSave ;
		// -1 marks stateSave as consumed.
		stateSave = -1 ;
		switch(state ) {
		case OFF_NPC:
			break ;
		case ON_NPC_START:
			ani.Play("npc6_move_walk") ;	
			break ;
		case ON_NPC_MOVE:
			ani.Play("npc6_move_walk") ;
			break ;
		case ON_NPC_ATTACK:
			ani.Play("npc6_attack") ;
			break;
		case ON_NPC_DAMAGE:
			ani.Play("npc6_hurt") ;
			break;
		case ON_NPC_CRASH:
			break ;
		case ON_NPC_DIE:
			ani.Play("npc6_die") ;
			break ;
		}
	}
	
	public void damage(int damager) {
		power-=damager ;
		// Clamps power at 0 and starts dying.
		if(power<=0)	{
			power=0;
			setState(ON_NPC_DIE,false) ;
		}	else if(state==ON_NPC_DAMAGE||state==ON_NPC_ATTACK) {
			setState(ON_NPC_DAMAGE,false) ;
		}	else {
			setState(ON_NPC_DAMAGE,true) ;
		}
	}
	
	public void destroy() {
		// Removes the enemy from the board's tracking before destroying it.
		gameboard.deleteNpc(this.transform) ;
		Destroy(this.gameObject);
	}
}
