using UnityEngine;

public class Kokkeilu : MonoBehaviour {
	public Transform ship;
	public Transform Particles;
	public string Path;

	// Use this for initialization
	void Start () {
		 var spline = new GoSpline( Path, false );
         // Setting iterations to -1 makes the ship loop along the spline forever, facing the next
         // path node.
         Go.to( ship, 15, new GoTweenConfig().positionPath( spline, true, GoLookAtType.NextPathNode ).setIterations(-1));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
