/*
 * Shows the on/off state of the zero reference button. When on, it uses the highlight sprite and
 * starts the effects on the optional relative texts; when off, it uses the normal sprite and
 * disables those effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZeroReferenceButtonScript : MonoBehaviour {

	public Sprite NormalZeroRefSprite;
	public Sprite HighlightZeroRefSprite;
	public Text RelativeText;
	public Text Relative2Text;
	private RelativeTextEffectScript relativeEffect;
	private RelativeTextEffectScript relative2Effect;
	
	/// <summary>
	/// Current on/off state. It is read-only from outside and changes only through
	/// UpdateZeroReference or SetState.
	/// </summary>
	private bool zeroRefToggle;
	public bool ZeroRefToggle
	{
		get{return zeroRefToggle;}
	}
	
	private InitGame initGameScript;
	
	// Use this for initialization
	void Start () {
		zeroRefToggle = false;
		// Either text may be unassigned; the effect calls below skip a missing one.
		if(RelativeText != null)
		{
			relativeEffect = RelativeText.GetComponent<RelativeTextEffectScript>();
		}
		if(Relative2Text != null)
		{
			relative2Effect = Relative2Text.GetComponent<RelativeTextEffectScript>();
		}
		initGameScript = GameObject.Find ("InitGame").GetComponent<InitGame>();
	}
	
	/// <summary>
	/// Flips the state on a click; the click is ignored while a window is open.
	/// </summary>
	public void UpdateZeroReference()
	{
		if(initGameScript.WindowOpen)
		{
			return;
		}
	
		zeroRefToggle = !zeroRefToggle;
		if(zeroRefToggle)
		{
			GetComponent<Image>().sprite = HighlightZeroRefSprite;
			if(relativeEffect != null) relativeEffect.InitEffect();
			if(relative2Effect != null) relative2Effect.InitEffect();
		}
		else
		{
			GetComponent<Image>().sprite = NormalZeroRefSprite;
			if(relativeEffect != null) relativeEffect.DisableEffect();
			if(relative2Effect != null) relative2Effect.DisableEffect();
		}
	}
	
	/// <summary>
	/// Sets the state directly and ignores WindowOpen, so other code can sync the button at any
	/// time. It redraws even when the state already matches.
	/// </summary>
	public void SetState(bool state)
	{
		zeroRefToggle = state;
		if(zeroRefToggle)
		{
			GetComponent<Image>().sprite = HighlightZeroRefSprite;
			if(relativeEffect != null) relativeEffect.InitEffect();
			if(relative2Effect != null) relative2Effect.InitEffect();
		}
		else
		{
			GetComponent<Image>().sprite = NormalZeroRefSprite;
			if(relativeEffect != null) relativeEffect.DisableEffect();
			if(relative2Effect != null) relative2Effect.DisableEffect();
		}
	}
}
