/*
 * Shows an item effect for a fixed time. ActiveEffect shows it at the given position and restarts
 * the timer, and FixedUpdate adds the physics step each tick. After 0.4 seconds EnactiveEffect
 * hides the effect and returns it to the board's effect manager, so setGameBoard must have run
 * first.
 */
using UnityEngine;

public class ItemEffectController : MonoBehaviour {

    private float effectTime;
    private GameBoard gameboard;
    private readonly float effectTimeMax = .4f; 

    void Start() {
        effectTime = 0f;
    }
    #region Called Every Frame
    void FixedUpdate() {
        if (effectTime >= effectTimeMax) {
            EnactiveEffect();
        } else {
            effectTime += Time.deltaTime;
        }
    }
    #endregion
    public void setGameBoard(GameBoard board) {
        this.gameboard = board;
    }
    public void ActiveEffect(Vector3 posit) {
        this.transform.gameObject.SetActiveRecursively(true);
        effectTime = 0f;
        transform.position = posit;  
    }

    public void EnactiveEffect() {
        
        this.transform.gameObject.SetActiveRecursively(false);
        gameboard.effectManager.deleteItemEffect(this.transform);
       
    }
}
