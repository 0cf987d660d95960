using UnityEngine;

/// <summary>
/// Works in tandem with Adventure Creator.
/// Add to scene camera, along with a GameCameras component
/// When Update Only On Start is not checked, this script will update AC constraints as needed,
/// according to the x, y, and z constraints of a notional zone with screen area (borders) represented by 
/// top left max and bottom right max objects. When Update Only On Start is checked, AC constraints will be
/// updated on scene start only. Changes in screen res across a game session are handled.
/// Also, this script ensures that the Game Camera always displays all of the scene, shrinking its orthographic size as
/// needed.
/// </summary>
public class CameraClamp : MonoBehaviour {


    public GameObject TopLeftMax;
    public GameObject BottomRightMax;
    public bool UpdateOnlyOnStart;

    private Vector2 originalPosition;

    private AC.GameCamera2D ACCamera;
    private Camera ThisCam;

    private float MaxWidth;
    private float MaxHeight;
    private float screenAspect;

    private float cameraHeight;
    private float cameraWidth;






    void Awake()
    {
        // The constraints below are offsets from this start position, so it is captured before AC
        // moves the camera.
        originalPosition = transform.position;
    }


    // Use this for initialization
    void Start () {
        ThisCam = gameObject.GetComponent<Camera>();
        ACCamera = gameObject.GetComponent<AC.GameCamera2D>();
        screenAspect = (float)Screen.width / Screen.height;

        // Abs makes the sizes independent of marker order. The constraints still assume TopLeftMax
        // is left of and above BottomRightMax.
        MaxWidth = Mathf.Abs(BottomRightMax.transform.position.x - TopLeftMax.transform.position.x);
        MaxHeight = Mathf.Abs(TopLeftMax.transform.position.y - BottomRightMax.transform.position.y);

        ClampSize();
        UpdateACConstraints();
    }




    public void UpdateACConstraints()
    {
        // Orthographic size is half the view height. At size 5 and 16:9 the half width is 8.89.
        float halfcamWidth = ThisCam.orthographicSize * screenAspect;
        float halfcamHeight = ThisCam.orthographicSize;


        // If the left edge is at -20 with half width 8.89 and origin 0, the minimum offset is
        // -11.11.
        ACCamera.constrainHorizontal.x = TopLeftMax.transform.position.x + halfcamWidth - originalPosition.x;
        ACCamera.constrainHorizontal.y = BottomRightMax.transform.position.x - halfcamWidth - originalPosition.x;
        ACCamera.constrainVertical.x = TopLeftMax.transform.position.y - halfcamHeight - originalPosition.y;
        ACCamera.constrainVertical.y = BottomRightMax.transform.position.y + halfcamHeight - originalPosition.y;
    }


    public void ClampSize()
    {
        cameraHeight = ThisCam.orthographicSize * 2f;

        //clamp height
        if (MaxHeight < cameraHeight)
        {
            // Height is clamped first, so the width check uses the possibly reduced height.
            ThisCam.orthographicSize = (MaxHeight) / 2f;
            cameraHeight = MaxHeight;
        }


        //clamp width
        cameraWidth = cameraHeight * screenAspect;
        if (cameraWidth > MaxWidth)
        {
            float newHeight = MaxWidth / screenAspect;           
            // Size only ever shrinks here, never grows back.
            if(newHeight < cameraHeight)
            {
                ThisCam.orthographicSize = newHeight / 2f;
            }
        }
    }

    // Update is called once per frame
    void Update() {

        if (UpdateOnlyOnStart)
            return;

        // Only the camera AC is currently using adjusts itself.
        if (ThisCam != AC.KickStarter.mainCamera.attachedCamera.GetComponent<Camera>())
            return;

        // Aspect is re-read each frame so resolution changes are followed.
        screenAspect = (float)Screen.width / Screen.height;
        ClampSize();
        UpdateACConstraints();

    }
}
