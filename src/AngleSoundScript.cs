/*
 * Beeps when the roll angle read from AnglePanelScript comes near an enabled target angle in the
 * angle-sound window's list. It stays silent when the device is in portrait or lies face up with a
 * portrait base, and while beeps are disabled in the saved game. Each item can beep up to
 * SoundCount times while the angle stays within 0.2° of it, and its count is refilled to 3 once
 * the angle moves more than 0.5° away.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AngleSoundScript : MonoBehaviour {

	[HideInInspector]
	private bool isInit;

	public GameObject MainBubble;
	public GameObject AngleSoundWindow;
	public GameObject AnglePanel;

	private AudioSource audioSource;

	private AngleSoundWindowScript angleSoundWindowScript;
	private BubbleGyro bubbleGyro;
	private Accel3D accel;
	private AnglePanelScript anglePanelScript;

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		isInit = false;
	}

	void Init() {
		bubbleGyro = MainBubble.GetComponent<BubbleGyro>();
		angleSoundWindowScript = AngleSoundWindow.GetComponent<AngleSoundWindowScript>();
		if (accel == null) {
			accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		}
		if (anglePanelScript == null) {
			anglePanelScript = AnglePanel.GetComponent<AnglePanelScript>();
		}
		isInit = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isInit == false) {
			Init();
		}

		if(accel.Orientation == "PortraitUp" || accel.Orientation == "PortraitDown" || 
			(accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitUp") || 
			(accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitDown")) {
			return;
		}
		if (!GameStateManager.SavedGame.BeepEnabled) { return; }
		if(angleSoundWindowScript.SoundAngleList != null) {
			float deadlineAngleRange = 0.2f;
			float currentAngle = anglePanelScript.CurrentRollAngle;

			foreach (Assets.SoundAngleItem item in angleSoundWindowScript.SoundAngleList) {
				// Example with item.Angle 10: a reading of 10.1 beeps because 9.9 < 10 < 10.3,
				// 10.4 neither beeps nor refills, and 10.6 refills because 10 < 10.1. No beep
				// starts while the audio source is still playing.
				if (item.EnabledAngle == true && !audioSource.isPlaying && 
					item.Angle > (currentAngle - deadlineAngleRange) &&
					item.Angle < (currentAngle + deadlineAngleRange) && item.SoundCount > 0) {
					audioSource.PlayOneShot(audioSource.clip, 0.7f);
					--(item.SoundCount);
				} else if (item.Angle < (currentAngle - (deadlineAngleRange + 0.3)) ||
					item.Angle > (currentAngle + (deadlineAngleRange + 0.3))) {
					item.SoundCount = 3;
				}
			}
		}
	}
}
