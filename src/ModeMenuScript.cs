/*
 * Tracks which unit mode is on. SetToggle sets the mode and turns on the child toggle of that
 * name, while a change in the group saves the active toggle's name as the mode.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ModeMenuScript : MonoBehaviour
{
    private string currentMode;

    public string CurrentMode
    {
        get
        {
            return currentMode;
        }
    }

    public void SetToggle(string mode)
    {
        // SetToggle does not save by itself; it only sets the field and the toggle.
        currentMode = mode;
        transform.Find(mode).GetComponent<Toggle>().isOn = true;
    }

    public void OnActiveToggleChanged()
    {
        Toggle toggle = GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault();

        if (toggle == null)
        {
            return;
        }

        currentMode = toggle.name;
        GameStateManager.SavedGame.Mode = currentMode;
        GameStateManager.SaveGameState();
    }
}
