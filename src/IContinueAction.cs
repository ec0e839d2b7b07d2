/*
 * Lets a component resume an interrupted action through one callback, ContinueAfterOfAds.
 */
using UnityEngine;

public interface IContinueAction
{
    void ContinueAfterOfAds();
}
