/*
 * Moves a pooled hero bullet and plays its animations. ActiveBullet shows and places it, and
 * setAniType stores the board and type and starts the matching clip. FixedUpdate then moves it
 * each physics tick by a per-type step until it leaves the play area or hits something. A hit
 * calls bulletBomb, which plays a crash or bomb clip; when that clip ends, the animation delegate
 * returns the bullet through deleteBulletHero and parks it. A type 6 bullet bursts ahead of the
 * hero and, when its clip ends, spawns seven fragment bullets before returning itself.
 */
using UnityEngine;

public class BulletHero : Bullet {

    /// <summary>
    /// Displacement added each physics tick for the type with the matching suffix; e.g. speedType3
    /// moves 0.02 right and 0.005 down per tick.
    /// </summary>
    private static Vector3 speedType3 = new Vector3(0.02f, -0.005f, 0);
    private static Vector3 speedType4 = new Vector3(0.02f, 0.005f, 0);
    private static Vector3 speedType5 = new Vector3(0.02f, 0, 0);
    private static Vector3 speedType6 = new Vector3(0.02f, 0, 0);
    private static Vector3 speedType61 = new Vector3(0.022f, 0, 0);
    private static Vector3 speedType62 = new Vector3(0.01f, 0.01f, 0);
    private static Vector3 speedType63 = new Vector3(0.01f, -0.01f, 0);
    private static Vector3 speedType64 = new Vector3(0f, 0.015f, 0);
    private static Vector3 speedType65 = new Vector3(0f, -0.015f, 0);
    private static Vector3 speedType66 = new Vector3(-0.01f, 0.01f, 0);
    private static Vector3 speedType67 = new Vector3(-0.01f, -0.01f, 0);
    private static Vector3 speedType8 = new Vector3(0.02f, 0, 0);

    private const string className = "BulletHero";
    public tk2dAnimatedSprite bulletAni;

    /// <summary>
    /// Type codes run 0 to 14; the 6_x fragments sit between TYPE_7 and TYPE_8, and bulletBomb's
    /// range checks depend on that order.
    /// </summary>
    public const int BULLET_TYPE_1 = 0;
    public const int BULLET_TYPE_2 = 1;
    public const int BULLET_TYPE_3 = 2;
    public const int BULLET_TYPE_4 = 3;
    public const int BULLET_TYPE_5 = 4;
    public const int BULLET_TYPE_6 = 5;
    public const int BULLET_TYPE_7 = 6;
    public const int BULLET_TYPE_6_1 = 7;
    public const int BULLET_TYPE_6_2 = 8;
    public const int BULLET_TYPE_6_3 = 9;
    public const int BULLET_TYPE_6_4 = 10;
    public const int BULLET_TYPE_6_5 = 11;
    public const int BULLET_TYPE_6_6 = 12;
    public const int BULLET_TYPE_6_7 = 13;
    public const int BULLET_TYPE_8 = 14;
   /// <summary>
   /// Selects both the movement in FixedUpdate and the clip names; set only through setAniType.
   /// </summary>
   private int type;

    private GameBoard gameboard;

    /// <summary>
    /// Parking spot for an inactive bullet; its y of 1.5 lies outside the play area FixedUpdate
    /// allows.
    /// </summary>
    private Vector3 positWait = new Vector3(0.5f, 1.5f, 0);

    /// <summary>
    /// Default scale restored on release, undoing the 1.2 scale of type 5 and the 0.5 bomb scale.
    /// </summary>
    private Vector3 scalWait = new Vector3(1, 1, 1);
    /// <summary>
    /// Shifts the sprite 0.2 along -z when a crash or bomb clip starts.
    /// </summary>
    private static Vector3 bombAddPosit = new Vector3(0, 0, -0.2f);

    void Start() {
        bulletAni = GetComponent<tk2dAnimatedSprite>();
        // Every clip that finishes, including crash and bomb clips, reaches
        // AnimationCompleteDelegate, which releases the bullet.
        bulletAni.animationCompleteDelegate = AnimationCompleteDelegate;
    }

     /// <summary>
     /// Turns on the renderer and collider again, because bulletBomb and the type 6 burst switch
     /// the collider off.
     /// </summary>
     public void ActiveBullet(Vector3 posit) {
         transform.gameObject.SetActiveRecursively(true);
         transform.GetComponent<Renderer>().enabled = true;
         GetComponent<Collider>().enabled = true;
         crash = false;
         // Restarts the type 1 and type 2 step tables from their first entry.
         indexBullet = 0;
         transform.position = posit; 
    }

     /// <summary>
     /// Marks the bullet crashed while parked, so bulletBomb does nothing until ActiveBullet clears
     /// the flag.
     /// </summary>
     public void EnactiveBullet() {
         transform.gameObject.SetActiveRecursively(false);
         crash = true;
       transform.position = positWait;
       transform.localScale = scalWait;
    }

    #region Called Every Frame
    void Update() {

    }

    void FixedUpdate() {

        // While a board is set and the game is not GAME_ON, the bullet freezes in place; without a
        // board it keeps moving.
        if (gameboard != null && gameboard.gameState != GameBoard.GAME_ON) {
            return;
        }
        // Play area is x in [0, 1.5) and y in (0, 1); e.g. a bullet at y = 1.0 is released.
        if (this.transform.position.x >= 1.5f || this.transform.position.x < 0f || this.transform.position.y >= 1f || this.transform.position.y <= 0f) {
            destroy();
        } else { 

            switch (type) {
                //영웅 총알 1번
                case BULLET_TYPE_1:
                    moveType1();
                    break;
                case BULLET_TYPE_2:
                    moveType2();
                    break;
                case BULLET_TYPE_3:
                    transform.position += speedType3;
                    break;
                case BULLET_TYPE_4:
                    transform.position += speedType4;
                    break;
                case BULLET_TYPE_5:
                    transform.position += speedType5;
                    break;
                case BULLET_TYPE_6:
                    transform.position += speedType6;
                    // A type 6 bullet bursts once it is 0.4 ahead of the hero. With the hero at x
                    // = 0.3 that happens at x ≥ 0.7; the crash flag keeps it from firing twice.
                    if (transform.position.x >= gameboard.hero.transform.position.x+0.4f && !crash) {
                        crash = true;
                        // Colliders go off so the bursting bullet no longer triggers hits while
                        // its crash clip plays.
                        GetComponent<Rigidbody>().GetComponent<Collider>().enabled = false;
                        GetComponent<Collider>().enabled = false;
                        bulletAni.Play("bullet_hero_" + type + "_crash");
                    }
                    break;
                case BULLET_TYPE_7:
                    // Type 7 reuses the type 3 step: 0.02 right and 0.005 down per tick.
                    transform.position += speedType3;
                    break;
                case BULLET_TYPE_6_1:
                    transform.position += speedType61;
                    break;
                case BULLET_TYPE_6_2:
                    transform.position += speedType62;
                    break;
                case BULLET_TYPE_6_3:
                    transform.position += speedType63;
                    break;
                case BULLET_TYPE_6_4:
                    transform.position += speedType64;
                    break;
                case BULLET_TYPE_6_5:
                    transform.position += speedType65;
                    break;
                case BULLET_TYPE_6_6:
                    transform.position += speedType66;
                    break;
                case BULLET_TYPE_6_7:
                    transform.position += speedType67;
                    break;
                case BULLET_TYPE_8:
                    transform.position += speedType8;
                    break;
            }   
        }
    }
    #endregion
    /// <summary>
    /// 타입에 따라 총알 애니메이션 분리
    /// </summary>
    /// <param name="type"> 총알 번호</param>
    public void setAniType(GameBoard board, int type) {
        this.gameboard = board;
        this.type = type;
        // Clip names join "bullet_hero_" with the type code; e.g. type 3 plays "bullet_hero_3".
        switch (type) {
            //영웅 총알 1번
            case BULLET_TYPE_1:
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_2:
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_3:
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_4:
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_5:
                // Type 5 is drawn 1.2 times larger; EnactiveBullet resets the scale.
                transform.localScale = new Vector3(1.2f, 1.2f, 1);
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_6:
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_7:
                // Type 7 starts one type 3 step ahead of the spawn point.
                transform.position += speedType3;
                bulletAni.Play("bullet_hero_" + type);
                break;
            case BULLET_TYPE_6_1:
            case BULLET_TYPE_6_2:
            case BULLET_TYPE_6_3:
            case BULLET_TYPE_6_4:
            case BULLET_TYPE_6_5:
            case BULLET_TYPE_6_6:
            case BULLET_TYPE_6_7:
                // All seven fragments play the type 6 clip, "bullet_hero_5".
                bulletAni.Play("bullet_hero_" + BULLET_TYPE_6);
                break;
            case BULLET_TYPE_8:
                // Type 8 reuses the type 1 clip.
                bulletAni.Play("bullet_hero_" + BULLET_TYPE_1);
                break;
        }   
    }



    void OnTriggerEnter(Collider theCollision) {
        string tag = theCollision.gameObject.tag;
        // Hero, item and other bullets pass through without effect.
        if (tag.Equals("hero") || tag.Equals("item") || tag.Equals("herobullet") || tag.Equals("npcbullet")) {
            return;
        }
        // Any other trigger crashes the bullet with its own crash clip instead of the bomb clip.
        bulletBomb(false);
        if (tag.Equals("block"))
        {
            // Block hits also spawn a block effect at the bullet's position.
            gameboard.effectManager.createBlockEffect(transform.position);
        }
    }
    /// <summary>
    /// 총알 1번 이동 - 직선
    /// </summary>
    private void moveType1() {
        // Steps through the shared table of offsets and wraps around; with a table of 4 entries
        // the index runs 0, 1, 2, 3, 0.
        transform.position += GRManager.bulletType1[indexBullet];
        if (indexBullet >= GRManager.bulletType1.Length - 1) {
            indexBullet = 0;
        } else {
            indexBullet++;
        }
    }
    /// <summary>
    /// 총알 2번 이동 - 포물선
    /// </summary>
    private void moveType2() {
        // Same stepping and wrap-around as moveType1, over the type 2 table.
        transform.position += GRManager.bulletType2[indexBullet];
        if (indexBullet >= GRManager.bulletType2.Length - 1) {
            indexBullet = 0;
        } else {
            indexBullet++;
        }
    }

    /// <summary>
    /// Position in the type 1 or type 2 offset table; ActiveBullet resets it to 0.
    /// </summary>
    private int indexBullet = 0;

    /// <summary> 
    ///   충돌했을때 총알 체크
    /// </summary> 
    void OnCollisionEnter(Collision collision) {
        // A physics collision releases the bullet at once, with no crash clip.
        destroy();
    }

    /// <summary>
    /// True while the bullet is exploding or parked; it guards the type 6 burst and bulletBomb
    /// against running twice.
    /// </summary>
    private bool crash;
    private void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
        //type5면 주런 하나 낳고 다른 총알 보내줌
        if (type == BULLET_TYPE_6) {
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_1);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_2);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_3);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_4);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_5);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_6);
            gameboard.createBulletHero(transform.position, BULLET_TYPE_6_7);
        }
        // Releases this bullet after any clip ends, so only clips that finish trigger the release.
        destroy();

    }
    public void bulletBomb(bool flagBomb) {
        // Runs only on the first hit after ActiveBullet; later calls do nothing.
        if (!crash) {
            crash = true;
            GetComponent<Rigidbody>().GetComponent<Collider>().enabled = false;
            GetComponent<Collider>().enabled = false;
            // flagBomb true plays the generic bomb clip at half size; false plays the type's own
            // crash clip.
            if (flagBomb) {
                bulletAni.GetComponent<tk2dSprite>().transform.localScale = new Vector3(.5f, .5f, 0);
                bulletAni.Play("bullet_bomb");
            } else {
                // Types 0 to 6 have their own crash clip, e.g. type 4 plays "bullet_hero_4_crash".
                if (type <= BULLET_TYPE_7) {
                    bulletAni.Play("bullet_hero_" + type + "_crash");
                } else if (type >= BULLET_TYPE_6_1 && type <= BULLET_TYPE_6_7) {
					// Fragments share the type 6 crash clip, "bullet_hero_5_crash".
					bulletAni.Play("bullet_hero_" + BULLET_TYPE_6 + "_crash");
                } else if (type == BULLET_TYPE_8) {
					// Type 8 uses the type 1 crash clip, "bullet_hero_0_crash".
					bulletAni.Play("bullet_hero_" + BULLET_TYPE_1 + "_crash");
                }
            }
            bulletAni.transform.position += bombAddPosit;
        }
    }

    private void destroy() {
        // Removes the bullet from the board's list before hiding and parking it.
        gameboard.deleteBulletHero(this.transform);
        EnactiveBullet();
    }
}
