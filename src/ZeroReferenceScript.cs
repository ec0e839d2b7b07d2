/*
 * Captures, caches and applies an accelerometer zero reference for the two landscape sides,
 * sharing it with the Accel3D component on the "InitGame" object. OnClick toggles the reference
 * for the current BaseOrientation. Turning it on captures CalibrateAverageAccel, derives the
 * paired landscape or face-up vector by a 90° rotation about the x axis, computes three plane
 * angles and clears the other side. Turning it off zeroes everything. Update pushes the cached
 * vectors for a side back into accel whenever BaseOrientation changes, SetState rebuilds the cache
 * from accel, and SaveState persists to GameStateManager. AdsOnClick charges a credit or opens the
 * ads panel before enabling, unless the game is bought.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZeroReferenceScript : MonoBehaviour, IContinueAction
{
    /// <summary>
    /// Holds the BoughtOrAdsPanelScript whose CreditCount pays for enabling, and the panel shown
    /// when no credit is left.
    /// </summary>
    public GameObject BoughtOrAdsPanel;
    /// <summary>
    /// When the reference is about to be turned on while this button's OrientationLockButtonScript
    /// reports IsEnabled, that script's OnClick is invoked first.
    /// </summary>
    public Button OrientationLockButton;

    /// <summary>
    /// Holds "LandscapeLeft", "LandscapeRight", "LandLeftFaceUp", "LandRightFaceUp" or empty,
    /// naming the pose of the last capture, and selects the branch in SetState.
    /// </summary>
    private string referenceOrientation;

    private Accel3D accel;

    private InitGame initGameScript;

    /// <summary>
    /// Per-side caches. At most one side is nonzero, because enabling one side zeroes the other
    /// side's cache and disabling zeroes both.
    /// </summary>
    private Vector3 zeroReferenceLandscapeLeftVector;
    private Vector3 zeroReferenceLandscapeRightVector;

    private Vector3 zeroReferenceLandLeftFaceUpVector;
    private Vector3 zeroReferenceLandRightFaceUpVector;

    /// <summary>
    /// Angles in degrees from Vector3.Angle, so each component lies in 0..180.
    /// </summary>
    private Vector3 zeroReferenceLandscapeLeftAngle;
    private Vector3 zeroReferenceLandscapeRightAngle;

    /// <summary>
    /// Keyed by orientation names and indexed directly with "LandscapeLeft", "LandscapeRight" and
    /// accel.BaseOrientation. It must be assigned with those keys before use, and a missing key
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, bool> isEnabledDic;

    /// <summary>
    /// Last BaseOrientation handled by Update. Setting it to empty forces the cache to be reapplied
    /// on the next frame.
    /// </summary>
    private string orientation;
    
    /// <summary>
    /// SetState branches on this value, so it must be set before SetState is called.
    /// </summary>
    public string ReferenceOrientation
    {
        set
        {
            referenceOrientation = value;
        }
        get
        {
            return referenceOrientation;
        }
    }

    /// <summary>
    /// Start never creates the dictionary, so it has to be supplied through this setter.
    /// </summary>
    public Dictionary<string, bool> IsEnabledDic
    {
        set
        {
            isEnabledDic = value;
        }
        get
        {
            return isEnabledDic;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // Both components come from the object named "InitGame". If that object is absent,
        // GetComponent on the null result throws.
        accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
        // Empty never equals a real BaseOrientation, so the first Update always applies the cache.
        orientation = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        // Acts only on a change of BaseOrientation. Values other than the two landscape names only
        // update the tracker and leave accel untouched.
        if (orientation != accel.BaseOrientation)
        {
            orientation = accel.BaseOrientation;

            if (orientation == "LandscapeLeft")
            {
                // Only the left vector, the shared face-up vector and the shared angle are
                // written, so accel's right vector keeps whatever it held.
                accel.ZeroReferenceLandscapeLeftVector = zeroReferenceLandscapeLeftVector;
                accel.ZeroReferenceLandscapeFaceUpVector = zeroReferenceLandLeftFaceUpVector;
                accel.ZeroReferenceLandscapeAngle = zeroReferenceLandscapeLeftAngle;

                // The button state follows this side's flag. ZeroReferenceButtonScript must be on
                // the same object.
                if (isEnabledDic[accel.BaseOrientation]) 
                {
                    GetComponent<ZeroReferenceButtonScript>().SetState(true);
                }
                else
                {
                    GetComponent<ZeroReferenceButtonScript>().SetState(false);
                }
            }
            else if (orientation == "LandscapeRight")
            {
                // Mirror of the left branch, writing the right vector and leaving accel's left
                // vector as it was.
                accel.ZeroReferenceLandscapeRightVector = zeroReferenceLandscapeRightVector;
                accel.ZeroReferenceLandscapeFaceUpVector = zeroReferenceLandRightFaceUpVector;
                accel.ZeroReferenceLandscapeAngle = zeroReferenceLandscapeRightAngle;

                if (isEnabledDic[accel.BaseOrientation])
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
        // Clicks are ignored while another window is open.
        if (initGameScript.WindowOpen)
        {
            return;
        }

        OrientationLockButtonScript orientationLockScript = OrientationLockButton.GetComponent<OrientationLockButtonScript>();
        if (orientationLockScript.IsEnabled && !isEnabledDic[accel.BaseOrientation])
        {
            orientationLockScript.OnClick();
        }

        // Flips the flag for the base side, but the capture below keys off accel.Orientation, the
        // live pose. If that pose matches none of the three names, the flag turns on with nothing
        // captured and referenceOrientation keeps its old value.
        isEnabledDic[accel.BaseOrientation] = !isEnabledDic[accel.BaseOrientation];
        if (isEnabledDic[accel.BaseOrientation] == true)
        {
            if (accel.Orientation == "LandscapeLeft")
            {
                accel.ZeroReferenceLandscapeLeftVector = accel.CalibrateAverageAccel;
                // Rotating −90° about x maps the landscape reading into the face-up frame, e.g.
                // (0, −1, 0) becomes (0, 0, 1).
                Quaternion quat = Quaternion.AngleAxis(-90, Vector3.right);
                accel.ZeroReferenceLandscapeFaceUpVector = quat *  accel.CalibrateAverageAccel;

                zeroReferenceLandscapeLeftVector = accel.ZeroReferenceLandscapeLeftVector;
                zeroReferenceLandLeftFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
                // Clears the other side so only one reference stays active.
                zeroReferenceLandscapeRightVector = Vector3.zero;
                zeroReferenceLandRightFaceUpVector = Vector3.zero;
                zeroReferenceLandscapeRightAngle = Vector3.zero;
                isEnabledDic["LandscapeRight"] = false;

                
                Vector3 angle = Vector3.zero;
                // Each component is the angle between the capture projected onto one plane and an
                // axis: z uses the x–y projection against up, x uses y–z against up, and y uses
                // x–z against forward. For a capture of (0.6, 0.8, 0), z = acos(0.8) ≈ 36.87, x =
                // 0 and y = 90.
                angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, accel.ZeroReferenceLandscapeLeftVector.y, 0), Vector3.up);
                angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeLeftVector.y, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.up);
                angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, 0, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
                zeroReferenceLandscapeLeftAngle = angle;
                accel.ZeroReferenceLandscapeAngle = angle;
                
                // Lets SetState choose the matching rebuild later.
                referenceOrientation = "LandscapeLeft";
            }
            else if (accel.Orientation == "LandscapeRight")
            {
                // −90° about left is the same rotation as +90° about right. Angles on this side
                // are measured against down and back, the negated axes.
                accel.ZeroReferenceLandscapeRightVector = accel.CalibrateAverageAccel;
                Quaternion quat = Quaternion.AngleAxis(-90, Vector3.left);
                accel.ZeroReferenceLandscapeFaceUpVector = quat *  accel.CalibrateAverageAccel;

                zeroReferenceLandscapeLeftVector = Vector3.zero;
                zeroReferenceLandLeftFaceUpVector = Vector3.zero;
                zeroReferenceLandscapeRightVector = accel.ZeroReferenceLandscapeRightVector;
                zeroReferenceLandRightFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
                zeroReferenceLandscapeLeftAngle = Vector3.zero;
                isEnabledDic["LandscapeLeft"] = false;

                
                Vector3 angle = Vector3.zero;
                angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, accel.ZeroReferenceLandscapeRightVector.y, 0), Vector3.down);
                angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeRightVector.y, accel.ZeroReferenceLandscapeRightVector.z), Vector3.down);
                angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, 0, accel.ZeroReferenceLandscapeRightVector.z), Vector3.back);
                zeroReferenceLandscapeRightAngle = angle;
                accel.ZeroReferenceLandscapeAngle = angle;
                
                referenceOrientation = "LandscapeRight";
            }
            else if (accel.Orientation == "FaceUp")
            {
                // In face-up pose the base side chooses the branch. The face-up reading is stored
                // as is, and the landscape vector is derived with the inverse rotation, e.g. (0,
                // 0, 1) becomes (0, −1, 0). If the base is neither landscape name, nothing is
                // captured.
                if (accel.BaseOrientation == "LandscapeLeft")
                {
                    accel.ZeroReferenceLandscapeFaceUpVector = accel.CalibrateAverageAccel;
                    Quaternion quat = Quaternion.AngleAxis(90, Vector3.right);
                    accel.ZeroReferenceLandscapeLeftVector = quat * accel.CalibrateAverageAccel;

                    zeroReferenceLandscapeLeftVector = accel.ZeroReferenceLandscapeLeftVector;
                    zeroReferenceLandLeftFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
                    zeroReferenceLandscapeRightVector = Vector3.zero;
                    zeroReferenceLandRightFaceUpVector = Vector3.zero;
                    zeroReferenceLandscapeRightAngle = Vector3.zero;
                    isEnabledDic["LandscapeRight"] = false;


                    Vector3 angle = Vector3.zero;
                    angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, accel.ZeroReferenceLandscapeLeftVector.y, 0), Vector3.up);
                    // In this face-up capture the x angle is measured against forward rather than
                    // up, and SetState repeats the same choice for "LandLeftFaceUp".
                    angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeLeftVector.y, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
                    angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, 0, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
                    zeroReferenceLandscapeLeftAngle = angle;
                    accel.ZeroReferenceLandscapeAngle = angle;

                    referenceOrientation = "LandLeftFaceUp";
                }
                else if (accel.BaseOrientation == "LandscapeRight")
                {
                    accel.ZeroReferenceLandscapeFaceUpVector = accel.CalibrateAverageAccel;
                    Quaternion quat = Quaternion.AngleAxis(90, Vector3.left);
                    accel.ZeroReferenceLandscapeRightVector = quat * accel.CalibrateAverageAccel;

                    zeroReferenceLandscapeLeftVector = Vector3.zero;
                    zeroReferenceLandLeftFaceUpVector = Vector3.zero;
                    zeroReferenceLandscapeRightVector = accel.ZeroReferenceLandscapeRightVector;
                    zeroReferenceLandRightFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
                    zeroReferenceLandscapeLeftAngle = Vector3.zero;
                    isEnabledDic["LandscapeLeft"] = false;


                    Vector3 angle = Vector3.zero;
                    angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, accel.ZeroReferenceLandscapeRightVector.y, 0), Vector3.down);
                    angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeRightVector.y, accel.ZeroReferenceLandscapeRightVector.z), Vector3.down);
                    angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, 0, accel.ZeroReferenceLandscapeRightVector.z), Vector3.back);
                    zeroReferenceLandscapeRightAngle = angle;
                    accel.ZeroReferenceLandscapeAngle = angle;

                    referenceOrientation = "LandRightFaceUp";
                }
            }
        }
        else 
        {
            // Turning off clears all of accel's reference values, including
            // ZeroReferenceLandscapeVector, and drops both flags whichever side was on.
            accel.ZeroReferenceLandscapeLeftVector = Vector3.zero;
            accel.ZeroReferenceLandscapeRightVector = Vector3.zero;
            accel.ZeroReferenceLandscapeFaceUpVector = Vector3.zero;
            accel.ZeroReferenceLandscapeVector = Vector3.zero;
            accel.ZeroReferenceLandscapeAngle = Vector3.zero;
            isEnabledDic["LandscapeLeft"] = false;
            isEnabledDic["LandscapeRight"] = false;

            zeroReferenceLandscapeLeftVector = Vector3.zero;
            zeroReferenceLandLeftFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeRightVector = Vector3.zero;
            zeroReferenceLandRightFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeLeftAngle = Vector3.zero;
            zeroReferenceLandscapeRightAngle = Vector3.zero;

            referenceOrientation = string.Empty;
        }
        // The save runs after every toggle. Emptying orientation makes Update reapply the cache
        // and refresh the button on the next frame.
        SaveState();
        orientation = string.Empty;
    }

    /// <summary>
    /// Performs the same clearing as turning the reference off, but unconditionally, without the
    /// WindowOpen check, and persists the result.
    /// </summary>
    public void ResetState()
    {
        accel.ZeroReferenceLandscapeLeftVector = Vector3.zero;
        accel.ZeroReferenceLandscapeRightVector = Vector3.zero;
        accel.ZeroReferenceLandscapeFaceUpVector = Vector3.zero;
        accel.ZeroReferenceLandscapeVector = Vector3.zero;
        accel.ZeroReferenceLandscapeAngle = Vector3.zero;
        isEnabledDic["LandscapeLeft"] = false;
        isEnabledDic["LandscapeRight"] = false;

        zeroReferenceLandscapeLeftVector = Vector3.zero;
        zeroReferenceLandLeftFaceUpVector = Vector3.zero;
        zeroReferenceLandscapeRightVector = Vector3.zero;
        zeroReferenceLandRightFaceUpVector = Vector3.zero;
        zeroReferenceLandscapeLeftAngle = Vector3.zero;
        zeroReferenceLandscapeRightAngle = Vector3.zero;

        referenceOrientation = string.Empty;
        SaveState();
        orientation = string.Empty;
    }

    /// <summary>
    /// Rebuilds the cache, both flags and the angle from vectors already held by accel, according
    /// to referenceOrientation. Those vectors and that value must be set first. An empty or unknown
    /// value changes nothing, and nothing is saved or reapplied here.
    /// </summary>
    public void SetState()
    {
        if (referenceOrientation == "LandscapeLeft")
        {
            zeroReferenceLandscapeLeftVector = accel.ZeroReferenceLandscapeLeftVector;
            zeroReferenceLandLeftFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
            zeroReferenceLandscapeRightVector = Vector3.zero;
            zeroReferenceLandRightFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeRightAngle = Vector3.zero;
            isEnabledDic["LandscapeLeft"] = true;
            isEnabledDic["LandscapeRight"] = false;


            Vector3 angle = Vector3.zero;
            angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, accel.ZeroReferenceLandscapeLeftVector.y, 0), Vector3.up);
            angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeLeftVector.y, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.up);
            angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, 0, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
            zeroReferenceLandscapeLeftAngle = angle;
            accel.ZeroReferenceLandscapeAngle = angle;
        }
        else if (referenceOrientation == "LandscapeRight")
        {
            zeroReferenceLandscapeLeftVector = Vector3.zero;
            zeroReferenceLandLeftFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeRightVector = accel.ZeroReferenceLandscapeRightVector;
            zeroReferenceLandRightFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
            zeroReferenceLandscapeLeftAngle = Vector3.zero;
            isEnabledDic["LandscapeLeft"] = false;
            isEnabledDic["LandscapeRight"] = true;


            Vector3 angle = Vector3.zero;
            angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, accel.ZeroReferenceLandscapeRightVector.y, 0), Vector3.down);
            angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeRightVector.y, accel.ZeroReferenceLandscapeRightVector.z), Vector3.down);
            angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, 0, accel.ZeroReferenceLandscapeRightVector.z), Vector3.back);
            zeroReferenceLandscapeRightAngle = angle;
            accel.ZeroReferenceLandscapeAngle = angle;
        }
        else if (referenceOrientation == "LandLeftFaceUp")
        {
            zeroReferenceLandscapeLeftVector = accel.ZeroReferenceLandscapeLeftVector;
            zeroReferenceLandLeftFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
            zeroReferenceLandscapeRightVector = Vector3.zero;
            zeroReferenceLandRightFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeRightAngle = Vector3.zero;
            isEnabledDic["LandscapeLeft"] = true;
            isEnabledDic["LandscapeRight"] = false;


            Vector3 angle = Vector3.zero;
            angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, accel.ZeroReferenceLandscapeLeftVector.y, 0), Vector3.up);
            angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeLeftVector.y, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
            angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeLeftVector.x, 0, accel.ZeroReferenceLandscapeLeftVector.z), Vector3.forward);
            zeroReferenceLandscapeLeftAngle = angle;
            accel.ZeroReferenceLandscapeAngle = angle;
        }
        else if (referenceOrientation == "LandRightFaceUp")
        {
            zeroReferenceLandscapeLeftVector = Vector3.zero;
            zeroReferenceLandLeftFaceUpVector = Vector3.zero;
            zeroReferenceLandscapeRightVector = accel.ZeroReferenceLandscapeRightVector;
            zeroReferenceLandRightFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
            zeroReferenceLandscapeLeftAngle = Vector3.zero;
            isEnabledDic["LandscapeLeft"] = false;
            isEnabledDic["LandscapeRight"] = true;


            Vector3 angle = Vector3.zero;
            angle.z = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, accel.ZeroReferenceLandscapeRightVector.y, 0), Vector3.down);
            angle.x = Vector3.Angle(new Vector3(0, accel.ZeroReferenceLandscapeRightVector.y, accel.ZeroReferenceLandscapeRightVector.z), Vector3.down);
            angle.y = Vector3.Angle(new Vector3(accel.ZeroReferenceLandscapeRightVector.x, 0, accel.ZeroReferenceLandscapeRightVector.z), Vector3.back);
            zeroReferenceLandscapeRightAngle = angle;
            accel.ZeroReferenceLandscapeAngle = angle;
        }
    }

    /// <summary>
    /// Copies accel's three vectors, not the local cache, plus both flags and referenceOrientation
    /// into GameStateManager.Saved2Game, then writes it. Angles are not stored, since SetState
    /// recomputes them from the vectors.
    /// </summary>
    private void SaveState()
    {
        GameStateManager.Saved2Game.ZeroReferenceLandscapeLeftVector = accel.ZeroReferenceLandscapeLeftVector;
        GameStateManager.Saved2Game.ZeroReferenceLandscapeRightVector = accel.ZeroReferenceLandscapeRightVector;
        GameStateManager.Saved2Game.ZeroReferenceLandscapeFaceUpVector = accel.ZeroReferenceLandscapeFaceUpVector;
        GameStateManager.Saved2Game.IsEnabledRefLandscapeLeft = isEnabledDic["LandscapeLeft"];
        GameStateManager.Saved2Game.IsEnabledRefLandscapeRight = isEnabledDic["LandscapeRight"];
        GameStateManager.Saved2Game.ReferenceOrientation = referenceOrientation;
        GameStateManager.SaveGame2State();
    }

    /// <summary>
    /// Enabling costs one credit unless the game is bought, while turning off is always free. With
    /// CreditCount 2, a click leaves 1 and toggles on. With 0, it opens the panel, registers this
    /// object for the callback and sets WindowOpen, which blocks further clicks here and in
    /// OnClick.
    /// </summary>
    public void AdsOnClick()
    {
        if (initGameScript.WindowOpen == true)
        {
            return;
        }

        if (BoughtStateManager.BoughtGame.Bought == true)
        {
            OnClick();
            return;
        }

        if (isEnabledDic[accel.BaseOrientation] == false)
        {
            if (BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount > 0)
            {
                BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().CreditCount--;
                OnClick();
            }
            else
            {
                initGameScript.WindowOpen = true;
                BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().SetIContinueAction(this);
                BoughtOrAdsPanel.SetActive(true);
            }
        }
        else
        {
            OnClick();
        }
    }
    
    /// <summary>
    /// OnClick returns early while WindowOpen is true, so that flag must be cleared before this
    /// callback runs for the toggle to happen.
    /// </summary>
    public void ContinueAfterOfAds()
    {
        OnClick();
    }
}
