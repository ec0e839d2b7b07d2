/*
 * Opens the angle-sound window on click, unless the shared WindowOpen flag on InitGame already
 * marks a window as open, in which case the click does nothing.
 */
using UnityEngine;

public class AngleSoundButtonScript : MonoBehaviour {

	public GameObject AngleSoundWindowPanel;
	private InitGame initGameScript;

	// Use this for initialization
	void Start () 
	{
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
	}

	public void OnClick() {
		if(initGameScript.WindowOpen) { return; }
		initGameScript.WindowOpen = true;
		AngleSoundWindowPanel.SetActive(true);
	}
}
