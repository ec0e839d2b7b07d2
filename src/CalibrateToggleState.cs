/*
 * Shows whether one orientation has calibration data. Each frame it reads the Accel3D calibration
 * vector named by Orientation and turns the attached Toggle on when that vector is non-zero. An
 * unknown or empty Orientation falls back to the face-up vector.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrateToggleState : MonoBehaviour
{
    public string Orientation;
    Accel3D accel;
    Vector3 calibrateOrientation;
    bool isInit;

    // Use this for initialization
    void Start()
    {
        accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (Orientation)
        {
            case "FaceUp":
                calibrateOrientation = accel.CalibrateFaceUpVector;
                break;
            case "LandscapeLeft":
                calibrateOrientation = accel.CalibrateLandscapeLeftVector;
                break;
            case "LandscapeRight":
                calibrateOrientation = accel.CalibrateLandscapeRightVector;
                break;
            case "PortraitUp":
                calibrateOrientation = accel.CalibratePortraitUpVector;
                break;
            case "PortraitDown":
                calibrateOrientation = accel.CalibratePortraitDownVector;
                break;
            default:
                calibrateOrientation = accel.CalibrateFaceUpVector;
                break;
        }

        // A zero-length vector counts as not calibrated.
        if (calibrateOrientation.magnitude > 0)
        {
            GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GetComponent<Toggle>().isOn = false;
        }
    }
}
