/*
 * Switches between three cameras and points the web-cam canvas at the active one. While
 * calibrating, Cam3 is forced on every frame. Otherwise a change in Accel3D's orientation string
 * selects Cam1 or Cam2 according to the saved OrientationType. UpdateOrientation lets callers
 * choose from the orientation alone and does nothing while calibrating.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour
{
    public Camera Cam1;
    public Camera Cam2;
    public Camera Cam3;

    public GameObject MainPanel;
    public GameObject VerticalPanel;

    public Canvas WebCamCanvas;

    public float fadeTime = 1f;

    /// <summary>
    /// Holds 1, 2 or 3. UpdateActiveObjects gives the canvas Cam1 for 1 and Cam2 for any other
    /// value, including 3.
    /// </summary>
    int activeCamera;
    Accel3D accel;

    /// <summary>
    /// The last orientation acted on. It starts empty, so the first Update always sees a change.
    /// </summary>
    string currentOrientation;

    InitGame initGameScript;

    void Start()
    {
        Cam1.gameObject.SetActive(true);
        Cam2.gameObject.SetActive(false);
        Cam3.gameObject.SetActive(false);

        activeCamera = 1;

        initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();

        accel = GameObject.Find("InitGame").GetComponent<Accel3D>();

        currentOrientation = string.Empty;

        UpdateActiveObjects();
    }

    public bool IsCam1Active
    {
        get
        {
            return Cam1.gameObject.activeSelf;
        }
    }


    public bool IsCam2Active
    {
        get
        {
            return Cam2.gameObject.activeSelf;
        }
    }

    void Update()
    {
        if (Cam1 == null || Cam2 == null || Cam3 == null)
        {
            return;
        }

        // Cam3 takes over without updating the canvas camera or currentOrientation.
        if (initGameScript.Calibrating)
        {
            Cam3.gameObject.SetActive(true);
            Cam1.gameObject.SetActive(false);
            Cam2.gameObject.SetActive(false);

            activeCamera = 3;

            return;
        }

        // Acts only when the orientation changes, so a new OrientationType setting takes effect
        // only at the next orientation change or UpdateOrientation call.
        if (currentOrientation != accel.Orientation)
        {
            currentOrientation = accel.Orientation;

            // Cam1 is used for landscape under Horizontal or Automatic and for portrait under
            // Horizontal; the Cam2 branch is the mirror case. For example, PortraitUp with
            // AutomaticToggle selects Cam2. Orientations such as FaceUp match neither branch, so
            // the camera stays as it is while the orientation is still recorded.
            if ((
                currentOrientation == "LandscapeLeft" || 
                currentOrientation == "LandscapeRight") && (
                GameStateManager.SavedGame.OrientationType == "HorizontalToggle" || 
                GameStateManager.SavedGame.OrientationType == "AutomaticToggle") 
                ||
                ((
                currentOrientation == "PortraitUp" || 
                currentOrientation == "PortraitDown") && 
                GameStateManager.SavedGame.OrientationType == "HorizontalToggle")
                )
            {
                Cam1.gameObject.SetActive(true);
                Cam2.gameObject.SetActive(false);
                Cam3.gameObject.SetActive(false);

                activeCamera = 1;

                UpdateActiveObjects();
            }
            else if ((
                currentOrientation == "PortraitUp" || 
                currentOrientation == "PortraitDown") && 
                (GameStateManager.SavedGame.OrientationType == "VerticalToggle" || 
                GameStateManager.SavedGame.OrientationType == "AutomaticToggle")
                ||
                ((
                currentOrientation == "LandscapeLeft" || 
                currentOrientation == "LandscapeRight") && 
                GameStateManager.SavedGame.OrientationType == "VerticalToggle")
                )
            {
                Cam2.gameObject.SetActive(true);
                Cam1.gameObject.SetActive(false);
                Cam3.gameObject.SetActive(false);

                activeCamera = 2;

                UpdateActiveObjects();
            }
        }
    }

    public void UpdateOrientation()
    {
        string orientationType = accel.Orientation;
        // FaceUp has no camera of its own, so it is treated as landscape left.
        if (orientationType == "FaceUp")
        {
            orientationType = "LandscapeLeft";
        }

        UpdateOrientation(orientationType);
    }

    /// <summary>
    /// Ignores the saved OrientationType. Any other string updates currentOrientation but switches
    /// no camera.
    /// </summary>
    public void UpdateOrientation(string orientationType)
    {
        if (initGameScript.Calibrating)
        {
            return;
        }

        currentOrientation = orientationType;

        if (currentOrientation == "LandscapeLeft" || 
            currentOrientation == "LandscapeRight")
        {
            Cam1.gameObject.SetActive(true);
            Cam2.gameObject.SetActive(false);
            Cam3.gameObject.SetActive(false);

            activeCamera = 1;

            UpdateActiveObjects();
        }
        else if (currentOrientation == "PortraitUp" || 
            currentOrientation == "PortraitDown")
        {
            Cam2.gameObject.SetActive(true);
            Cam1.gameObject.SetActive(false);
            Cam3.gameObject.SetActive(false);

            activeCamera = 2;

            UpdateActiveObjects();
        }
    }

    void UpdateActiveObjects()
    {
        if (activeCamera == 1)
        {
            WebCamCanvas.worldCamera = Cam1;
        }
        else
        {
            WebCamCanvas.worldCamera = Cam2;
        }
    }
}
