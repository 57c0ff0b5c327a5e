/*
 * One collision component whose behaviour is set by the selected mode. destroyerQuad deletes tiles
 * and cans it touches and reports a lost can to GameManager. It also passes contacts with the
 * object named "Alus" on to GameManager as a collision normal. Ship mode collects cans and plays a
 * sound, totalDestroyer deletes whatever hits it, and limiter and can do nothing on entry. gm is
 * looked up in Start by the name "GameManager", so that object must exist then.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	//============================= DestroyerQuad destroys old tiles and cans and reports when the ship touches the pitch.

	public enum colliders {destroyerQuad, ship, limiter, can, totalDestroyer};
	public 	colliders selected;

	public Transform roofTiles;
	private AudioSource sound;
	private bool score;
	private bool inside;
	private GameManager gm;
	private float timeInside;
	private int counter;
	private int backgroundChanges=1;
	private bool createMoreScene = true;
		
	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
			if (selected == colliders.ship) {
			// Only ship mode fetches the AudioSource, and only the ship branch plays it.
			sound = this.GetComponent<AudioSource>();
		}
	}
	// Update is called once per frame
	void Update () {

	}

	void OnCollisionEnter(Collision col){
		switch (selected) {
		case colliders.destroyerQuad:

			if (col.collider.CompareTag ("RoofTile")|| col.collider.CompareTag ("GroundTile")) {
				Destroy (col.gameObject);
			}
			if (col.collider.CompareTag ("Can")){
				Destroy (col.gameObject);
				GameManager.canDestroyed=true;
				score=false;
				// A can lost here passes false, while a can collected in the ship branch passes
				// true.
				gm.createNewCan(false);
			}
			//=============================Collision between ship and pitch for limiter.
			if(col.collider.gameObject.name=="Alus"){
				GameManager.collision = true;
				// The normal is written to the static field before koneCollided runs, so that call
				// sees this contact.
				GameManager.normal = col.contacts[ 0 ].normal;
				gm.koneCollided ();
			} 
				break;
		//============================= Ship collides with can.
		case colliders.ship:
			if (col.collider.CompareTag("Can")){
				Destroy (col.gameObject);
				Debug.Log ("Piste");
				GameManager.canDestroyed=true;
				score=true;
				sound.Play();
				gm.createNewCan(true);
			}		
				break;
		case colliders.limiter:
				break;
		default:
			Debug.Log ("Virhe");
				break;
		case colliders.can:
			break;
		//============================= Destroys everything it touches.
		case colliders.totalDestroyer:
				// Nothing is checked before destroying, so any colliding object is removed.
				Destroy (col.gameObject);
				break;
		}
	}
	void OnCollisionExit(Collision col){
		if (col.collider.CompareTag ("Background")) {
		}
		if (selected == colliders.limiter) {
			if (col.collider.gameObject==roofTiles.GetChild (roofTiles.childCount -1).gameObject) {
			}

		}

	}
}
