/*
 * Holds the orientation type in the saved game, not in a field. Setting it turns on the child
 * toggle of that name and saves, and a change in the group sets it from the active toggle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OrientationSettingsScript : MonoBehaviour
{
    public string OrientationType
    {
        get
        {
            return GameStateManager.SavedGame.OrientationType;
        }
        set
        {
            GameStateManager.SavedGame.OrientationType = value;
            transform.Find(value).GetComponent<Toggle>().isOn = true;
            GameStateManager.SaveGameState();
        }
    }

    public void OnActiveToggleChanged()
    {
        Toggle toggle = GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault();

        // With no toggle on in the group, the saved value stays as it was.
        if (toggle != null)
        {
            OrientationType = toggle.name;
        }
    }
}
