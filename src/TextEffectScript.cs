/*
 * Fades a UI Text in or out. FadeIn and FadeOut snap the CanvasRenderer alpha to the start value
 * and let CrossFadeAlpha tween it over 1.5 seconds. The coroutines instead step the Text color's
 * alpha by deltaTime/duration each frame until it passes 1 or 0, and they must be started with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextEffectScript : MonoBehaviour
{
    public void FadeIn()
    {
        GetComponent<Text>().canvasRenderer.SetAlpha(0.0f);
        GetComponent<Text>().CrossFadeAlpha(1.0f, 1.5f, false);
    }

    public void FadeOut()
    {
        GetComponent<Text>().canvasRenderer.SetAlpha(1.0f);
        GetComponent<Text>().CrossFadeAlpha(0.0f, 1.5f, false);
    }

    public IEnumerator FadeTextToFullAlpha(float duration, Text text)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        // Color is not clamped, so the last step can push alpha slightly past 1.
        while (text.color.a < 1.0f)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a + (Time.deltaTime / duration));
            yield return null;
        }
    }

    public IEnumerator FadeTextToZeroAlpha(float duration, Text text)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        while (text.color.a > 0.0f)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (Time.deltaTime / duration));
            yield return null;
        }
    }
}
