/*
 * Keeps the bubble colour in step with a group of colour toggles. The active toggle's name is
 * stored and saved, and the colour of the child Image with that name goes to both bubbles'
 * materials.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ColorSettingsScript : MonoBehaviour
{
    public GameObject Bubble;
    public GameObject VerticalBubble;

    private string currentColor;

    public string CurrentColor
    {
        get
        {
            return currentColor;
        }
        set
        {
            currentColor = value;

            // The name must match a child with an Image, such as "GreenToggle".
            Color color = transform.Find(currentColor).GetComponent<Image>().color;
            Bubble.GetComponent<Renderer>().material.color = color;
            VerticalBubble.GetComponent<Renderer>().material.color = color;
        }
    }

    public void OnActiveToggleChanged()
    {
        Toggle toggle = GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault();

        // When no toggle in the group is on, nothing is changed or saved.
        if (toggle == null)
        {
            return;
        }

        CurrentColor = toggle.name;
        // The colour is applied through the property first and saved after, so a failing lookup
        // saves nothing.
        GameStateManager.SavedGame.BubbleColor = currentColor;
        GameStateManager.SaveGameState();
    }
}
