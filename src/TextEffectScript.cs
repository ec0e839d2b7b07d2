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

    public IEnumerator FadeTextToFullAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
        while (i.color.a < 1.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.deltaTime / t));
            yield return null;
        }
    }

    public IEnumerator FadeTextToZeroAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a > 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / t));
            yield return null;
        }
    }
}
