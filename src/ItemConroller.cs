/*
 * Drives a pooled pickup. ActiveItem shows and places it, and setType stores the board and
 * converts a global item number into a local type that picks the "item_" clip. FixedUpdate then
 * scrolls the item left by the game speed each physics tick. The item is released through
 * deleteItem and parked when the hero touches it, when a physics collision occurs, or when a
 * non-hero item passes x = -0.125.
 */
using System;
using UnityEngine;
public class ItemConroller : MonoBehaviour {

    public const int ITEM_TYPE_0 = 0;         //생명
    public const int ITEM_TYPE_1 = 1;         //코인
    public const int ITEM_TYPE_2 = 2;         //원포인트
    public const int ITEM_TYPE_3 = 3;         //폭탄
    public const int ITEM_TYPE_4 = 4;         //소용돌이
    public const int ITEM_TYPE_5 = 5;         //보호막
    public const int ITEM_TYPE_6 = 6;         //분기
    public const int ITEM_TYPE_7 = 7;         //가시
    public const int ITEM_TYPE_8 = 8;         //천사
    public const int ITEM_TYPE_9 = 9;         //방어구
    public const int ITEM_TYPE_10 = 10;       //펀치강화
    public const int ITEM_TYPE_11 = 11;       //스턴

    #region AnimateSprite
    public tk2dAnimatedSprite itemAni;
    #endregion

    public int type;
    /// <summary>
    /// When set, the item is never released at the left edge; it stops there instead.
    /// </summary>
    public bool heroItem;
    #region Vector3
    private GameBoard gameboard;
    /// <summary>
    /// Parking spot for an inactive item, above the play area.
    /// </summary>
    private Vector3 positWait = new Vector3(0.5f, 1.5f, 0);
    #endregion

    #region MonoBehaviour
    void Start() {
        itemAni = GetComponent<tk2dAnimatedSprite>();
        this.itemAni.animationCompleteDelegate = this.AnimationCompleteDelegate;
    }
    #endregion
    /// <summary>
    /// 아이템 초기화
    /// </summary>
    public void ActiveItem(Vector3 posit) {
        transform.gameObject.SetActiveRecursively(true);
        transform.position = posit;
    }

    public void EnactiveItem() {
        transform.gameObject.SetActiveRecursively(false);
        transform.position = positWait;
    }

    #region Called Every Frame



    void Update() {

    }

    void FixedUpdate() {
        if (gameboard != null && gameboard.gameState != GameBoard.GAME_ON) {
            return;
        }
        if (this.transform.position.x <= -0.125f) {
            // A hero item at or past the edge neither moves nor is released.
            if (heroItem) {
            } else {
                destroy();
            }
        } else {
            // Scrolls left by the shared game speed each tick.
            this.transform.position -= new Vector3(GManager.Instance.getGameSpeed(), 0, 0);
        }
    }
    #endregion
    public void setType(GameBoard board,int typeNumber) {
        this.gameboard = board;
        // Converts the global number into a local type; e.g. START_ITEM + 3 gives type 3 and plays
        // "item_3".
        this.type = typeNumber - GManager.START_ITEM;
        itemAni.Play("item_" + type);
    }

    #region Collision With Other

    void OnTriggerEnter(Collider theCollision) {
        string tag = theCollision.gameObject.tag;
        // Hero bullets pass through items without effect.
        if (tag.Equals("herobullet")) {
        } else if (tag.Equals("hero")) {
            destroy();
        }
    }

    #endregion
    /// <summary> 
    /// 충돌했을때 총알 체크
    /// </summary> 
    void OnCollisionEnter(Collision collision) {
        destroy();
    }
    private void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
    }

    private void destroy() {
        gameboard.deleteItem(this.transform);
        EnactiveItem();
    }
}
