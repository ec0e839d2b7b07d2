/*
 * Keeps a beep on/off flag in step with a Toggle on the same GameObject and persists changes the
 * user makes on the Toggle to the saved game.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeepScript : MonoBehaviour 
{
    private bool beepEnabled;

    /// <summary>
    /// Setting this pushes the value to the Toggle but does not save it; only OnActiveToggleChanged
    /// writes to GameStateManager.
    /// </summary>
    public bool BeepEnabled
    {
        get
        {
            return beepEnabled;
        }
        set
        {
            this.beepEnabled = value;

            var toggle = gameObject.GetComponent<Toggle>();

            if (beepEnabled)
            {
            	toggle.isOn = true;	
            }
            else
            {
            	toggle.isOn = false;
            }
        }
    }

    public void OnActiveToggleChanged()
    {
        Toggle toggle = gameObject.GetComponent<Toggle>();

        if (toggle.isOn)
        {
        	beepEnabled = true;
        }
        else
        {
        	beepEnabled = false;
        }

        if (beepEnabled)
            GameStateManager.SavedGame.BeepEnabled = true;
        else
            GameStateManager.SavedGame.BeepEnabled = false;
        
        GameStateManager.SaveGameState();
    }

}
