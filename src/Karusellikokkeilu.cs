using UnityEngine;

public class Karusellikokkeilu : MonoBehaviour {
	public Transform rotator;
	public Transform rotator2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Rotates by a fixed number of degrees per physics step, so the spin speed follows the
		// fixed timestep.
		rotator.Rotate(Vector3.up * 5);
		rotator2.Rotate(Vector3.up  * -2);
	}
}
