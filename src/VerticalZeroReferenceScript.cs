/*
 * Keeps a vertical zero reference for the accelerometer in the portrait up and portrait down
 * orientations. A click captures the averaged accelerometer reading as the reference for the
 * current orientation, derives its face-up companion by a quarter turn, computes per-axis tilt
 * angles, clears the opposite side and saves. The component caches a copy of the vectors and
 * angles for each side. Update pushes the cached set for the current base orientation back into
 * Accel3D whenever that orientation changes, and syncs the button highlight. SetState rebuilds the
 * cache from values already held by Accel3D, and AdsOnClick gates the click behind a purchase, a
 * credit or an ads panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VerticalZeroReferenceScript : MonoBehaviour,IContinueAction 
{
	/// <summary>
	/// Panel shown by AdsOnClick when the game is not bought and no credits remain; it must carry a
	/// BoughtOrAdsPanelScript.
	/// </summary>
	public GameObject BoughtOrAdsPanel;
	/// <summary>
	/// Its OrientationLockButtonScript is checked, and possibly clicked, by OnClick before a
	/// reference is switched on.
	/// </summary>
	public Button OrientationLockButton;

	/// <summary>
	/// Records which capture produced the current reference: PortraitUp, PortraitDown,
	/// PortraitUpFaceUp, PortraitDownFaceUp, or empty when there is none. SaveState stores it and
	/// SetState reads it.
	/// </summary>
	private string referenceOrientation;
	public string ReferenceOrientation 
	{
		get{return referenceOrientation;}
		set{referenceOrientation = value;}
	}

	private Accel3D accel;
	private InitGame initGameScript;
	/// <summary>
	/// Cached copies for each side. After a capture only that side holds values, because each
	/// capture zeroes the other side.
	/// </summary>
	private Vector3 zeroReferencePortraitUpVector;
	private Vector3 zeroReferencePortraitDownVector;
	private Vector3 zeroReferencePortraitUpFaceUpVector;
	private Vector3 zeroReferencePortraitDownFaceUpVector;
	private Vector3 zeroReferencePortraitUpAngle;
	private Vector3 zeroReferencePortraitDownAngle;
	
	/// <summary>
	/// On/off flags keyed by BaseOrientation strings. The dictionary is assigned from outside and
	/// must hold PortraitUp, PortraitDown and any other value BaseOrientation can take, because
	/// indexing a missing key throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string,bool> isEnabledDic;
	public Dictionary<string,bool> IsEnabledDic
	{
		get{return isEnabledDic;}
		set{isEnabledDic = value;}
	}
	
	/// <summary>
	/// Last base orientation that Update acted on. Setting it to empty forces Update to re-apply
	/// the cache on the next frame.
	/// </summary>
	private string orientation;

	// Use this for initialization
	void Start () 
	{
		// Both components are looked up once on the InitGame object; Update and OnClick assume
		// they exist.
		accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		initGameScript = GameObject.Find ("InitGame").GetComponent<InitGame>();
		// Empty never equals a real orientation, so the first Update applies the cached
		// references.
		orientation = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This runs only on a change, so the vectors are written to Accel3D once per switch rather
		// than every frame. A base orientation other than the two portraits is recorded but pushes
		// nothing.
		if(orientation != accel.BaseOrientation)
		{
			orientation = accel.BaseOrientation;
			if(orientation == "PortraitUp")
			{
				// Zero vectors cached here, for example after a capture on the other side, also
				// clear the reference on the accelerometer.
				accel.ZeroReferencePortraitUpVector = zeroReferencePortraitUpVector;
				accel.ZeroReferencePortraitFaceUpVector = zeroReferencePortraitUpFaceUpVector;
				accel.ZeroReferencePortraitAngle = zeroReferencePortraitUpAngle;
				// Keeps the button highlight in step with the flag for the new orientation.
				if(isEnabledDic[accel.BaseOrientation])
				{
					GetComponent<ZeroReferenceButtonScript>().SetState(true);
				}
				else
				{
					GetComponent<ZeroReferenceButtonScript>().SetState(false);
				}
			}
			else if(orientation == "PortraitDown")
			{
				// Mirrors the PortraitUp branch using the down-side cache; the shared face-up and
				// angle slots on Accel3D receive the down-side values.
				accel.ZeroReferencePortraitDownVector = zeroReferencePortraitDownVector;
				accel.ZeroReferencePortraitFaceUpVector = zeroReferencePortraitDownFaceUpVector;
				accel.ZeroReferencePortraitAngle = zeroReferencePortraitDownAngle;
				if(isEnabledDic[accel.BaseOrientation])
				{
					GetComponent<ZeroReferenceButtonScript>().SetState(true);
				}
				else
				{
					GetComponent<ZeroReferenceButtonScript>().SetState(false);
				}
			}

		}
	}
	
	public void OnClick()
	{
		// The click is ignored while a modal window is open. This also applies when AdsOnClick or
		// ContinueAfterOfAds calls in.
		if(initGameScript.WindowOpen)
		{
			return;
		}

		OrientationLockButtonScript orientationLockButtonScript = OrientationLockButton.GetComponent<OrientationLockButtonScript>();
		// The lock button's own click handler runs first only when that button reports enabled and
		// this reference is about to be switched on.
		if(orientationLockButtonScript.IsEnabled && isEnabledDic[accel.BaseOrientation] == false)
		{
			orientationLockButtonScript.OnClick();
		}
	
		// The flag toggled belongs to the base orientation, but the capture below branches on the
		// current Orientation, so a face-up device can still set a portrait reference.
		isEnabledDic[accel.BaseOrientation] = !isEnabledDic[accel.BaseOrientation];
		
		// If Orientation is none of the three handled values, the flag is still turned on and
		// saved with no vectors captured.
		if(isEnabledDic[accel.BaseOrientation])
		{
			if(accel.Orientation == "PortraitUp")
			{
				// The averaged reading becomes the portrait-up reference. A -90 degree turn about
				// the Y axis keeps the y component and rotates x and z a quarter turn to form the
				// face-up companion; this is the inverse of the +90 turn used in the face-up
				// capture.
				accel.ZeroReferencePortraitUpVector = accel.CalibrateAverageAccel;
				Quaternion rotate = Quaternion.AngleAxis(-90f, Vector3.up);
				accel.ZeroReferencePortraitFaceUpVector = rotate * accel.CalibrateAverageAccel;
				
				zeroReferencePortraitUpVector = accel.ZeroReferencePortraitUpVector;
				zeroReferencePortraitUpFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
				zeroReferencePortraitDownVector = Vector3.zero;
				zeroReferencePortraitDownFaceUpVector = Vector3.zero;
				zeroReferencePortraitDownAngle = Vector3.zero;
				// Enabling one side always disables and zeroes the other, so at most one reference
				// is active.
				isEnabledDic["PortraitDown"] = false;
				Vector3 angle = Vector3.zero;
				// Each angle is the unsigned angle, 0 to 180 degrees, between the reference
				// projected onto an axis plane and a fixed axis. For a reading of (0,-1,0), z is
				// 90 against left and x is 180 against up. The PortraitUp branch of SetState must
				// use the same formulas.
				angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, accel.ZeroReferencePortraitUpVector.y,0f), Vector3.left);
				angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitUpVector.y, accel.ZeroReferencePortraitUpVector.z), Vector3.up);
				angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, 0f, accel.ZeroReferencePortraitUpVector.z), Vector3.left);
				zeroReferencePortraitUpAngle = angle;
				accel.ZeroReferencePortraitAngle = angle;
				referenceOrientation = "PortraitUp";
			}
			else if(accel.Orientation == "PortraitDown")
			{
				accel.ZeroReferencePortraitDownVector = accel.CalibrateAverageAccel;
				// An axis of down with -90 degrees is the same turn as up with +90, so the down
				// side rotates opposite to the up side.
				Quaternion rotate = Quaternion.AngleAxis(-90f, Vector3.down);
				accel.ZeroReferencePortraitFaceUpVector = rotate * accel.CalibrateAverageAccel;
				
				zeroReferencePortraitUpVector = Vector3.zero;
				zeroReferencePortraitUpFaceUpVector = Vector3.zero;
				zeroReferencePortraitDownVector = accel.ZeroReferencePortraitDownVector;
				zeroReferencePortraitDownFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
				zeroReferencePortraitUpAngle = Vector3.zero;
				isEnabledDic["PortraitUp"] = false;
				Vector3 angle = Vector3.zero;
				// Down-side angles are measured against right, right and forward; the PortraitDown
				// branch of SetState repeats these formulas.
				angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, accel.ZeroReferencePortraitDownVector.y,0f), Vector3.right);
				angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitDownVector.y, accel.ZeroReferencePortraitDownVector.z), Vector3.right);
				angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, 0f, accel.ZeroReferencePortraitDownVector.z), Vector3.forward);
				zeroReferencePortraitDownAngle = angle;
				accel.ZeroReferencePortraitAngle = angle;
				referenceOrientation = "PortraitDown";
			}
			else if(accel.Orientation == "FaceUp")
			{
				if(accel.BaseOrientation == "PortraitUp")
				{
					// The face-up capture is stored the other way round: the reading becomes the
					// face-up vector, and the portrait vector is derived from it. BaseOrientation
					// chooses the side, and if it is neither portrait, nothing is captured.
					accel.ZeroReferencePortraitFaceUpVector = accel.CalibrateAverageAccel;
					Quaternion rotate = Quaternion.AngleAxis(90f, Vector3.up);
					accel.ZeroReferencePortraitUpVector = rotate * accel.CalibrateAverageAccel;
					
					zeroReferencePortraitUpVector = accel.ZeroReferencePortraitUpVector;
					zeroReferencePortraitUpFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
					zeroReferencePortraitDownVector = Vector3.zero;
					zeroReferencePortraitDownFaceUpVector = Vector3.zero;
					zeroReferencePortraitDownAngle = Vector3.zero;
					isEnabledDic["PortraitDown"] = false;
					Vector3 angle = Vector3.zero;
					angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, accel.ZeroReferencePortraitUpVector.y,0f), Vector3.left);
					// Unlike the plain PortraitUp capture, the x and y angles here are measured
					// against right and forward, matching the PortraitUpFaceUp branch of SetState.
					angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitUpVector.y, accel.ZeroReferencePortraitUpVector.z), Vector3.right);
					angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, 0f, accel.ZeroReferencePortraitUpVector.z), Vector3.forward);
					zeroReferencePortraitUpAngle = angle;
					accel.ZeroReferencePortraitAngle = angle;
					referenceOrientation = "PortraitUpFaceUp";
				}
				else if(accel.BaseOrientation == "PortraitDown")
				{
					accel.ZeroReferencePortraitFaceUpVector = accel.CalibrateAverageAccel;
					Quaternion rotate = Quaternion.AngleAxis(90f, Vector3.down);
					accel.ZeroReferencePortraitDownVector = rotate * accel.CalibrateAverageAccel;
					
					zeroReferencePortraitUpVector = Vector3.zero;
					zeroReferencePortraitUpFaceUpVector = Vector3.zero;
					zeroReferencePortraitDownVector = accel.ZeroReferencePortraitDownVector;
					zeroReferencePortraitDownFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
					zeroReferencePortraitUpAngle = Vector3.zero;
					isEnabledDic["PortraitUp"] = false;
					Vector3 angle = Vector3.zero;
					angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, accel.ZeroReferencePortraitDownVector.y,0f), Vector3.right);
					angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitDownVector.y, accel.ZeroReferencePortraitDownVector.z), Vector3.right);
					// The y angle is measured against back here, matching the PortraitDownFaceUp
					// branch of SetState.
					angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, 0f, accel.ZeroReferencePortraitDownVector.z), Vector3.back);
					zeroReferencePortraitDownAngle = angle;
					accel.ZeroReferencePortraitAngle = angle;
					referenceOrientation = "PortraitDownFaceUp";
				}
			}

		}
		else
		{
			// Switching off clears every reference and both flags, not only the one that was
			// toggled.
			accel.ZeroReferencePortraitUpVector = Vector3.zero;
			accel.ZeroReferencePortraitDownVector = Vector3.zero;
			accel.ZeroReferencePortraitFaceUpVector = Vector3.zero;
			accel.ZeroReferencePortraitVector = Vector3.zero;
			accel.ZeroReferencePortraitAngle = Vector3.zero;
			isEnabledDic["PortraitUp"] = false;
			isEnabledDic["PortraitDown"] = false;
			zeroReferencePortraitUpVector = Vector3.zero;
			zeroReferencePortraitDownVector = Vector3.zero;
			zeroReferencePortraitUpFaceUpVector = Vector3.zero;
			zeroReferencePortraitDownFaceUpVector = Vector3.zero;
			zeroReferencePortraitUpAngle = Vector3.zero;
			zeroReferencePortraitDownAngle = Vector3.zero;
			referenceOrientation = string.Empty;
		}
		
		// Every toggle is saved. Clearing orientation makes the next Update re-push the vectors
		// and refresh the button.
		SaveState();
		orientation = string.Empty;
	}
	
	/// <summary>
	/// Clears all references and flags unconditionally, then saves. It skips the WindowOpen check
	/// and the lock button step.
	/// </summary>
	public void ResetState()
	{
		accel.ZeroReferencePortraitUpVector = Vector3.zero;
		accel.ZeroReferencePortraitDownVector = Vector3.zero;
		accel.ZeroReferencePortraitFaceUpVector = Vector3.zero;
		accel.ZeroReferencePortraitVector = Vector3.zero;
		accel.ZeroReferencePortraitAngle = Vector3.zero;
		isEnabledDic["PortraitUp"] = false;
		isEnabledDic["PortraitDown"] = false;
		zeroReferencePortraitUpVector = Vector3.zero;
		zeroReferencePortraitDownVector = Vector3.zero;
		zeroReferencePortraitUpFaceUpVector = Vector3.zero;
		zeroReferencePortraitDownFaceUpVector = Vector3.zero;
		zeroReferencePortraitUpAngle = Vector3.zero;
		zeroReferencePortraitDownAngle = Vector3.zero;
		referenceOrientation = string.Empty;
		
		SaveState();
		orientation = string.Empty;
	}
	
	/// <summary>
	/// Rebuilds the cached copies, flags and angles from vectors already present on Accel3D,
	/// choosing the side by referenceOrientation. An empty or unrecognised value changes nothing.
	/// Nothing is saved and orientation is not reset, so Update pushes the cache only on its next
	/// orientation change.
	/// </summary>
	public void SetState()
	{
		if(referenceOrientation == "PortraitUp")
		{
			zeroReferencePortraitUpVector = accel.ZeroReferencePortraitUpVector;
			zeroReferencePortraitUpFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
			zeroReferencePortraitDownVector = Vector3.zero;
			zeroReferencePortraitDownFaceUpVector = Vector3.zero;
			zeroReferencePortraitDownAngle = Vector3.zero;
			isEnabledDic["PortraitUp"] = true;
			isEnabledDic["PortraitDown"] = false;
			Vector3 angle = Vector3.zero;
			angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, accel.ZeroReferencePortraitUpVector.y,0f), Vector3.left);
			angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitUpVector.y, accel.ZeroReferencePortraitUpVector.z), Vector3.up);
			angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, 0f, accel.ZeroReferencePortraitUpVector.z), Vector3.left);
			zeroReferencePortraitUpAngle = angle;
			accel.ZeroReferencePortraitAngle = angle;
		}
		else if(referenceOrientation == "PortraitDown")
		{
			zeroReferencePortraitUpVector = Vector3.zero;
			zeroReferencePortraitUpFaceUpVector = Vector3.zero;
			zeroReferencePortraitDownVector = accel.ZeroReferencePortraitDownVector;
			zeroReferencePortraitDownFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
			zeroReferencePortraitUpAngle = Vector3.zero;
			isEnabledDic["PortraitUp"] = false;
			isEnabledDic["PortraitDown"] = true;
			Vector3 angle = Vector3.zero;
			angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, accel.ZeroReferencePortraitDownVector.y,0f), Vector3.right);
			angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitDownVector.y, accel.ZeroReferencePortraitDownVector.z), Vector3.right);
			angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, 0f, accel.ZeroReferencePortraitDownVector.z), Vector3.forward);
			zeroReferencePortraitDownAngle = angle;
			accel.ZeroReferencePortraitAngle = angle;
		}
		else if(referenceOrientation == "PortraitUpFaceUp")
		{
			zeroReferencePortraitUpVector = accel.ZeroReferencePortraitUpVector;
			zeroReferencePortraitUpFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
			zeroReferencePortraitDownVector = Vector3.zero;
			zeroReferencePortraitDownFaceUpVector = Vector3.zero;
			zeroReferencePortraitDownAngle = Vector3.zero;
			isEnabledDic["PortraitUp"] = true;
			isEnabledDic["PortraitDown"] = false;
			Vector3 angle = Vector3.zero;
			angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, accel.ZeroReferencePortraitUpVector.y,0f), Vector3.left);
			angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitUpVector.y, accel.ZeroReferencePortraitUpVector.z), Vector3.right);
			angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitUpVector.x, 0f, accel.ZeroReferencePortraitUpVector.z), Vector3.forward);
			zeroReferencePortraitUpAngle = angle;
			accel.ZeroReferencePortraitAngle = angle;			
		}
		else if(referenceOrientation == "PortraitDownFaceUp")
		{
			zeroReferencePortraitUpVector = Vector3.zero;
			zeroReferencePortraitUpFaceUpVector = Vector3.zero;
			zeroReferencePortraitDownVector = accel.ZeroReferencePortraitDownVector;
			zeroReferencePortraitDownFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
			zeroReferencePortraitUpAngle = Vector3.zero;
			isEnabledDic["PortraitUp"] = false;
			isEnabledDic["PortraitDown"] = true;
			Vector3 angle = Vector3.zero;
			angle.z = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, accel.ZeroReferencePortraitDownVector.y,0f), Vector3.right);
			angle.x = Vector3.Angle(new Vector3(0f, accel.ZeroReferencePortraitDownVector.y, accel.ZeroReferencePortraitDownVector.z), Vector3.right);
			angle.y = Vector3.Angle(new Vector3(accel.ZeroReferencePortraitDownVector.x, 0f, accel.ZeroReferencePortraitDownVector.z), Vector3.back);
			zeroReferencePortraitDownAngle = angle;
			accel.ZeroReferencePortraitAngle = angle;			
		}
	}
	
	/// <summary>
	/// Persists the vectors held by Accel3D rather than the cached copies, together with both flags
	/// and referenceOrientation, then writes the saved state.
	/// </summary>
	private void SaveState()
	{
		GameStateManager.Saved2Game.ZeroReferencePortraitUpVector = accel.ZeroReferencePortraitUpVector;
		GameStateManager.Saved2Game.ZeroReferencePortraitDownVector = accel.ZeroReferencePortraitDownVector;
		GameStateManager.Saved2Game.ZeroReferencePortraitFaceUpVector = accel.ZeroReferencePortraitFaceUpVector;
		GameStateManager.Saved2Game.IsEnabledRefPortraitUp = isEnabledDic["PortraitUp"];
		GameStateManager.Saved2Game.IsEnabledRefPortraitDown = isEnabledDic["PortraitDown"];
		GameStateManager.Saved2Game.VerticalReferenceOrientation = referenceOrientation;
		GameStateManager.SaveGame2State();
	}
	
	/// <summary>
	/// The checks run in order. A bought game clicks freely, and a reference that is on can always
	/// be switched off. Otherwise each click spends one credit. With no credits left, the ads panel
	/// opens and receives this script as the action to continue.
	/// </summary>
	public void AdsOnClick()
	{
		if(initGameScript.WindowOpen)
		{
			return;
		}
		if(BoughtStateManager.BoughtGame.Bought)
		{
			OnClick();
		}
		else if(isEnabledDic[accel.BaseOrientation])
		{
			OnClick();
		}
		else if(BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount>0)
		{
			BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount--;
			OnClick();
		}
		else
		{
			// WindowOpen is set before the panel is shown; while it stays true, OnClick and
			// AdsOnClick do nothing.
			initGameScript.WindowOpen = true;
			BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().SetIContinueAction(this);
			BoughtOrAdsPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// The IContinueAction callback goes straight to OnClick, which still returns early if
	/// WindowOpen is true at that point.
	/// </summary>
	public void ContinueAfterOfAds()
	{
		OnClick();
	}
}
