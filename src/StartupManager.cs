/*
 * Loading-scene coroutine that checks once per frame, in turn, that localization, saved game state
 * and bought state report ready, then loads the BubbleLevel scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets;

public class StartupManager : MonoBehaviour
{
    private IEnumerator Start()
    {
        while (!LocalizationManager.Instance.GetIsReady())
        {
            yield return null;
        }

        while (!GameStateManager.Instance.GetIsReady())
        {
            yield return null;
        }

        while (!BoughtStateManager.Instance.GetIsReady())
        {
            yield return null;
        }
        
        SceneManager.LoadScene("BubbleLevel");
    }
}
