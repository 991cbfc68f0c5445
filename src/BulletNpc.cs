/*
 * Moves a single-use enemy bullet leftward and destroys it afterwards. setAniType stores the board
 * and type and starts the matching clip, and FixedUpdate subtracts a per-type step each physics
 * tick. When the bullet reaches x = 0, hits a collider, or finishes any clip, destroy removes it
 * from the board and destroys the GameObject. Touching the hero starts the bomb clip, so removal
 * follows when that clip ends.
 */
using UnityEngine;

public class BulletNpc : Bullet {


    /// <summary>
    /// Type codes 0 to 12 choose both the movement step and the clip.
    /// </summary>
    public const int BULLET_MUSHROOM = 0;
    public const int BULLET_SBIRD = 1;
    public const int BULLET_LEAF = 2;
    public const int BULLET_SEAL = 3;
    public const int BULLET_WOLF = 4;
    public const int BULLET_GORILLA = 5;
    public const int BULLET_BBIRD = 6;
    public const int BULLET_MUMMY = 7;
    public const int BULLET_MUMMY_KING = 8;
    public const int BULLET_SEAL_UP = 9;
    public const int BULLET_SEAL_DOWN = 10;
    public const int BULLET_MUMMY_UP = 11;
    public const int BULLET_MUMMY_DOWN = 12;

    public tk2dAnimatedSprite bulletAni;
    
    private int type;

    private GameBoard gameboard;
    /// <summary>
    /// Each speed is subtracted per tick, so a positive x moves left; e.g. mushroomSpeed moves 0.02
    /// left per tick.
    /// </summary>
    private Vector3 mushroomSpeed = new Vector3(0.02f, 0, 0);
    private Vector3 sbirdSpeed = new Vector3(0.02f, 0, 0);
    private Vector3 sealSpeed = new Vector3(0.01f, 0, 0);
    /// <summary>
    /// Subtracting a negative y raises the bullet: SEAL_UP climbs 0.005 per tick while moving 0.01
    /// left.
    /// </summary>
    private Vector3 sealupSpeed = new Vector3(0.01f, -0.005f, 0);
    private Vector3 sealdownSpeed = new Vector3(0.01f, 0.005f, 0);
    private Vector3 wolfSpeed = new Vector3(0.02f, 0, 0);
    private Vector3 bbirdSpeed = new Vector3(0.02f, 0, 0);
    private Vector3 mummySpeed = new Vector3(0.02f, 0, 0);
    /// <summary>
    /// MUMMY_UP rises 0.01 and MUMMY_DOWN falls 0.01 per tick, each while moving 0.015 left.
    /// </summary>
    private Vector3 mummyUpSpeed = new Vector3(0.015f, -0.01f, 0);
    private Vector3 mummyDownSpeed = new Vector3(0.015f, 0.01f, 0);
    void Start()
    {
        bulletAni = GetComponent<tk2dAnimatedSprite>();
        bulletAni.animationCompleteDelegate = AnimationCompleteDelegate;
    }

    #region Called Every Frame
    void Update() {

    }

    void FixedUpdate() {

        // While a board is set and the game is not GAME_ON, the bullet freezes; without a board it
        // keeps moving.
        if (gameboard != null && gameboard.gameState != GameBoard.GAME_ON) {
            return;
        }
        // Only the left edge is checked, since every moving type travels left.
        if (this.transform.position.x <= 0f) {
            destroy();
        } else {

            switch (type) {
                case BULLET_MUSHROOM:
                    transform.position -= mushroomSpeed;
                    break;
                case BULLET_SBIRD:
                    transform.position -= sbirdSpeed;
                    // Spins 360 degrees per second, scaled by the physics step.
                    transform.Rotate(0, 0, 360 * Time.deltaTime);
                    break;
                case BULLET_LEAF:
                    // Leaf, gorilla and mummy-king bullets get no movement here.
                    break;
                case BULLET_SEAL:
                    transform.position -= sealSpeed;
                    break;
                case BULLET_WOLF:
                    transform.position -= wolfSpeed;
                    break;
                case BULLET_GORILLA:
                    break;
                case BULLET_BBIRD:
                    transform.position -= bbirdSpeed;
                    break;
                case BULLET_MUMMY:
                    transform.position -= mummySpeed;
                    break;
                case BULLET_MUMMY_KING:
                    break;
                case BULLET_SEAL_UP:
                    transform.position -= sealupSpeed;
                    break;
                case BULLET_SEAL_DOWN:
                    transform.position -= sealdownSpeed;
                    break;
                case BULLET_MUMMY_DOWN:
                    transform.position -= mummyDownSpeed;
                    break;
                case BULLET_MUMMY_UP:
                    transform.position -= mummyUpSpeed;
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
        // Seal variants share "bullet_water" at half size, and the mummy variants share
        // "bullet_mummy1".
        switch (type) {
            case BULLET_MUSHROOM:
                bulletAni.Play("bullet_mushroom");
                break;
            case BULLET_SBIRD:
                bulletAni.Play("bullet_sbird");
                break;
            case BULLET_LEAF:
                bulletAni.Play("bullet_leaf");
                break;
            case BULLET_SEAL:
                bulletAni.Play("bullet_water");
				transform.localScale = new Vector3(.5f, .5f, .5f);
                break;
            case BULLET_WOLF:
                bulletAni.Play("bullet_missile");
                break;
            case BULLET_GORILLA:
                bulletAni.Play("bullet_stone");
                break;
            case BULLET_BBIRD:
                bulletAni.Play("bullet_npc6");
				// Big-bird bullets are drawn at 0.3 scale; a hero hit restores full size for the
				// bomb clip.
				transform.localScale = new Vector3(.3f, .3f, .3f);
                break;
            case BULLET_MUMMY:
                bulletAni.Play("bullet_mummy1");
                break;
            case BULLET_MUMMY_KING:
                bulletAni.Play("bullet_mummy2");
                break;
            case BULLET_SEAL_UP:
                bulletAni.Play("bullet_water");
                transform.localScale = new Vector3(.5f, .5f, .5f);
                break;
            case BULLET_SEAL_DOWN:
                bulletAni.Play("bullet_water");
                transform.localScale = new Vector3(.5f, .5f, .5f);
                break;
            case BULLET_MUMMY_UP:
                bulletAni.Play("bullet_mummy1");
                break;
            case BULLET_MUMMY_DOWN:
                bulletAni.Play("bullet_mummy1");
                break;
        }   
    }
    void OnTriggerEnter(Collider theCollision) {
        string tag = theCollision.gameObject.tag;
        if (tag.Equals("hero")) {
            // The bullet keeps moving while the bomb clip plays; it is removed once the clip ends.
            bulletAni.Play("bullet_bomb");
            if (type == BULLET_BBIRD) {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary> 
    ///   충돌했을때 총알 체크
    /// </summary> 
    void OnCollisionEnter(Collision collision) {
        // A physics collision removes the bullet at once.
        destroy();
    }
    private void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
        // Does not check which clip ended, so any finished clip removes the bullet.
        destroy();

    }

    private void destroy() {
        gameboard.deleteBulletNpc(this.transform);
        // Unlike hero bullets, enemy bullets are destroyed, not parked for reuse.
        Destroy(this.gameObject);
    }
}
