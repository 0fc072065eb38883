/*
 * Keeps a tk2d camera inside the level's horizontal limits and drives its zoom and panning from
 * drag, pinch and scroll-wheel input. Start turns the boundary objects into static limits, adds a
 * resolution-based bonus to the zoom ceiling, then starts fully zoomed out at the level centre.
 * Until the first drag, each Update pins the height; while the level runs it applies scroll zoom
 * and edge clamping, and after ZoomEndLevel it glides toward the given target while zooming in.
 * Zoom and drag share isDragLocked: zoom steps that hit minZoom lock panning, and other steps
 * unlock it.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Static so other components can reach the camera and its limits without a reference; set in
    /// Start.
    /// </summary>
    public static tk2dCamera cameraScript;

    /// <summary>
    /// Bonus added to both the starting zoom and maxZoom; screens narrower than 1024 pixels keep
    /// whatever value it already holds.
    /// </summary>
    public static float zoomFactorResolution = 0f;

    public float maxZoom = 1f;

    public float minZoom = 0.4f;

    public float speed = 30f;

    public float speedZoom = 3f;

    /// <summary>
    /// Playable X limits: the boundary positions moved 33 units inward, and a further 175 when
    /// heights vary. CatController destroys cats more than 175 beyond them.
    /// </summary>
    public static float minX;

    public static float maxX;

    /// <summary>
    /// Camera limits, copied before the 175 narrowing so panning still reaches the boundaries when
    /// heights vary.
    /// </summary>
    public static float minScreenX;

    public static float maxScreenX;

    /// <summary>
    /// Vertical drag limits; the first drag overwrites them with the view's bottom and top edges at
    /// that moment.
    /// </summary>
    public float minScreenY = 0F;

    public float maxScreenY = 0F;

    /// <summary>
    /// Lets the view extend this far past each horizontal limit, less the 33 inset.
    /// </summary>
    public float offsetLimitCamera = 100f;

    public static CameraController Instance;

    private float defaultY;
    // move and scale camera
    public float dragSpeed = 1f;

    private Vector3 initialScreenPositionInput;

    private float initialDistanceTouchAB;

    private float initialZoom;

    /// <summary>
    /// Starts locked, so panning needs a zoom step that leaves the factor above minZoom.
    /// </summary>
    private bool isDragLocked = true;

    //end level
    private bool lostGame = false;

    private Transform targetSim = null;

    private float lostZoomSpeed = 10F;

    private float lostSpeed = 5F;

    /// <summary>
    /// While true, Update re-centres Y every frame; the first drag clears it.
    /// </summary>
    private bool firstTimeDrag = true;

    private Vector3 offsetVibrate = Vector3.zero;

    private bool isVibrating = false;

    private float vibrateIntensity = 10F;

	// Use this for initialization
	void Start ()
    {
        cameraScript = GetComponent<tk2dCamera>();
        Instance = GetComponent<CameraController>();

        // With a left boundary at x = -1000, minX and minScreenX become -967; VariousHeights then
        // moves minX to -792.
        minX = GameManager.Instance.SetupPrefabs.LeftBoundary.transform.position.x + 33f;
        maxX = GameManager.Instance.SetupPrefabs.RightBoundary.transform.position.x - 33f;
        minScreenX = minX;
        maxScreenX = maxX;

        if (GameManager.Instance.SetupInitLevel.VariousHeights)
        {
            minX += 175f;
            maxX -= 175f;
        }

        // Must run before Initialize: it raises maxZoom, and Initialize then replaces the zoom
        // factor with minZoom.
        SetZoomFactorResolution();

        Initialize();
	}

	// Update is called once per frame
	void Update ()
    {
        if (firstTimeDrag)
        {
            ControlY();
        }

        // Zoom and clamping stop while paused (timeScale below 1) and after the level ends.
        if (!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1f)
        {
            OnPinchKeyboard();

            ControlX();
        }
        else if (lostGame && targetSim != null)
        {
            // Closes deltaTime * lostSpeed of the gap per frame; at 60 fps that is about 0.08, so
            // 8% of the remaining distance.
            float x = Mathf.Lerp(transform.position.x, targetSim.position.x, Time.deltaTime * lostSpeed);

            transform.position = new Vector3(x, transform.position.y, transform.position.z);

            LostGameZoom(lostZoomSpeed);

            ControlY();
        }
	}

    private void Initialize()
    {
        // The absolute values add up to the level span when minScreenX is negative and maxScreenX
        // is positive. For -967 and 967 with offset 100 the width is 2067, so a 1024-wide view
        // gives minZoom of about 0.495.
        float width = (Mathf.Abs(minScreenX) + Mathf.Abs(maxScreenX) + offsetLimitCamera) + 33f;
        float screenWidth = cameraScript.ScreenExtents.width;

        minZoom = screenWidth / width;

        cameraScript.ZoomFactor = minZoom;

        transform.position = new Vector3(minScreenX + (maxScreenX - minScreenX) / 2,
            transform.position.y, transform.position.z);
    }

    private void OnDrag(DragInfo dragInfo)
    {
        if (firstTimeDrag)
        {
            firstTimeDrag = false;

            // The view edges at the first drag become the vertical limits, so vertical panning
            // stays inside the area visible then.
            minScreenY = transform.position.y - cameraScript.ScreenExtents.height / 2f;
            maxScreenY = transform.position.y + cameraScript.ScreenExtents.height / 2f;
        }

        if (!DroppableBaseCat.IS_DRAGGING && !GameManager.Instance.GameStats.EndLevel && 
            Time.timeScale >= 1f && !isDragLocked)
        {
            // Negated so the scene follows the finger.
            float dragMovementX = -dragInfo.delta.x;
            float newPositionX = this.transform.position.x + dragMovementX * Time.deltaTime * dragSpeed;

            // A move is allowed only while the predicted left edge stays right of minScreenX + 33
            // - offsetLimitCamera, or the right edge stays left of the mirrored limit. A zero
            // delta passes neither test and leaves X unchanged.
            bool checkMovementCondition =  ((dragMovementX < 0 && 
                (minScreenX + 33F - offsetLimitCamera < newPositionX - cameraScript.ScreenExtents.width / 2f)) ||
                (0 < dragMovementX && 
                (newPositionX + cameraScript.ScreenExtents.width / 2f < maxScreenX - 33F + offsetLimitCamera)));

            if (checkMovementCondition)
            {
                //control camera-drag movement
                this.transform.position += Vector3.right * dragMovementX;
            }
            else if (dragMovementX < 0)
            {
                // A blocked move snaps the edge onto the limit: with minScreenX -967, offset 100
                // and a 1024-wide view, x becomes -1034 + 512 = -522.
                this.transform.position = new Vector3(minScreenX + 33F - offsetLimitCamera +
                    cameraScript.ScreenExtents.width / 2f, 
                    this.transform.position.y, this.transform.position.z);
            }
            else if (0 < dragMovementX)
            {
                this.transform.position = new Vector3(maxScreenX - 33F + offsetLimitCamera -
                    cameraScript.ScreenExtents.width / 2f, 
                    this.transform.position.y, this.transform.position.z);
            }

            //control camera-drag movement Y axis
            float dragMovementY = -dragInfo.delta.y;
            float newPositionY = this.transform.position.y + dragMovementY * Time.deltaTime * dragSpeed;

            bool checkMovementConditionY = ((dragMovementY < 0 && 
                (minScreenY < newPositionY - (cameraScript.ScreenExtents.height / 2f))) ||
                (0 < dragMovementY && 
                (newPositionY + cameraScript.ScreenExtents.height / 2f < maxScreenY)));

            // Y has no snap: a move that would cross minScreenY or maxScreenY is simply dropped.
            if (checkMovementConditionY)
            {
                //control camera-drag movement
                this.transform.position += Vector3.up * dragMovementY;
            }
        }
    }

    private void OnPinchKeyboard()
    {
        if (!DroppableBaseCat.IS_DRAGGING && !GameManager.Instance.GameStats.EndLevel)
        {
            if (Mathf.Approximately(Input.GetAxis("Mouse ScrollWheel"), 0f) == false)
            {
                // Negated and scaled by 100, so a scroll value of 0.1 becomes -10, which Zoom
                // turns into a higher zoom factor.
                float distanceTouchAB = -Input.GetAxis("Mouse ScrollWheel") * 100f;
                //input pinch out zoom out
                bool condition_1 = distanceTouchAB < 0F;
                //input pinch in...max limit
                bool condition_2 = 0 < distanceTouchAB && 
                    cameraScript.ScreenExtents.width < (Mathf.Abs(minScreenX) + Mathf.Abs(maxScreenX) + offsetLimitCamera);

                // Negative input is always applied; positive input only while the view is narrower
                // than the level span plus offsetLimitCamera.
                if (condition_1 || condition_2)
                {
                    Zoom(distanceTouchAB);
                }
                // Dragging locks when the input would zoom out while the view is already wider
                // than the level.
                if (!(condition_1 || condition_2) && 0 < distanceTouchAB)
                {
                    isDragLocked = true;
                }
            }
        }
    }

    private void OnPinch(PinchInfo pinfo)
    {
        // Same rules as OnPinchKeyboard, using the gesture magnitude as input.
        if (!DroppableBaseCat.IS_DRAGGING && !GameManager.Instance.GameStats.EndLevel)
        {
            //input pinch out zoom out
            bool condition_1 = pinfo.magnitude < 0F;
            //input pinch in...max limit
            bool condition_2 = 0 < pinfo.magnitude && 
                cameraScript.ScreenExtents.width < (Mathf.Abs(minScreenX) + Mathf.Abs(maxScreenX) + offsetLimitCamera);

            if (condition_1 || condition_2)
            {
                Zoom(pinfo.magnitude);
            }
            if (!(condition_1 || condition_2) && 0 < pinfo.magnitude)
            {
                isDragLocked = true;
            }
        }
    }

    private void LostGameZoom(float speed)
    {
        // Negating a positive speed makes condition_1 hold, so each frame zooms in by a fixed step
        // until Zoom refuses values above maxZoom.
        float distanceTouchAB = -speed;
        //input pinch out zoom out
        bool condition_1 = distanceTouchAB < 0F;
        //input pinch in...max limit
        bool condition_2 = 0 < distanceTouchAB && 
            cameraScript.ScreenExtents.width < (Mathf.Abs(minScreenX) + Mathf.Abs(maxScreenX) + offsetLimitCamera);

        if (condition_1 || condition_2)
        {
            Zoom(distanceTouchAB);
        }
        else if (0 < distanceTouchAB)
        {
            isDragLocked = true;
        }
    }

    private void Zoom(float distanceTouchAB)
    {
        float height = cameraScript.TargetResolution.y;

        // The step is a third of the zoom range, times speedZoom, times the input divided by the
        // target height. With range 0.8, speedZoom 3, input -10 and height 768, the factor rises
        // by about 0.0104.
        float posibleZoomFactor = cameraScript.ZoomFactor - (((maxZoom - minZoom) / 3f) * speedZoom * distanceTouchAB / height);

        DebugConsole.text = "posibleZoomFactor: " + posibleZoomFactor;

        // Falling below minZoom clamps the factor to minZoom and locks dragging; any other result
        // unlocks it.
        if (posibleZoomFactor < minZoom)
        {
            posibleZoomFactor = minZoom;
            isDragLocked = true;
        }
        else
        {
            isDragLocked = false;
        }

        // A result above maxZoom is not applied, so the factor stays where it was.
        if (minZoom <= posibleZoomFactor && posibleZoomFactor <= maxZoom)
        {
            cameraScript.ZoomFactor = posibleZoomFactor;
        }
    }

    /// <summary>
    /// Clamps the view edges into the same range OnDrag uses. When the view is wider than that
    /// range, the right clamp runs last and wins.
    /// </summary>
    private void ControlX()
    {
        // camera control left boundary
        if (transform.position.x - cameraScript.ScreenExtents.width / 2f < minScreenX + 33f - offsetLimitCamera)
        {
            transform.position = new Vector3((minScreenX + 33f - offsetLimitCamera) +
                cameraScript.ScreenExtents.width / 2f, transform.position.y, transform.position.z);
        }
        // camera control right boundary
        if ((maxScreenX - 33f + offsetLimitCamera) < transform.position.x + cameraScript.ScreenExtents.width / 2f)
        {
            transform.position = new Vector3((maxScreenX - 33f + offsetLimitCamera) -
                cameraScript.ScreenExtents.width / 2f, transform.position.y, transform.position.z);
        }

        // The shake offset is added after clamping, so it can cross a limit until the next frame's
        // clamp.
        if (isVibrating)
        {
            offsetVibrate = new Vector3(Random.Range(-vibrateIntensity, vibrateIntensity), 0f, 0f);
            transform.position += offsetVibrate;
        }
        else
        {
            offsetVibrate = Vector3.zero;
        }
    }

    private void ControlY()
    {
        // Algebraically the result is ScreenExtents.height / 2 - 120: a 768-high view puts the
        // camera at y = 264, which places the bottom edge at -120.
        defaultY = cameraScript.TargetResolution.y / 2f - 120f;

        float newPositionY = cameraScript.ScreenExtents.height / 2f - (-defaultY + cameraScript.TargetResolution.y / 2f);
        transform.position = new Vector3(transform.position.x, newPositionY, transform.position.z);
    }

    private void SetZoomFactorResolution()
    {
        // A 1920-wide screen starts at zoom 2.25 and, from the default maxZoom of 1, gets a
        // maxZoom of 2.25.
        if (Screen.width >= 1920)
        {
            zoomFactorResolution = 1.25f;
        }
        else if (Screen.width >= 1280)
        {
            zoomFactorResolution = 0.3f;
        }
        else if (Screen.width >= 1024)
        {
            zoomFactorResolution = 0.25f;
        }

        cameraScript.ZoomFactor = 1 + zoomFactorResolution;
        initialZoom = cameraScript.ZoomFactor;

        maxZoom += zoomFactorResolution;
    }

    public void ZoomEndLevel(Transform sim)
    {
        // Only the first call counts; later targets are ignored.
        if (!lostGame)
        {
            targetSim = sim;
            lostGame = true;
        }
    }

    public void ActiveVibration()
    {
        // Overlapping calls share one flag, so the first coroutine to finish ends the shake.
        StartCoroutine(Vibrate());
    }

    private IEnumerator Vibrate()
    {
        isVibrating = true;

        yield return new WaitForSeconds(0.3F);

        isVibrating = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.right * minScreenX);
        Gizmos.DrawLine(transform.position, transform.position + Vector3.right * minScreenX);
        Gizmos.DrawLine(transform.position, Vector3.up * maxScreenY);

        Gizmos.color = Color.blue;

        if (cameraScript != null)
        {
            Gizmos.DrawSphere(transform.position + (Vector3.down) * (cameraScript.ScreenExtents.height / 2F) +
                Vector3.left * 75F + Vector3.forward * 50F, 20F);
            Gizmos.DrawSphere(transform.position + (Vector3.up) * (cameraScript.ScreenExtents.height / 2F) +
                Vector3.left * 75F + Vector3.forward * 50F, 20F);
        }

        Gizmos.color = Color.red;

        // Red spheres mark the vertical drag limits recorded on the first drag.
        Gizmos.DrawSphere(minScreenY * Vector3.up + Vector3.left * 75F + Vector3.forward * 50F, 20F);
        Gizmos.DrawSphere(maxScreenY * Vector3.up + Vector3.left * 75F + Vector3.forward * 50F, 20F);
    }

    void OnEnable()
    {
        // Removed in OnDisable so a disabled or destroyed controller is no longer called.
        Gesture.onDraggingE += OnDrag;
        Gesture.onPinchE += OnPinch;
    }

    void OnDisable()
    {
        Gesture.onDraggingE -= OnDrag;
        Gesture.onPinchE -= OnPinch;
    }
}
