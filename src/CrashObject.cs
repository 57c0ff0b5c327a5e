using UnityEngine;

public class CrashObject : MonoBehaviour {
	public CrashKokkeilu ck;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision col){
		ck.collision = true;
		// Only the first contact's normal is used; ck must be assigned before any collision.
		ck.normal = col.contacts[ 0 ].normal;
		ck.shipCollided ();
	}
}
