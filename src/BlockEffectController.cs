/*
 * Shows a block-hit effect for a fixed time. ActiveEffect shows it at a hit position and restarts
 * the timer, and FixedUpdate adds the physics step each tick. After 0.25 seconds EnactiveEffect
 * hides the effect and hands it back to the board's effect manager, so setGameBoard must have run
 * before then.
 */
using UnityEngine;

public class BlockEffectController : MonoBehaviour {

    private float effectTime;
    private GameBoard gameboard;
    private readonly float effectTimeMax = .25f;
    /// <summary>
    /// Offset added to the hit position: 0.05 to the right and 0.3 along -z.
    /// </summary>
    private readonly Vector3 addPosit = new Vector3(.05f, 0f, -.3f);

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
        transform.position = posit + addPosit;
    }

    public void EnactiveEffect() {
        
        this.transform.gameObject.SetActiveRecursively(false);
        gameboard.effectManager.deleteBlockEffect(this.transform);
       
    }
}
