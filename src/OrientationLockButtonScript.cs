/*
 * Flips an orientation lock on each click, passes it to Accel3D on InitGame, and shows the
 * highlighted sprite while locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrientationLockButtonScript : MonoBehaviour
{
    public Sprite NormalOrientationLockSprite;
    public Sprite HighlightOrientationLockSprite;

    private bool isEnabled;

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
    }

    private Accel3D accel;

    void Start()
    {
        // Start must run before any click, since the Accel3D is looked up here by the object name
        // "InitGame".
        accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
    }

    public void OnClick()
    {
        // The flag starts false, so the first click locks.
        isEnabled = !isEnabled;
        accel.LockOrientation = isEnabled;

        if (isEnabled)
        {
            GetComponent<Image>().sprite = HighlightOrientationLockSprite;
        }
        else
        {
            GetComponent<Image>().sprite = NormalOrientationLockSprite;
        }
    }
}
