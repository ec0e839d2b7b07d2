/*
 * Moves a horizontal level bubble along world x from the tilt in Accel3D's calibrated average
 * acceleration. Each frame it measures the acceleration's angle in three axis planes and picks one
 * as the tilt, depending on how the device is held. It then subtracts the stored landscape zero
 * reference and maps the difference to a position from -1 to 1. Setting HoldDisplay freezes both
 * the bubble and the Angle values.
 */
using UnityEngine;
using Random = System.Random;

public class BubbleGyro : MonoBehaviour 
{
    public GameObject SettingsPanel;

    private Accel3D accel;

    private Vector3 angle;

    public Vector3 Angle 
    { 
        get
        {
            return angle;
        }
    }

    /// <summary>
    /// Same plane-angle calculation as Update, applied to the reference average instead of the live
    /// one; each component is 0 to 180 degrees, as Vector3.Angle returns.
    /// </summary>
    public Vector3 RefCalibratedAngle
    {
        get 
        { 
            return new Vector3()
                   {
                       z = Vector3.Angle(new Vector3(this.accel.CalibrateRefAverageAccel.x, this.accel.CalibrateRefAverageAccel.y, 0), Vector3.up), 
                       x = Vector3.Angle(new Vector3(0, this.accel.CalibrateRefAverageAccel.y, this.accel.CalibrateRefAverageAccel.z), Vector3.up), 
                       y = Vector3.Angle(new Vector3(this.accel.CalibrateRefAverageAccel.x, 0, this.accel.CalibrateRefAverageAccel.z), Vector3.forward)
                   };
        }
    }
    
    public Vector3 AverageAccel { get { return this.accel.CalibrateAverageAccel; } }
    public Vector3 RefAverageAccel { get { return this.accel.CalibrateRefAverageAccel; } }

    private Vector3 refCalibratedAngle;

    private bool holdDisplay;

    public bool HoldDisplay
    {
        get
        {
            return holdDisplay;
        }
        set
        {
            this.holdDisplay = value;
        }
    }

    // Use this for initialization
    void Start () 
    {
        this.accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
    }

    private float currentAngle;
    
    // Update is called once per frame
    void Update()
    {
        if (this.holdDisplay)
        {
            return;
        }

        //Compute the angle between the acceleration, and the elta axis to get the degree
        this.angle.z = Vector3.Angle(new Vector3(this.accel.CalibrateAverageAccel.x, this.accel.CalibrateAverageAccel.y, 0), Vector3.up);
        this.angle.x = Vector3.Angle(new Vector3(0, this.accel.CalibrateAverageAccel.y, this.accel.CalibrateAverageAccel.z), Vector3.up);
        this.angle.y = Vector3.Angle(new Vector3(this.accel.CalibrateAverageAccel.x, 0, this.accel.CalibrateAverageAccel.z), Vector3.forward);
         
        this.currentAngle = 0f;

        // An angle.x up to 45 means the y-z projection lies near +y, so the x-y angle is used;
        // between 45 and 135 the z component chooses between the x-z and x-y angles; beyond 135
        // the x-y angle is mirrored.
        if (this.angle.x <= 45)
        {
            currentAngle = this.angle.z;
        }
        else if(this.angle.x > 45 && this.angle.x <= 135)
        {
            if (this.accel.CalibrateAverageAccel.z < 0.707107)
            {
                currentAngle = 180 - this.angle.y;
            }
            else
            {
                currentAngle = this.angle.z;
            }
        }
        else
        {
            currentAngle = 180 - this.angle.z;
        }

        // The sign of each x component gives the angle a side, so t is the signed difference from
        // the zero reference over 35 degrees; for example currentAngle 10 and reference 3, both
        // with positive x, give (10 - 3) / 35 = 0.2.
        var t = (this.currentAngle * Mathf.Sign(this.accel.CalibrateAverageAccel.x) - this.accel.ZeroReferenceLandscapeAngle.z * Mathf.Sign(this.accel.ZeroReferenceLandscapeVector.x)) / 35;

        if (t > 1)
        {
            t = 1;
        }
        else if (t < -1)
        {
            t = -1;
        }

        // Writes t as an absolute world x, not an offset, so the bubble rests at x = 0 when level
        // with the reference.
        this.transform.position = new Vector3(t, this.transform.position.y, this.transform.position.z);
        return;
    }
}
