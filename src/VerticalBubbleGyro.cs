/*
 * Moves a vertical level bubble along world y and turns it about y from the tilt in Accel3D's
 * calibrated average acceleration, relative to the pose captured in Start. Each frame it measures
 * the acceleration's angle in three axis planes and reduces one of them to a deviation from 90
 * degrees. It signs that deviation by the y component, subtracts the portrait zero reference and
 * maps the result to an offset from -1 to 1. HoldDisplay freezes the bubble and the Angle values.
 */
using UnityEngine;
using Random = System.Random;

public class VerticalBubbleGyro : MonoBehaviour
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
    /// Unlike the horizontal bubble, the y component here is measured against Vector3.left.
    /// </summary>
    public Vector3 RefCalibratedAngle
    {
        get
        {
            return new Vector3()
            {
                z = Vector3.Angle(new Vector3(this.accel.CalibrateRefAverageAccel.x, this.accel.CalibrateRefAverageAccel.y, 0), Vector3.up),
                x = Vector3.Angle(new Vector3(0, this.accel.CalibrateRefAverageAccel.y, this.accel.CalibrateRefAverageAccel.z), Vector3.up),
                y = Vector3.Angle(new Vector3(this.accel.CalibrateRefAverageAccel.x, 0, this.accel.CalibrateRefAverageAccel.z), Vector3.left)
            };
        }
    }

    public Vector3 AverageAccel { get { return this.accel.CalibrateAverageAccel; } }
    public Vector3 RefAverageAccel { get { return this.accel.CalibrateRefAverageAccel; } }

    private Vector3 refCalibratedAngle;

    private bool holdDisplay;
    Vector3 startPosition;
    Quaternion startRotation;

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
    void Start()
    {
        this.accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        // Captured once so the offset and rotation below apply to the starting pose rather than
        // building up frame over frame.
        startPosition = this.transform.position;
        startRotation = this.transform.rotation;
    }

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
        this.angle.y = Vector3.Angle(new Vector3(this.accel.CalibrateAverageAccel.x, 0, this.accel.CalibrateAverageAccel.z), Vector3.left);

        float currentAngle = 0f;
        // Both branches give the distance from 90 degrees, never negative: angle.x of 80 or 100
        // each give 10. The x-based angle is used while the x-z projection is between 45 and 135
        // degrees from left; otherwise the x-y angle is used.
        if (angle.y > 45 && angle.y < 135)
        {
            if (angle.x <= 90)
            {
                currentAngle = 90 - angle.x;
            }
            else if (angle.x > 90)
            {
                currentAngle = angle.x - 90;
            }
        }
        else
        {
            if (angle.z <= 90)
            {
                currentAngle = 90 - angle.z;
            }
            else if (angle.z > 90)
            {
                currentAngle = angle.z - 90;
            }
        }
        
        // Example: currentAngle 10 with positive y and a reference of 3 with positive y gives (10
        // - 3) / 35 = 0.2, so the bubble sits 0.2 above its start.
        var t = (currentAngle * Mathf.Sign(this.accel.CalibrateAverageAccel.y) - this.accel.ZeroReferencePortraitAngle.z * Mathf.Sign(this.accel.ZeroReferencePortraitVector.y)) / 35;

        if (t > 1)
        {
            t = 1;
        }
        else if (t < -1)
        {
            t = -1;
        }

        this.transform.position = new Vector3(this.transform.position.x, startPosition.y + t, this.transform.position.z);
        Vector3 rotationEuler = startRotation.eulerAngles;
        // The y rotation is the start rotation minus the current angle.y, recomputed each frame
        // rather than added up.
        rotationEuler = new Vector3(rotationEuler.x, rotationEuler.y - angle.y, rotationEuler.z);
        this.transform.rotation = Quaternion.Euler(rotationEuler);
        return;
    }
}
