/*
 * Steers a ship transform with a simple per-frame velocity model. Space puts the ship at
 * (13,-3,0), zeroes its speed and starts motion. Each running frame adds constant acceleration on
 * X and yAngle-scaled turning on Y, turns the ship to face its velocity and moves it. shipCollided
 * bounces the velocity off the normal field, so normal must be set before it is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrashKokkeilu : MonoBehaviour {

	public Transform ship;
	public bool collision;
	public Vector3 normal;
	public Text status;


	float speedX = 0;
	float speedY = 0;
	bool running = false;

	public float acceleration = 0.002f;
	public float friction = 1;
	public float elasticy = 1;
	float turning = 0.01f;
	public float yAngle;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
				if (Input.GetKeyDown (KeyCode.Space)) {

						ship.position=new Vector3(13,-3,0);
						running = true;
						speedX = 0;
						speedY = 0;
				}
				if (collision) {
						collision = false;
				}

				if (running) {
						// With turning 0.01 and yAngle 2, speedY gains 0.02 per frame.
						speedY += turning*yAngle;
						speedX += acceleration;
	
	
						float length = Mathf.Sqrt (speedX * speedX + speedY * speedY);
	
						float angle = Mathf.Atan2 (speedY, speedX);
	
						float angle2 = angle * Mathf.Rad2Deg;
	
	
	
						ship.rotation = Quaternion.Euler (new Vector3 (0, 0, angle2));

	
						// Rebuilding the components from angle and length gives back the same
						// speedX and speedY.
						speedX = Mathf.Cos (angle) * length;
						speedY = Mathf.Sin (angle) * length;
	
						Vector3 speed=new Vector3(speedX,speedY,0);
						// Speed is in units per frame and is not scaled by Time.deltaTime.
						ship.position += speed;
				}
				status.text = "SpeedX: " + speedX + " SpeedY: " + speedY;
		}
	public void shipCollided(){
		Vector3 speedVector = new Vector3 (speedX, speedY, 0);
		float a = Vector3.Dot (speedVector, normal);
		float b = Vector3.Dot (normal, normal);
		
		// v2 is the velocity's part along the normal and v1 the part along the surface. For speed
		// (1,-1,0), normal (0,1,0) and friction and elasticy of 1, v2 is (0,-1,0), v1 is (1,0,0)
		// and v3 is (1,1,0).
		Vector3 v2 = a / b * normal;
		Vector3 v1 = speedVector - v2;
		
		Vector3 v3 = v1 * friction - v2 * elasticy;
		
		speedX = v3.x;
		speedY = v3.y;

	}


}
