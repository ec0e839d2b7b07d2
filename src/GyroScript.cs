/*
 * Tilts and slides this object from a 15-sample moving average of the accelerometer. The object's
 * up axis follows the averaged vector, and its x position follows the averaged x through an
 * exponential curve. Raw acceleration and the resulting Euler angles are drawn as on-screen text.
 */
using UnityEngine;

public class GyroScript : MonoBehaviour {
	
	public float speed = 1;
	
	private SphereCollider scollider;
	
	private int sizeFilter = 15;
	
	private Vector3 filterSum = Vector3.zero;
	private Vector3[] filter;
	private int posFilter;
	private int qSamples;
	
	void Start() {
		scollider = GetComponent<SphereCollider>();
		
		// Zero friction on the sphere collider's material.
		scollider.material.dynamicFriction  = 0.0f;
		scollider.material.staticFriction = 0.0f;
	}
	
	void Update() {
		// Same transform as Accel3D: net (-x, -y, +z) of the averaged reading, over a 15-frame
		// window.
		Vector3 acceleration = -AverageAccel(Input.acceleration.normalized);
		
		acceleration.z *= -1;
		
		transform.up = acceleration;
		
		// x position is sign(a)·(e^(6|a|)−1), so it is zero at rest, symmetric, and grows fast
		// near the edge: a = 0.5 gives about 19.09.
		if (acceleration.x >= 0)
			transform.position = new Vector3 (Mathf.Exp (acceleration.x * 6) - 1, transform.position.y, transform.position.z);
		else
			transform.position = new Vector3 (-(Mathf.Exp (-acceleration.x * 6) - 1), transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// Running sum over a ring buffer, divided by the count of filled slots until all 15 are
	/// filled.
	/// </summary>
	private Vector3 AverageAccel (Vector3 sample)
	{	
		if(qSamples == 0)
		{
			filter = new Vector3[sizeFilter];
		}
	
		filterSum += sample - filter[posFilter];
		filter[posFilter++] = sample;
		
		if(posFilter > qSamples)
		{
			qSamples = posFilter;
		}
		
		posFilter = posFilter % sizeFilter;
		
		return filterSum/qSamples;
	}
	
	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		// Rows at 24 and 48 pixels down stack the two readouts; the first shows raw, unfiltered
		// acceleration.
		Rect rect = new Rect(0, 24, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = 20;
		style.normal.textColor = new Color (0, 0, 0.5f, 1f);
		
		string text = string.Format("{0:0.0} x,{1:0.0} y,{2:0.0} z",Input.acceleration.x,Input.acceleration.y,Input.acceleration.z);
		
		GUI.Label(rect, text, style);
		
		rect = new Rect(0, 48, w, h * 2 / 100);
		
		text = string.Format("{0:0.0} x,{1:0.0} y,{2:0.0} z",transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
		
		GUI.Label(rect, text, style);
	}
}
