/*
 * Tilts this camera around a target point to follow the calibrated accelerometer reading. Each
 * frame the x tilt is the angle between the reading's y–z projection and up, with its sign taken
 * opposite to z. That tilt is added to the starting x rotation, and the starting offset from the
 * target is rotated by the same change, so the camera orbits the point.
 */
using UnityEngine;

public class CameraGyro : MonoBehaviour {
	public GameObject target;

	Vector3 point;
	Vector3 angle;
	Accel3D accel;

	Vector3 startPosition;
	Quaternion startRotation;

	void Start()
	{
		// The target's position is captured once, so later movement of the target is not followed.
		point = target.transform.position;

		accel = GameObject.Find("InitGame").GetComponent<Accel3D>();

		startPosition = this.transform.position;
		startRotation = this.transform.rotation;
	}

	void Update ()
	{
		angle.z = Vector3.Angle(new Vector3(accel.CalibrateRefAverageAccel.x, accel.CalibrateRefAverageAccel.y, 0), Vector3.up);

		angle.x = Vector3.Angle(new Vector3(0, accel.CalibrateRefAverageAccel.y, accel.CalibrateRefAverageAccel.z), Vector3.up);

		angle.y = Vector3.Angle(new Vector3(accel.CalibrateRefAverageAccel.x, 0, accel.CalibrateRefAverageAccel.z), Vector3.forward);

		float sz = -Mathf.Sign(accel.CalibrateRefAverageAccel.z);

		Vector3 eularAngles = startRotation.eulerAngles;
		eularAngles = new Vector3(eularAngles.x + (sz*angle.x), eularAngles.y, eularAngles.z);

		transform.rotation = Quaternion.Euler(eularAngles);

		// Removes the start rotation from the offset and then applies the new one, so with zero
		// tilt the camera returns to its start position.
		transform.position = point + Quaternion.Euler(eularAngles) * Quaternion.Inverse(startRotation) * (startPosition - point);
	}
}
