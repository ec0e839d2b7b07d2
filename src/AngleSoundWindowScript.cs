/*
 * Drives a settings window that keeps itself rotated to match the device's base orientation and
 * moves four angle-and-enabled settings between its child panels and the saved game state.
 * OnEnable sets the rotation for the current base orientation at once, and Update then eases the
 * window toward a new target whenever the orientation reported by Accel3D changes. Escape closes
 * the window. Load copies saved items 0 to 3 into the ZeroPanel, FifteenPanel, ThirtyPanel and
 * FortyFivePanel children, and Save writes them back in that same order before persisting. Close
 * saves, clears the WindowOpen flag on InitGame and hides the window.
 */
using System;
using System.Collections.Generic;
using Assets;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class AngleSoundWindowScript : MonoBehaviour
{
    /// <summary>
    /// Holds the four items in panel order; after Save or Load it is the same list object as
    /// GameStateManager.SavedGame.SoundAngleList, so changes made through either reference are seen
    /// by both.
    /// </summary>
    public List<SoundAngleItem> SoundAngleList;

    private Accel3D accel;
    private string currentOrientation;

    /// <summary>
    /// Multiplier on elapsed seconds for the rotation blend; with 3 the blend factor reaches 1
    /// about a third of a second after an orientation change.
    /// </summary>
    private float speed = 3f;
    /// <summary>
    /// Value of speed * Time.time at the last orientation change, subtracted so the blend factor
    /// restarts from 0.
    /// </summary>
    float timeInterval;

    private InitGame initGameScript;

    void OnEnable()
    {
        // OnEnable can run before Start on first activation, so the Accel3D lookup is done here
        // when it has not happened yet.
        if (this.accel == null)
        {
            accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        }

        this.currentOrientation = accel.BaseOrientation;
        
        // The rotation is set at once rather than blended, so the window appears already aligned;
        // an orientation string matching none of the four branches leaves the rotation unchanged.
        if (currentOrientation == "LandscapeLeft")
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (currentOrientation == "LandscapeRight")
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180f));
        }
        else if (currentOrientation == "PortraitUp")
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90f));
        }
        else if (currentOrientation == "PortraitDown")
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90f));
        }
    }

	// Use this for initialization
	void Start () 
    {
        this.SoundAngleList = new List<SoundAngleItem>();

	    this.accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
	    this.currentOrientation = string.Empty;

        this.initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    UpdateScreenOrientation();

        if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        Close();
	    }
	}

    private void UpdateScreenOrientation()
    {
        // On a change, records the scaled time so that speed * Time.time - timeInterval starts at
        // 0; for example a change at Time.time 10 gives timeInterval 30, and at Time.time 10.2 the
        // factor is 0.6.
        if (this.currentOrientation != accel.BaseOrientation)
        {
             timeInterval = speed * Time.time;
             this.currentOrientation = accel.BaseOrientation;
        }

        if (this.currentOrientation == "LandscapeLeft")
        {
            // Slerp clamps the factor to 0..1, and because each frame blends from the
            // already-moved rotation, the window converges on the target and stays there once the
            // factor reaches 1.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), speed * Time.time - timeInterval);
        }
        else if (this.currentOrientation == "LandscapeRight")
        {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 180)), speed * Time.time - timeInterval);
        }
        else if (this.currentOrientation == "PortraitUp")
        {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 90)), speed * Time.time  - timeInterval);
        }
        else if (this.currentOrientation == "PortraitDown")
        {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, -90f)), speed * Time.time  - timeInterval);
        }

    }

    void Save()
    {
        // Panels are found by child name on every call; a missing child or component makes the
        // chained calls throw.
        var zeroPanelScript = this.gameObject.transform.Find("ZeroPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var fifteenPanelScript = this.gameObject.transform.Find("FifteenPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var thirtyPanelScript = this.gameObject.transform.Find("ThirtyPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var fortyFivePanelScript = this.gameObject.transform.Find("FortyFivePanel").gameObject.GetComponent<AngleSoundPanelScript>();

        // New items are built, so each saved item starts with the constructor's SoundCount of 3.
        this.SoundAngleList.Clear();
        this.SoundAngleList.Add(new SoundAngleItem() { Angle = zeroPanelScript.Angle, EnabledAngle = zeroPanelScript.EnabledAngle});
        this.SoundAngleList.Add(new SoundAngleItem() { Angle = fifteenPanelScript.Angle, EnabledAngle = fifteenPanelScript.EnabledAngle });
        this.SoundAngleList.Add(new SoundAngleItem() { Angle = thirtyPanelScript.Angle, EnabledAngle = thirtyPanelScript.EnabledAngle });
        this.SoundAngleList.Add(new SoundAngleItem() { Angle = fortyFivePanelScript.Angle, EnabledAngle = fortyFivePanelScript.EnabledAngle });

        // Assigns the list reference itself, so the saved game and this window share one list from
        // here on.
        GameStateManager.SavedGame.SoundAngleList = this.SoundAngleList;
        GameStateManager.SaveGameState();
    }

    public void Close()
    {
        // Saving first means the panel values are persisted before the window is deactivated.
        Save();
        this.initGameScript.WindowOpen = false;
        this.gameObject.SetActive(false);
    }

    public void Load()
    {
        var zeroPanelScript = this.gameObject.transform.Find("ZeroPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var fifteenPanelScript = this.gameObject.transform.Find("FifteenPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var thirtyPanelScript = this.gameObject.transform.Find("ThirtyPanel").gameObject.GetComponent<AngleSoundPanelScript>();
        var fortyFivePanelScript = this.gameObject.transform.Find("FortyFivePanel").gameObject.GetComponent<AngleSoundPanelScript>();

        // Expects the saved list to hold at least four items in Zero, Fifteen, Thirty, FortyFive
        // order, as Save writes them; a shorter list makes the indexing below throw
        // ArgumentOutOfRangeException.
        this.SoundAngleList = GameStateManager.SavedGame.SoundAngleList;

        zeroPanelScript.Angle = SoundAngleList[0].Angle;
        zeroPanelScript.EnabledAngle = SoundAngleList[0].EnabledAngle;

        fifteenPanelScript.Angle = SoundAngleList[1].Angle;
        fifteenPanelScript.EnabledAngle = SoundAngleList[1].EnabledAngle;

        thirtyPanelScript.Angle = SoundAngleList[2].Angle;
        thirtyPanelScript.EnabledAngle = SoundAngleList[2].EnabledAngle;

        fortyFivePanelScript.Angle = SoundAngleList[3].Angle;
        fortyFivePanelScript.EnabledAngle = SoundAngleList[3].EnabledAngle;
    }
}
