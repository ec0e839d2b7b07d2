/*
 * Saves a snapshot of the angle panel for the active camera into the second saved state, then
 * shows the record panel.
 */
using UnityEngine;

public class RecordButtonScript : MonoBehaviour {

    public GameObject CameraManagerObj;
    public GameObject AnglePanel;
    public GameObject VerticalAnglePanel;
    public GameObject RecordShowButtonPanel;
    private InitGame initGameScript;

    void Start()
    {
        this.initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
    }

    public void OnClick()
    {
        // Nothing is recorded while InitGame reports a window open.
        if (this.initGameScript.WindowOpen)
        {
            return;
        }

        CameraManager camaraManager = CameraManagerObj.GetComponent<CameraManager>();
        // Cam1 records the horizontal panel and Cam2 the vertical one. With neither camera active,
        // nothing is saved and the record panel stays as it is.
        if (camaraManager.IsCam1Active)
        {
            GameStateManager.Saved2Game.AddRecord(AnglePanel.GetComponent<AnglePanelScript>().GetRecord());
        }
        else if (camaraManager.IsCam2Active)
        {
            GameStateManager.Saved2Game.AddRecord(VerticalAnglePanel.GetComponent<VerticalAnglePanelScript>().GetRecord());
        }
        else
        {
            return;
        }

        GameStateManager.SaveGame2State();
        RecordShowButtonPanel.SetActive(true);
    }
}
