/*
 * Shows its object's Text with the inherited fade-in, or hides it with no effect.
 */
using UnityEngine.UI;

public class RelativeTextEffectScript : TextEffectScript
{
    public void InitEffect()
    {
        GetComponent<Text>().enabled = true;
        FadeIn();
    }

    public void DisableEffect()
    {
        GetComponent<Text>().enabled = false;
    }
}
