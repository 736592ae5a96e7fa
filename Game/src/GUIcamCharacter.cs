/*
 * Sets its GameObject to layer 20 every frame, undoing any layer change made elsewhere.
 */
using UnityEngine;

public class GUIcamCharacter : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
        gameObject.layer = 20;
    }
    
}
