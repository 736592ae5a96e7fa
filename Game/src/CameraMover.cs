/*
 * Moves the camera by arrow keys, left-mouse dragging and screen edges. Keys and edges set the
 * rigidbody velocity, while dragging writes the position directly. Update does nothing while any
 * building menu is open, and during pause it only applies a pending centre point and the limits.
 * Each drag frame's velocity is added as a rigidbody force at the start of the next Update and
 * then cleared. CheckLimits clamps to the map after every move and pins z. Other code requests
 * centering through the static CenterCameraToPoint.
 */
using System;
using UnityEngine;

public class CameraMover : MonoBehaviour {
    public static float fixedZ = -7990;
    public Vector2 limits;
    /// <summary>
    /// Zero means no pending centre request, so a request for exactly the origin is ignored.
    /// </summary>
    private static Vector3 _centerPoint = Vector3.zero;

    /// <summary>
    /// Width of the active edge zone in pixels; widened tenfold while a character is dragged.
    /// </summary>
    private float _cameraMoveFieldWidth = 30.0f;
    private Vector3 _defaultCameraPos;
    /// <summary>
    /// Set while dragging so that edge scrolling sets no velocity until the mouse has left the edge
    /// zone once.
    /// </summary>
    private bool _enterToBorder;
    private Vector3 _cameraPosDrag0;
    private Vector3 _cameraPosDrag1;
    /// <summary>
    /// -1 marks that no drag start has been recorded; reset whenever the button is up.
    /// </summary>
    private float _mouseDragX = -1.0f;
    private float _mouseDragY = -1.0f;
    private Vector3 _dragVelocity;
    public static CameraMover cameraMover;

    public float cameraMoveFieldWidth = 30.0f;
    public float cameraMoveSpeed = 1500.0f;
    public bool moveCameraAtBorders = true;

    private void Start() {
        cameraMover = this;
        _cameraMoveFieldWidth = cameraMoveFieldWidth;
        _mouseDragX = -1.0f;
        _mouseDragY = -1.0f;
        _defaultCameraPos = transform.position;
        _enterToBorder = false;
        _centerPoint = Vector3.zero;
    }

    private void Update() {
        // Any true entry in the open-menu list stops all camera handling for this frame.
        foreach (var p in BuildingsGUI._openMenus) {
            if (!p) continue;
            return;
        }

        if (GamePause.isPause) {
            CenterCamera();
            CheckLimits();
            return;
        }

        if (_dragVelocity != Vector3.zero) {
            if (!SystemVars.Instance.isCharacterDrag) {
                rigidbody.AddForce(_dragVelocity);
            }
            _dragVelocity = Vector3.zero;
            _cameraPosDrag0 = transform.localPosition;
            _cameraPosDrag1 = transform.localPosition;
        }

        CenterCamera();

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow)) {
            CameraKeyboard();
        }

        if (Input.GetMouseButton(0) && !SystemVars.Instance.isCharacterDrag) {
            CameraDrag();
            _enterToBorder = true;
            _centerPoint = Vector3.zero;
        } else {
            _mouseDragX = -1;
            _mouseDragY = -1;
            _cameraPosDrag0 = transform.localPosition;
            _cameraPosDrag1 = transform.localPosition;
            _defaultCameraPos = transform.localPosition;
            // A centre request is applied once and then cleared; it survives only while a
            // character is dragged, because CenterCamera skips it then.
            if (!SystemVars.Instance.isCharacterDrag) {
                _centerPoint = Vector3.zero;
            }

            if (SystemVars.Instance.isCharacterDrag) {
                // Example: with the default 30, a dragged character near any edge within 300 px
                // scrolls the camera.
                _cameraMoveFieldWidth = cameraMoveFieldWidth * 10;
            } else {
                _cameraMoveFieldWidth = cameraMoveFieldWidth;
            }
            CameraBorder();
        }

        CheckLimits();
    }

    private void CenterCamera() {
        if (SystemVars.Instance.isCharacterDrag || _centerPoint == Vector3.zero) return;
        transform.position = _centerPoint;
        CheckLimits();
        _cameraPosDrag0 = transform.localPosition;
        _cameraPosDrag1 = transform.localPosition;
    }

    private void CameraKeyboard() {
        Vector3 newDirection = Vector3.zero;
        Vector3 velocity = rigidbody.velocity;
        if (Input.GetKey(KeyCode.DownArrow)) {
            newDirection.y -= 1;
            velocity.y = -1f * cameraMoveSpeed;
        }
        if (Input.GetKey(KeyCode.UpArrow)) {
            newDirection.y += 1;
            velocity.y = 1f * cameraMoveSpeed;
        }

        if (Input.GetKey(KeyCode.RightArrow)) {
            newDirection.x += 1;
            velocity.x = 1f * cameraMoveSpeed;
        }
        if (Input.GetKey(KeyCode.LeftArrow)) {
            newDirection.x -= 1;
            velocity.x = -1f * cameraMoveSpeed;
        }

        // An axis with no key held keeps its current velocity, and opposite keys cancel in
        // newDirection, so that axis also keeps its current velocity.
        if (Math.Abs(newDirection.y) < Mathf.Epsilon) {
            velocity.y = rigidbody.velocity.y;
        }

        if (Math.Abs(newDirection.x) < Mathf.Epsilon) {
            velocity.x = rigidbody.velocity.x;
        }

        rigidbody.velocity = velocity;
    }

    public void ScreenSet() {
    }

    public void CameraBorder() {
        if (!moveCameraAtBorders) return;


        Vector3 newDirection = Vector3.zero;
        if (Input.mousePosition.x <= _cameraMoveFieldWidth) {
            float posX = Input.mousePosition.x;
            if (posX < 0) {
                posX = 0;
            }
            // Speed factor rises linearly toward the edge: with a 30 px zone and the mouse at x
            // 12, the factor is 1 - 12/30 = 0.6, moving left.
            float vecX = (1 - posX / _cameraMoveFieldWidth);
            newDirection.x = vecX * -1;
        } else if (Input.mousePosition.x >= Screen.width - _cameraMoveFieldWidth) {
            float posX = Input.mousePosition.x;
            if (posX > Screen.width) {
                posX = Screen.width;
            }
            float vecX = (1 - ((Screen.width - posX) / _cameraMoveFieldWidth));
            newDirection.x = vecX;
        }


        if (Input.mousePosition.y <= _cameraMoveFieldWidth) {
            float posY = Input.mousePosition.y;
            if (posY < 0) {
                posY = 0;
            }
            float vecY = (1 - posY / _cameraMoveFieldWidth);
            newDirection.y = vecY * -1;
        } else if (Input.mousePosition.y >= Screen.height - _cameraMoveFieldWidth) {
            float posY = Input.mousePosition.y;
            if (posY > Screen.height) {
                posY = Screen.height;
            }
            float vecY = (1 - ((Screen.height - posY) / _cameraMoveFieldWidth));
            newDirection.y = vecY;
        }

        // In a corner both axes can reach 1, giving length √2; normalizing keeps speed at or below
        // cameraMoveSpeed.
        if (newDirection.magnitude > 1) {
            newDirection.Normalize();
        }
        if (newDirection != Vector3.zero) {
            if (!_enterToBorder) {
                rigidbody.velocity = newDirection * cameraMoveSpeed;
            }
        } else {
            _enterToBorder = false;
        }
    }

    private void CameraDrag() {
        // Starts from the position recorded while the button was last up and subtracts the mouse
        // offset since the press. Example: press at x 400, now at 450, so the camera sits 50 units
        // left of its start.
        Vector3 move = _defaultCameraPos;

        _cameraPosDrag0 = _cameraPosDrag1;
        if (_mouseDragX < 0) {
            _mouseDragX = Input.mousePosition.x;
        } else {
            float cameraScope = Input.mousePosition.x - _mouseDragX;
            move.x -= cameraScope;
            transform.localPosition = move;
        }
        if (_mouseDragY < 0) {
            _mouseDragY = Input.mousePosition.y;
        } else {
            float cameraScope = Input.mousePosition.y - _mouseDragY;
            move.y -= cameraScope;
            transform.localPosition = move;
        }
        _cameraPosDrag1 = transform.localPosition;

        // Movement of this frame divided by frame time, added as a force in the next Update.
        _dragVelocity = (_cameraPosDrag1 - _cameraPosDrag0)/Time.deltaTime;
    }

    private void CheckLimits() {
        // Keeps the camera centre between half a screen (plus 20 on x) and the limit minus half a
        // screen. Example: limits.x 4000 on a 1280-wide screen allows x from 660 to 3360.
        float limitX = limits.x - Screen.width/2f;
        float minPos = Screen.width/2f + 20;
        float limitY = limits.y - Screen.height/2f;
        float minPosY = Screen.height/2f;
        if (transform.localPosition.x > limitX) {
            transform.Translate(Vector3.right*(limitX - transform.localPosition.x), Space.World);
        }
        if (transform.localPosition.x < minPos) {
            transform.Translate(Vector3.right*(minPos - transform.localPosition.x), Space.World);
        }
        if (transform.localPosition.y < minPosY) {
            transform.Translate(Vector3.up*(minPosY - transform.localPosition.y), Space.World);
        }
        if (transform.localPosition.y > limitY) {
            transform.Translate(Vector3.up*(limitY - transform.localPosition.y), Space.World);
        }

        Vector3 position = transform.localPosition;
        // z is forced to fixedZ after every clamp, whatever moved the camera.
        position.z = fixedZ;
        transform.localPosition = position;
    }

    /// <summary>
    /// Only stores the point; Update applies it on the next frame without pause or open menu.
    /// </summary>
    public static void CenterCameraToPoint(Vector3 point) {
        _centerPoint = point;
    }
}
