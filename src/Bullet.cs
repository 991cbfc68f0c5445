/*
 * Base class shared by hero and NPC bullets; both its per-frame methods are empty.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {


    #region Called Every Frame
    void Update() {

    }

    void FixedUpdate() {

    }
    #endregion
}
