/*
 * Makes the attached camera orthographic and sets orthographicSize to half its pixel height, so
 * one world unit maps to one screen pixel. This runs in Awake when uniform is on, and also in
 * every LateUpdate when autoSetUniform is on, including in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
[ExecuteInEditMode]
internal class Ortho2dCamera : MonoBehaviour {
    [SerializeField] private bool autoSetUniform = false;
    [SerializeField] private bool uniform = true;

    private void Awake() {
        camera.orthographic = true;

        if (uniform) {
            SetUniform();
        }
    }

    private void LateUpdate() {
        if (autoSetUniform && uniform) {
            SetUniform();
        }
    }

    private void SetUniform() {
        float camSize = camera.pixelHeight*0.5f;

        if (camSize != camera.orthographicSize) {
            camera.orthographicSize = camSize;
        }
    }
}
