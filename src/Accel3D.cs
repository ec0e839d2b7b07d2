/*
 * Smooths the accelerometer into a gravity direction each frame, corrects it with a calibration
 * rotation for the current orientation, and decides from the corrected vector which way the device
 * is held. Update runs the moving-average filter, then Calibrate, then UpdateOrientation, so each
 * frame's correction uses the orientation chosen on the previous frame. Calibration vectors come
 * in through SetCalibrate or the setters and are stored in GameStateManager.SavedGame.
 * Zero-reference vectors come in only through setters. Which orientations may be chosen depends on
 * SavedGame.OrientationType, read in Start and on every orientation update.
 */
using UnityEngine;
using Assets.Scripts.Utils;

public class Accel3D : MonoBehaviour
{	
	/// <summary>
	/// Each calibrate vector is the measured rest direction for one orientation, and its
	/// AverageAccel partner is the filtered reading rotated by it. A zero vector means not
	/// calibrated; ResetCalibrate puts every one back to zero.
	/// </summary>
	private Vector3 calibrateFaceUpVector;
	private Vector3 calibrateFaceUpAverageAccel;

	private Vector3 calibrateLandscapeLeftVector;
	private Vector3 calibrateLandscapeLeftAverageAccel;

	private Vector3 calibrateLandscapeRightVector;
	private Vector3 calibrateLandscapeRightAverageAccel;

	private Vector3 calibratePortraitUpVector;
	private Vector3 calibratePortraitUpAverageAccel;

	private Vector3 calibratePortraitDownVector;
	private Vector3 calibratePortraitDownAverageAccel;

    //Zero Reference
    private Vector3 zeroReferenceLandscapeFaceUpVector;
    /// <summary>
    /// Second-stage references, applied after the calibrate rotation to give
    /// calibrateRefAverageAccel; face-up has separate landscape and portrait versions.
    /// </summary>
    private Vector3 zeroReferencePortraitFaceUpVector;
    private Vector3 zeroReferenceLandscapeLeftVector;
    private Vector3 zeroReferenceLandscapeRightVector;
    private Vector3 zeroReferencePortraitUpVector;
    private Vector3 zeroReferencePortraitDownVector;

	/// <summary>
	/// Calibrate copies whichever zero reference it used last into these, so they keep the value
	/// from the last matching orientation.
	/// </summary>
	private Vector3 zeroReferenceLandscapeVector;
	private Vector3 zeroReferenceLandscapeAngle;

	private Vector3 zeroReferencePortraitVector;
	private Vector3 zeroReferencePortraitAngle;
	
	/// <summary>
	/// Accelerometer average with x and y negated and z kept, then rotated by calibration into
	/// calibrateAverageAccel, the vector UpdateOrientation tests.
	/// </summary>
	private Vector3 averageAcel;
	private Vector3 calibrateRefAverageAccel;
	private Vector3 calibrateAverageAccel;

	/// <summary>
	/// orientation may be FaceUp, but baseOrientation holds only landscape or portrait values, so
	/// it remembers how the device was held before it was laid flat.
	/// </summary>
	private string orientation;
	private string baseOrientation;
	private string refOrientation;
	private string refBaseOrientation;
	
	/// <summary>
	/// Window length of the moving average, in frames.
	/// </summary>
	private int sizeFilter = 30;
	
	private Vector3 filterSum = Vector3.zero;
	private Vector3 angle = Vector3.zero;

	private bool lockOrientation;
	
	/// <summary>
	/// Ring buffer of the last sizeFilter samples; posFilter is the next slot to overwrite and
	/// qSamples counts filled slots, up to sizeFilter.
	/// </summary>
	private Vector3[] filter;
	private int posFilter;
	private int qSamples;
	
	public Vector3 CalibrateFaceUpVector {
		get{ return calibrateFaceUpVector; }
		set{ calibrateFaceUpVector = value; }
	}
	
	public Vector3 CalibrateFaceUpAverageAccel {
		get{ return calibrateFaceUpAverageAccel; }
	}
	
	public Vector3 CalibrateLandscapeLeftVector {
		get{ return calibrateLandscapeLeftVector; }
		set{ calibrateLandscapeLeftVector = value; }
	}
	
	public Vector3 CalibrateLandscapeLeftAverageAccel {
		get{ return calibrateLandscapeLeftAverageAccel; }
	}
	
	public Vector3 CalibrateLandscapeRightVector {
		get{ return calibrateLandscapeRightVector; }
		set{ calibrateLandscapeRightVector = value; }
	}
	
	public Vector3 CalibrateLandscapeRightAverageAccel {
		get{ return calibrateLandscapeRightAverageAccel; }
	}
	
	public Vector3 CalibratePortraitUpVector {
		get{ return calibratePortraitUpVector; }
		set{ calibratePortraitUpVector = value; }
	}
	
	public Vector3 CalibratePortraitUpAverageAccel {
		get{ return calibratePortraitUpAverageAccel; }
	}
	
	public Vector3 CalibratePortraitDownVector {
		get{ return calibratePortraitDownVector; }
		set{ calibratePortraitDownVector = value; }
	}
	
	public Vector3 CalibratePortraitDownAverageAccel {
		get{ return calibratePortraitDownAverageAccel; }
	}
	
	public Vector3 ZeroReferenceLandscapeFaceUpVector {
		get{ return zeroReferenceLandscapeFaceUpVector; }
		set{ zeroReferenceLandscapeFaceUpVector = value; }
	}
	
	public Vector3 ZeroReferencePortraitFaceUpVector {
		get{ return zeroReferencePortraitFaceUpVector; }
		set{ zeroReferencePortraitFaceUpVector = value; }
	}
	
	public Vector3 ZeroReferenceLandscapeLeftVector {
		get{ return zeroReferenceLandscapeLeftVector; }
		set{ zeroReferenceLandscapeLeftVector = value; }
	}
	
	public Vector3 ZeroReferenceLandscapeRightVector {
		get{ return zeroReferenceLandscapeRightVector; }
		set{ zeroReferenceLandscapeRightVector = value; }
	}
	
	public Vector3 ZeroReferencePortraitUpVector {
		get{ return zeroReferencePortraitUpVector; }
		set{ zeroReferencePortraitUpVector = value; }
	}
	
	public Vector3 ZeroReferencePortraitDownVector {
		get{ return zeroReferencePortraitDownVector; }
		set{ zeroReferencePortraitDownVector = value; }
	}
	
	public Vector3 ZeroReferenceLandscapeVector {
		get{ return zeroReferenceLandscapeVector; }
		set{ zeroReferenceLandscapeVector = value; }
	}
	
	public Vector3 ZeroReferenceLandscapeAngle {
		get{ return zeroReferenceLandscapeAngle; }
		set{ zeroReferenceLandscapeAngle = value; }
	}
	
	public Vector3 ZeroReferencePortraitVector {
		get{ return zeroReferencePortraitVector; }
		set{ zeroReferencePortraitVector = value; }
	}
	
	public Vector3 ZeroReferencePortraitAngle {
		get{ return zeroReferencePortraitAngle; }
		set{ zeroReferencePortraitAngle = value; }
	}
	
	public Vector3 AverageAccel {
		get{ return averageAcel; }
	}
	
	public Vector3 CalibrateRefAverageAccel {
		get{ return calibrateRefAverageAccel; }
	}
	
	public Vector3 CalibrateAverageAccel {
		get{ return calibrateAverageAccel; }
	}

	public string Orientation {
		get{ return orientation; }
	}
	
	public string BaseOrientation {
		get{ return baseOrientation; }
	}
	
	public string RefOrientation {
		get{ return refOrientation; }
	}
	
	public string RefBaseOrientation {
		get{ return refBaseOrientation; }
	}
	
	/// <summary>
	/// Plain string comparison against the current orientation.
	/// </summary>
	public bool FaceUp {
		get{ return orientation=="FaceUp"; }
	}
	
	/// <summary>
	/// While true, UpdateOrientation returns at once, but Calibrate still runs each frame.
	/// </summary>
	public bool LockOrientation {
		set{ lockOrientation = value; }
		get{ return lockOrientation; }
	}
    
    void Start()
    {
        averageAcel = Vector3.zero;

        // The toggle types that allow landscape start in LandscapeLeft; every other type starts in
        // PortraitUp.
        if (GameStateManager.SavedGame.OrientationType == "HorizontalToggle" || GameStateManager.SavedGame.OrientationType == "AutomaticToggle")
        {
			orientation = "LandscapeLeft";
			baseOrientation = "LandscapeLeft";
			refOrientation = "LandscapeLeft";
			refBaseOrientation = "LandscapeLeft";
		}
		else
		{
			orientation = "PortraitUp";
			baseOrientation = "PortraitUp";
			refOrientation = "PortraitUp";
			refBaseOrientation = "PortraitUp";
    	}
	}
	
	/// <summary>
	/// Clears calibration and zero references in memory.
	/// </summary>
	public void ResetCalibrate() {
		calibrateFaceUpVector = Vector3.zero;
		calibrateLandscapeLeftVector = Vector3.zero;
		calibrateLandscapeRightVector = Vector3.zero;
		calibratePortraitUpVector = Vector3.zero;
		calibratePortraitDownVector = Vector3.zero;
		zeroReferenceLandscapeFaceUpVector = Vector3.zero;
		zeroReferencePortraitFaceUpVector = Vector3.zero;
		zeroReferenceLandscapeLeftVector = Vector3.zero;
		zeroReferenceLandscapeRightVector = Vector3.zero;
		zeroReferencePortraitUpVector = Vector3.zero;
		zeroReferencePortraitDownVector = Vector3.zero;
		
		// SaveCalibration stores only the five calibrate vectors, so the cleared zero references
		// are not written to the saved game.
		SaveCalibration();
	}
	
	void Update()
	{
		// Negating the average and then flipping z back gives net (-x, -y, +z) of the filtered
		// reading.
		averageAcel = -GetAverageAccel(Input.acceleration.normalized);
		averageAcel.z *= -1f;
		
		// Calibrate must run before UpdateOrientation because the orientation tests read
		// calibrateAverageAccel.
		Calibrate();
		UpdateOrientation();
	}
	
	/// <summary>
	/// Returns the running mean of the last sizeFilter samples without re-summing the buffer.
	/// </summary>
	private Vector3 GetAverageAccel(Vector3 sample)
	{
		// The buffer is only created before the first sample; after that qSamples never drops to
		// zero.
		if(qSamples == 0)
		{
			filter = new Vector3[sizeFilter];
		}

		// The sum gains the new sample and loses the one it overwrites; until the buffer wraps,
		// that slot is still zero, so nothing is lost.
		filterSum += sample - filter[posFilter];
		filter[posFilter++] = sample;
		
		// qSamples follows posFilter until it reaches sizeFilter, so early frames divide by the
		// true count: after 3 samples the mean is the sum over 3, after 30 or more it is over 30.
		if(posFilter > qSamples)
		{
			qSamples = posFilter;
		}
		
		// Wraps the write position from 30 back to 0.
		posFilter = posFilter % sizeFilter;
		
		return filterSum / qSamples;
	}
	
	/// <summary>
	/// Rotates the filtered reading by FromToRotation(calibrated rest vector, ideal axis), so the
	/// measured rest direction maps exactly onto that orientation's axis. It then applies the
	/// matching zero reference the same way to get calibrateRefAverageAccel.
	/// </summary>
	private void Calibrate()
	{
		Quaternion rotation;

		if (Orientation == "FaceUp")
		{
			// Face-up rest is mapped onto Vector3.back.
			rotation = Quaternion.FromToRotation(calibrateFaceUpVector, Vector3.back);

			calibrateFaceUpAverageAccel = rotation * averageAcel;

			calibrateAverageAccel = calibrateFaceUpAverageAccel;

			// Lying flat, the device picks its zero reference by how it was held before, which
			// baseOrientation still records.
			if(baseOrientation == "LandscapeLeft" || baseOrientation == "LandscapeRight")
			{
				rotation = Quaternion.FromToRotation(zeroReferenceLandscapeFaceUpVector, Vector3.back);

				calibrateRefAverageAccel = rotation * calibrateAverageAccel;

				// Face-up updates both the landscape and portrait zero-reference copies, unlike
				// the branches below.
				zeroReferenceLandscapeVector = zeroReferenceLandscapeFaceUpVector;
				zeroReferencePortraitVector = zeroReferenceLandscapeFaceUpVector;
			}
			else
			{
				rotation = Quaternion.FromToRotation(zeroReferencePortraitFaceUpVector, Vector3.back);
				
				calibrateRefAverageAccel = rotation * calibrateAverageAccel;
				
				zeroReferenceLandscapeVector = zeroReferencePortraitFaceUpVector;
				zeroReferencePortraitVector = zeroReferencePortraitFaceUpVector;
			}
		}
		else if (Orientation == "LandscapeLeft")
		{
			// Landscape left rest maps onto up, right onto down, portrait up onto left and
			// portrait down onto right; UpdateOrientation's y and x thresholds use these same
			// axes.
			rotation = Quaternion.FromToRotation(calibrateLandscapeLeftVector, Vector3.up);

			calibrateLandscapeLeftAverageAccel = rotation * averageAcel;

			calibrateAverageAccel = calibrateLandscapeLeftAverageAccel;

			rotation = Quaternion.FromToRotation(zeroReferenceLandscapeLeftVector, Vector3.up);
			
			calibrateRefAverageAccel = rotation * calibrateAverageAccel;
			
			// Only the landscape copy changes here; zeroReferencePortraitVector keeps its previous
			// value.
			zeroReferenceLandscapeVector = zeroReferenceLandscapeLeftVector;
		}
		else if (Orientation == "LandscapeRight")
		{
			rotation = Quaternion.FromToRotation(calibrateLandscapeRightVector, Vector3.down);

			calibrateLandscapeRightAverageAccel = rotation * averageAcel;

			calibrateAverageAccel = calibrateLandscapeRightAverageAccel;

			rotation = Quaternion.FromToRotation(zeroReferenceLandscapeRightVector, Vector3.down);
			
			calibrateRefAverageAccel = rotation * calibrateAverageAccel;
			
			zeroReferenceLandscapeVector = zeroReferenceLandscapeRightVector;
		}
		else if (Orientation == "PortraitUp")
		{
			rotation = Quaternion.FromToRotation(calibratePortraitUpVector, Vector3.left);

			calibratePortraitUpAverageAccel = rotation * averageAcel;

			calibrateAverageAccel = calibratePortraitUpAverageAccel;

			rotation = Quaternion.FromToRotation(zeroReferencePortraitUpVector, Vector3.left);
			
			calibrateRefAverageAccel = rotation * calibrateAverageAccel;
			
			zeroReferencePortraitVector = zeroReferencePortraitUpVector;
		}
		else if (Orientation == "PortraitDown")
		{
			rotation = Quaternion.FromToRotation(calibratePortraitDownVector, Vector3.right);

			calibratePortraitDownAverageAccel = rotation * averageAcel;

			calibrateAverageAccel = calibratePortraitDownAverageAccel;

			rotation = Quaternion.FromToRotation(zeroReferencePortraitDownVector, Vector3.right);
			
			calibrateRefAverageAccel = rotation * calibrateAverageAccel;
			
			zeroReferencePortraitVector = zeroReferencePortraitDownVector;
		}
	}
	
	/// <summary>
	/// Expects at least ten vectors, read as five pairs in the order face up, landscape left,
	/// landscape right, portrait up, portrait down. A pair is used only when its first vector is
	/// nonzero; otherwise that orientation keeps its current calibration.
	/// </summary>
	public void SetCalibrate(Vector3[] calibrateVectorArray)
	{
		//Calibrate FaceUp
		if(calibrateVectorArray[0].magnitude > 0)
		{
			// The two readings are summed and normalized, giving the unit vector halfway between
			// them.
			calibrateFaceUpVector = (calibrateVectorArray[0] + calibrateVectorArray[1]).normalized;
		}
		
		//Calibrate Landscape Left
		if(calibrateVectorArray[2].magnitude > 0)
		{
			// Landscape pairs drop z, and portrait pairs drop y, before averaging. Because these
			// are array elements, the caller's array is changed too. Example: (0.1,1,0.3) and
			// (-0.1,1,0.1) become (0,2,0), normalized to (0,1,0).
			calibrateVectorArray[2].z = 0;
			calibrateVectorArray[3].z = 0;
			
			calibrateLandscapeLeftVector = (calibrateVectorArray[2] + calibrateVectorArray[3]).normalized;
		}
		
		//Calibrate Landscape Right
		if(calibrateVectorArray[4].magnitude > 0)
		{
			calibrateVectorArray[4].z = 0;
			calibrateVectorArray[5].z = 0;
			
			calibrateLandscapeRightVector = (calibrateVectorArray[4] + calibrateVectorArray[5]).normalized;
		}
		
		//Calibrate Portrait Up
		if(calibrateVectorArray[6].magnitude > 0)
		{
			calibrateVectorArray[6].y = 0;
			calibrateVectorArray[7].y = 0;
			
			calibratePortraitUpVector = (calibrateVectorArray[6] + calibrateVectorArray[7]).normalized;
		}
		
		//Calibrate Portrait Down
		if(calibrateVectorArray[8].magnitude > 0)
		{
			calibrateVectorArray[8].y = 0;
			calibrateVectorArray[9].y = 0;
			
			calibratePortraitDownVector = (calibrateVectorArray[8] + calibrateVectorArray[9]).normalized;
		}
		
		// Each call writes the save, even when no pair was used.
		SaveCalibration();
	}
	
	private void SaveCalibration()
	{
		GameStateManager.SavedGame.CalibrateFaceUpVector = calibrateFaceUpVector;
		GameStateManager.SavedGame.CalibrateLandscapeLeftVector = calibrateLandscapeLeftVector;
		GameStateManager.SavedGame.CalibrateLandscapeRightVector = calibrateLandscapeRightVector;
		GameStateManager.SavedGame.CalibratePortraitUpVector = calibratePortraitUpVector;
		GameStateManager.SavedGame.CalibratePortraitDownVector = calibratePortraitDownVector;
		GameStateManager.SaveGameState();
	}
	
	/// <summary>
	/// Chooses an orientation when one axis of the calibrated vector passes 0.7071, about 1/√2,
	/// meaning it lies within 45 degrees of that axis. When no test passes, the previous
	/// orientation stays.
	/// </summary>
	private void UpdateOrientation()
	{	
		if(lockOrientation)
		{
			return;
		}
		
		// Landscape tests come first, so y wins over x; face up is only checked after all four
		// side tests fail.
		if (GameStateManager.SavedGame.OrientationType == "AutomaticToggle")
		{
			if(calibrateAverageAccel.y >= 0.7071)
			{
				orientation = "LandscapeLeft";
				baseOrientation = "LandscapeLeft";
            }
			else if(calibrateAverageAccel.y <= -0.7071)
			{
				orientation = "LandscapeRight";
				baseOrientation = "LandscapeRight";
			}
			else if(calibrateAverageAccel.x <= -0.7071)
			{
				orientation = "PortraitUp";
				baseOrientation = "PortraitUp";
			}
			else if(calibrateAverageAccel.x >= 0.7071)
			{
				orientation = "PortraitDown";
				baseOrientation = "PortraitDown";	
			}
			else if (calibrateAverageAccel.z < -0.7071 && calibrateAverageAccel.x > -0.7071 && calibrateAverageAccel.x < 0.7071 && calibrateAverageAccel.y > -0.7071 && calibrateAverageAccel.y < 0.7071)
			{
				// Needs z below -0.7071. The x and y bounds in the condition are already implied
				// by the earlier branches failing. Face-down or in-between readings match nothing,
				// and baseOrientation is not changed here.
				orientation = "FaceUp";
			}
		}
		else if (GameStateManager.SavedGame.OrientationType == "HorizontalToggle")
		{
			// Horizontal mode only switches between the two landscape orientations, and vertical
			// mode only between the two portraits; any other type never changes orientation.
			if(calibrateAverageAccel.y >= 0.7071)
			{
				orientation = "LandscapeLeft";
				baseOrientation = "LandscapeLeft";
            }
			else if(calibrateAverageAccel.y <= -0.7071)
			{
				orientation = "LandscapeRight";
				baseOrientation = "LandscapeRight";
			}
		}
		else if (GameStateManager.SavedGame.OrientationType == "VerticalToggle")
		{
			if(calibrateAverageAccel.x <= -0.7071)
			{
				orientation = "PortraitUp";
				baseOrientation = "PortraitUp";
			}
			else if(calibrateAverageAccel.x >= 0.7071)
			{
				orientation = "PortraitDown";
				baseOrientation = "PortraitDown";	
			}
		}
	}
}
