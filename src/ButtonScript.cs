/*
 * Opens a window panel on click, guarded by InitGame's WindowOpen flag so that only one window is
 * open at a time. The ads path spends a credit first or shows the ads panel.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour, IContinueAction {

    public GameObject WindowPanel;
    public GameObject BoughtOrAdsPanel;
    private InitGame initGameScript;
	
    void Start()
    {
        this.initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
    }

	public void OnClick()
	{
	    if (this.initGameScript.WindowOpen)
	    {
	        return;
	    }
        this.initGameScript.WindowOpen = true;
	    WindowPanel.SetActive(true);
	}

    /// <summary>
    /// If nothing is bought and no credits remain, WindowOpen is set while the ads panel shows, and
    /// this object is handed over as the action to resume.
    /// </summary>
    public void AdsOnClick()
    {
        if (this.initGameScript.WindowOpen)
        {
            return;
        }

        if (BoughtStateManager.BoughtGame.Bought)
        {
            OnClick();
        }
        else
        {
            if (BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount > 0)
    	    {
                BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount--;
                OnClick();   
    	    }
            else
            {
                this.initGameScript.WindowOpen = true;
	        	BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().SetIContinueAction(this);
	        	BoughtOrAdsPanel.SetActive(true);
            }    
        }
    }

    /// <summary>
    /// OnClick returns at once while WindowOpen is true, so the window opens from here only if the
    /// flag has been cleared before this call.
    /// </summary>
    public void ContinueAfterOfAds()
    {
        OnClick();
    }
}
