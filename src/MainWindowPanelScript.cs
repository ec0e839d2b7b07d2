/*
 * Turns a panel about the z axis to match an orientation name; the vertical window and settings
 * button panels reuse this through subclasses.
 */
using UnityEngine;

public class MainWindowPanelScript : MonoBehaviour
{
    // Turns the panel at once to face the orientation
    public void SetOrientation(string orientation)
    {
        // LandscapeLeft is the unrotated pose. Any name not listed, such as "FaceUp", leaves the
        // rotation as it was.
        if (orientation == "LandscapeLeft")
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else if (orientation == "LandscapeRight")
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 180.0f);
        }
        else if (orientation == "PortraitUp")
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 90.0f);
        }
        else if (orientation == "PortraitDown")
        {
            transform.rotation = Quaternion.Euler(0f, 0f, -90.0f);
        }
    }
}
