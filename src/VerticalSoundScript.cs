/*
 * Plays a short beep when the vertical roll angle comes near any enabled angle in the angle-sound
 * window's list. This happens only while beeps are on in the saved game and the device is not held
 * in landscape. Lookups run once through Init from the first Update. Each item's SoundCount limits
 * it to three beeps until the angle moves away and refills it.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets;

public class VerticalSoundScript : MonoBehaviour
{
    [HideInInspector]
    public bool IsInit;

    public GameObject VerticalBubble;
    public GameObject AngleSoundWindow;
    public GameObject VerticalAnglePanel;

    private AudioSource audioSource;
    private AngleSoundWindowScript angleSoundWindowScript;
    private VerticalBubbleGyro bubbleGyro;
    private Accel3D accel;

    private VerticalAnglePanelScript anglePanelScript;

    // Use this for initialization
    void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
        this.IsInit = false;
    }

    private void Init()
    {
        bubbleGyro = VerticalBubble.GetComponent<VerticalBubbleGyro>();
        angleSoundWindowScript = AngleSoundWindow.GetComponent<AngleSoundWindowScript>();

        if (this.accel == null)
        {
            accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        }

        if (this.anglePanelScript == null)
        {
            this.anglePanelScript = VerticalAnglePanel.GetComponent<VerticalAnglePanelScript>();
        }

        IsInit = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Init sets IsInit, so later frames skip the lookups.
        if (!IsInit)
        {
            Init();
        }

        if (accel.Orientation == "LandscapeLeft" || accel.Orientation == "LandscapeRight" 
            || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeLeft")
            || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeRight"))
        {
            return;
        }

        if (!GameStateManager.SavedGame.BeepEnabled)
        {
            return;
        }

        if (angleSoundWindowScript.SoundAngleList != null)
        {
            float interval = 0.2f;

            float currentAngle = anglePanelScript.CurrentRollAngle;

            foreach (var soundAngleItem in angleSoundWindowScript.SoundAngleList)
            {
                // A beep needs the item enabled, no clip playing, a remaining count, and an angle
                // strictly within 0.2 of the roll angle; for an item at 15 that means a roll
                // between 14.8 and 15.2.
                if (soundAngleItem.EnabledAngle && (!audioSource.isPlaying) && soundAngleItem.Angle > currentAngle - interval &&
                    soundAngleItem.Angle < currentAngle + interval && soundAngleItem.SoundCount > 0)
                {
                    audioSource.PlayOneShot(audioSource.clip, 0.7F);
                    // This decrements the item in the window's list itself, so the count carries
                    // across frames.
                    soundAngleItem.SoundCount--;
                }
                else if (soundAngleItem.Angle < currentAngle - (interval + 0.3) || soundAngleItem.Angle > currentAngle + (interval + 0.3))
                {
                    soundAngleItem.SoundCount = 3;
                }
            }
        }
    }
}
