/*
 * Keeps the screen-on toggle, the sleep timeout and the saved setting in step; the setter updates
 * the toggle and the timeout, and OnActiveToggleChanged also saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenOnSettingsScript : MonoBehaviour
{
    private bool screenOn;

    public bool ScreenOn
    {
        get
        {
            return screenOn;
        }
        set
        {
            this.screenOn = value;

            gameObject.GetComponent<Toggle>().isOn = screenOn;
            // Off restores the system's own timeout rather than a fixed one.
            Screen.sleepTimeout = screenOn ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
        }
    }

    public void OnActiveToggleChanged()
    {
        // The toggle's current state is copied through the setter before saving.
        ScreenOn = gameObject.GetComponent<Toggle>().isOn;

        GameStateManager.SavedGame.ScreenOn = screenOn;
        GameStateManager.SaveGameState();
    }
}
