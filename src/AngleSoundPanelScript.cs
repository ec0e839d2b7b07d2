/*
 * Edits one target angle with a toggle and up and down buttons, stepping Angle by 1° between 0 and
 * 45 and showing it with a degree sign. The child controls are found on the first Update, and
 * every Update then pushes Angle and the enabled flag onto the text and the toggle, while
 * OnClickToggleButton copies the toggle state back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AngleSoundPanelScript : MonoBehaviour {
	
	private bool isInit;
	public float Angle;
	private bool enabledAngle;
	public bool EnabledAngle {
		get { return enabledAngle; }
		set {
			enabledAngle = value;
			// Looks the toggle up itself so the setter works even when it is called before the
			// first Update has run Init.
			if (checkToggle == null) {
				checkToggle =transform.Find ("CheckToggle").gameObject.GetComponent<Toggle> ();
			}
			checkToggle.isOn = enabledAngle;
		}	
	}
	private Toggle checkToggle;
	private GameObject upButton;
	private Text angleText;

	// Use this for initialization
	void Start () {
		isInit = false;
	}

	void Init() {
		checkToggle = transform.Find ("CheckToggle").gameObject.GetComponent<Toggle> ();
		upButton = transform.Find ("UpButton").gameObject;
		angleText = transform.Find ("DisplayPanel/AngleText").gameObject.GetComponent<Text>();
		angleText.text = Angle.ToString ()+"°";
		enabledAngle = checkToggle.isOn;
		isInit = true;
	}

	public void Update() {
		if (isInit == false) {
			Init ();
		}
		angleText.text = Angle.ToString ()+"°";
		checkToggle.isOn = enabledAngle;
	}
	
	public void OnClickToggleButton () {
		enabledAngle = checkToggle.isOn;
	}

	public void OnClickUpButton (){
		// The upButton null test ignores clicks that arrive before Init; at the 45 limit a click
		// stops, so 44 goes to 45 and the next click changes nothing.
		if (Angle == 45.0f || upButton == null) {return;}
		Angle = Angle + 1.0f;
		angleText.text = Angle.ToString ()+"°";
	}

	public void OnClickDownButton () {
		if ( Angle == 0.0f || upButton == null) {return;}
		Angle = Angle - 1.0f;
		angleText.text = Angle.ToString ()+"°";
	}
}
