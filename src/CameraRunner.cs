/*
 * Moves and zooms an orthographic camera over a side-on battle. It either tracks the team's front
 * line automatically or is dragged along X by the mouse in manual mode. Update reads the scroll
 * wheel and the mode-toggle key, stores zoom and mode in the player settings, and eases the lens
 * toward the stored zoom. LateUpdate then positions the camera by the stored mode: FollowFrontline
 * writes a smoothed target into _newCameraPos, and an active shake from ShakeCamera adds jitter
 * before it is applied. frontline_pos_last is shared by both modes, so switching between them
 * continues from the current X.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CameraRunner : MonoBehaviour
{
    public TeamManager teamManager;
    public GameObject infoDisplay;
    Camera _camera;
    float _cameraZoom;
    /// <summary>
    /// Smoothed X the camera last settled on. FollowFrontline eases from it each frame, and
    /// FollowMouse overwrites it while dragging.
    /// </summary>
    float frontline_pos_last;
    Vector3 _startMousePosition;
    Coroutine fadeTextRoutine;
    Coroutine shakeCameraRoutine;
    Vector3 _newCameraPos;
    /// <summary>
    /// Time.time at which shaking stops. It is zero until ShakeCamera is first called, so there is
    /// no shake at start.
    /// </summary>
    float _shakeCameraTimer;
    float _shakeCameraMagnitude;
    float _stableY;
    float _stableZ;
    /// <summary>
    /// Dwarf whose X the automatic camera tracks; null means none has been chosen yet or none was
    /// found.
    /// </summary>
    DwarfCombat _cameraDwarf;
    /// <summary>
    /// Time.time after which the tracked dwarf is re-picked; Start holds off the first timed
    /// re-pick for a second.
    /// </summary>
    float _cameraTimer;
    
    void Start()
    {
        // Y and Z are captured once so automatic mode only ever moves the camera along X; until
        // the team is ready, automatic mode holds the camera where it stands.
        _stableY = transform.position.y;
        _stableZ = transform.position.z;
        _newCameraPos = transform.position;
        infoDisplay.SetActive(false);

        frontline_pos_last = 0f;

        _camera = GetComponent<Camera>();
        _cameraZoom = SaveDataManager.Instance.playerSettings.cameraZoom;
        _camera.orthographicSize = _cameraZoom;

        _cameraTimer = Time.time + 1f;
    }

    void HandleZoom()
    {
        // Moves the lens by a fraction of the remaining gap each frame (2 × frame time), an
        // exponential ease: current 1.5 and target 2.0 at 60 fps give 0.5 × 0.033 ≈ +0.017 this
        // frame.
        float delta = _cameraZoom - _camera.orthographicSize;
        float speed = 2f;
        if (Time.deltaTime != 0)
        {
            speed *= Time.deltaTime;
        }
        else
        {
            // Time.deltaTime is zero while the time scale is zero, so a fixed 60 fps step keeps
            // the zoom easing then.
            speed *= 0.016666668f;
        }
    
        _camera.orthographicSize += delta * speed;
        // Clamps any step that passes the target, so the size never oscillates around it.
        if (delta > 0f)
        {
            if (_camera.orthographicSize > _cameraZoom)
            {
                _camera.orthographicSize = _cameraZoom;
            }
        }
        else
        {
            if (_camera.orthographicSize < _cameraZoom)
            {
                _camera.orthographicSize = _cameraZoom;
            }
        }
    }

    void Update()
    {
        CheckInput();
    }

    void LateUpdate()
    {
        // Any mode other than "manual" is treated as automatic here. LateUpdate runs after every
        // Update, so the camera sees this frame's movement.
        if (SaveDataManager.Instance.playerSettings.cameraMode != "manual")
        {
            FollowFrontline();
            
            
            // While the shake window is open, each frame adds an independent random offset of up
            // to ±magnitude on X and Y to the tracked position.
            if (_shakeCameraTimer > Time.time)
            {
                float x = Random.Range(-1f, 1f)*_shakeCameraMagnitude;
                float y = Random.Range(-1f, 1f)*_shakeCameraMagnitude;
                _newCameraPos = new Vector3(_newCameraPos.x+x, _newCameraPos.y+y, transform.position.z);
            }
            
            transform.position = _newCameraPos;
        }
        else
        {
            FollowMouse();
        }
        
    }

    void CheckInput()
    {
        float zoomSpeed = 0.8f;
        if (Time.deltaTime != 0)
        {
            zoomSpeed *= Time.deltaTime;
        }
        else
        {
            zoomSpeed *= 0.016666668f;
        }
        bool cameraChanged = false;
        // Scrolling up shrinks the orthographic size (zooms in) and scrolling down enlarges it.
        // Each scrolling frame moves zoom by 8 × frame time, about 0.13 at 60 fps, before the
        // 1.35–2.7 clamp.
        if (Input.mouseScrollDelta.y > 0)
        {
            _cameraZoom -= zoomSpeed*10;
            cameraChanged = true;
        }
        if (Input.mouseScrollDelta.y < 0) 
        {
                _cameraZoom += zoomSpeed*10;
                cameraChanged = true;
        }

        _cameraZoom = Mathf.Clamp(_cameraZoom, 1.35f, 2.7f);
        if (cameraChanged)
        {
            SaveDataManager.Instance.playerSettings.cameraZoom = _cameraZoom;
        }
        HandleZoom();
        
        
        
        if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["ChangeCameraModeKey"]))
        {
            // Any mode other than "automatic", not only "manual", switches to automatic. The
            // front-line dwarf is picked at once so tracking starts immediately.
            if (SaveDataManager.Instance.playerSettings.cameraMode == "automatic")
            {
                SaveDataManager.Instance.playerSettings.cameraMode = "manual";
            }
            else
            {
                SaveDataManager.Instance.playerSettings.cameraMode = "automatic";
                _cameraDwarf = teamManager.FindFrontline(false);
            }

            // The localization key is the new mode plus " camera", for example "manual camera".
            string textToDisplay = LocalizationManager.Instance.GetLocalizedString("Battlefield", SaveDataManager.Instance.playerSettings.cameraMode + " camera");
            DisplayInfoText(textToDisplay, 2.0f);
        }
    }

    void DisplayInfoText(string text, float fadeTime = 0)
    {
        
        infoDisplay.SetActive(true);
        var textMesh = infoDisplay.GetComponent<TMP_Text>();
        textMesh.text = text;
        
        // Restarts the fade so an earlier fade can't hide text that was just replaced; with
        // fadeTime 0 the text stays shown.
        if (fadeTime > 0)
        {
            if(fadeTextRoutine != null)
                StopCoroutine(fadeTextRoutine);
            fadeTextRoutine = StartCoroutine(FadeTextToZeroAlpha(fadeTime, textMesh));
        }
    }
    
    public IEnumerator FadeTextToZeroAlpha(float time, TMP_Text text)
    {
        // Alpha resets to 1 and holds for a second. Each frame then drops it by frameTime/time, so
        // a fade time of 2 takes about 2 seconds before the display is hidden.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        yield return new WaitForSeconds(1.0f);
        while (text.color.a > 0.0f)
        {
            text.color = new Color(text.color.r,text.color.g, text.color.b, text.color.a - (Time.deltaTime/time));
            yield return null;
        }
        infoDisplay.SetActive(false);
    }

    void FollowMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _startMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // The drag is measured in viewport fractions and scaled to 10 world units per screen
            // width, and only X is used: dragging left by half the screen moves the camera 5 units
            // right.
            Vector3 screenCoords = Camera.main.ScreenToViewportPoint(_startMousePosition - Input.mousePosition);
            Vector3 move = new Vector3(screenCoords.x * 10, 0, 0);
            transform.Translate(move, Space.World);
            // Resetting the anchor each frame makes every step relative to the previous frame, not
            // to the press point.
            _startMousePosition = Input.mousePosition;

            // Keeps the automatic follow's smoothing anchored at the dragged position for a later
            // switch back.
            frontline_pos_last = transform.position.x;
        }
    }

    void FollowFrontline()
    {
        // Until the team reports every member ready, _newCameraPos is left unchanged and the
        // camera holds still.
        if (_cameraDwarf == null)
        {
            if (!teamManager.allMembersReady) { return; }
            _cameraDwarf = teamManager.FindFrontline(false);
        }

        // An airborne dwarf is replaced at once by a fresh front-line pick; otherwise the pick is
        // refreshed once a second.
        if (_cameraDwarf != null && !_cameraDwarf.IsGrounded())
        {
            _cameraDwarf = teamManager.FindFrontline(false);
        }
        else if (Time.time > _cameraTimer)
        {
            _cameraTimer = Time.time + 1f;
            _cameraDwarf = teamManager.FindFrontline(false);
        }

        float frontLinePos = 0;
        if (_cameraDwarf == null) // holds position if no frontline found
        {
            frontLinePos = frontline_pos_last;
        }
        else
        {
            // Offset 0.36 world units along X from the tracked dwarf.
            frontLinePos = _cameraDwarf.transform.position.x + 0.36f;
        }

        _newCameraPos = new Vector3(frontLinePos, _stableY, _stableZ);
        // Eases from the last X toward the target by 5 × frame time of the gap: last 10 and target
        // 12 at dt 0.02 give dist −2, speed −0.2 and a new X of 10.2. Gaps of 0.01 or less snap
        // straight to the target.
        float dist = frontline_pos_last - frontLinePos;
        if (Mathf.Abs(dist) > 0.01f)
        {
            float speed = dist * 5;
            if (Time.deltaTime != 0)
            {
                speed *= Time.deltaTime;
            }
            else
            {
                speed *= 0.016666668f;
            }
            _newCameraPos = new Vector3(frontline_pos_last - (speed), _stableY, _stableZ);
            
        }
        // Stores the eased X, not the target, so the next frame continues the ease.
        frontline_pos_last = _newCameraPos.x;
    }

    public void ShakeCamera(float duration, float magnitude)
    {
        // Shake requests are dropped in manual mode or when screenShake is anything but "on". A
        // new request replaces the end time and magnitude of any running shake.
        if (SaveDataManager.Instance.playerSettings.cameraMode == "manual")
            return;
        if (SaveDataManager.Instance.playerSettings.screenShake != "on")
            return;

        _shakeCameraTimer = Time.time + duration;
        _shakeCameraMagnitude = magnitude;
    }
}
