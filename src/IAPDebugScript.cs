/*
 * Button handler that sets the bought flag and saves it without any store purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets;
using Assets.Scripts.Utils;

public class IAPDebugScript : MonoBehaviour
{
    public IAPDebugScript()
    {
    }

    public void OnClick()
    {
        BoughtStateManager.BoughtGame.Bought = true;
        BoughtStateManager.SaveBoughtState();
    }
}
