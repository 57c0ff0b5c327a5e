using UnityEngine;

public class PathTweenGUI : BaseDemoGUI
{
	public Transform cube;
	public Transform optionalLookTarget;
		

	private void Start()
	{
		// create a GoSpline and then tween our cube along the spline path while looking at a target.
		var spline = new GoSpline( "demoRoute", false );
		// An iteration count of -1 makes the tween loop forever, and PingPong runs every other
		// pass back along the spline.
		_tween = Go.to( cube, 4, new GoTweenConfig().positionPath( spline, true, GoLookAtType.TargetTransform, optionalLookTarget ).setIterations( -1, GoLoopType.PingPong ) );
	}
}


public class SimpleTween : BaseDemoGUI
{
	public Transform cube;


	private void Start()
	{
		// tween a cube's position and its color
		_tween = Go.to( cube, 4, new GoTweenConfig().position( new Vector3( 9, 4, 0 ) ).materialColor( UnityEngine.Color.green, "_Color" ).setIterations( -1, GoLoopType.PingPong ) );
	}
}


public class TweenChainGUI : BaseDemoGUI
{
	public Transform[] cubes;
			
	
	private void Start()
	{
		// With true, the position is relative, so each cube moves by (2, 8, 0) from where it
		// starts; two PingPong iterations bring it back there.
		var tweenConfig = new GoTweenConfig().setEaseType( GoEaseType.QuadIn ).materialColor( UnityEngine.Color.magenta, "_Color" ).eulerAngles( new Vector3( 0f, 360f, 0f ) ).position( new Vector3( 2f, 8, 0 ), true ).setIterations( 2, GoLoopType.PingPong );
			
		// create a chain to hold our tweens in.
		var chain = new GoTweenChain( new GoTweenCollectionConfig().setIterations( 2 ) );
		chain.setOnCompleteHandler( c => UnityEngine.Debug.Log( "chain complete" ) );
		foreach( var cube in cubes )
		{
			// Every tween shares one config, and the chain plays them one after another, twice in
			// all.
			var tween = new GoTween( cube, .5f, tweenConfig );
			chain.append( tween );
		}
			
		// store our tween chain as _tween and we're done.
		_tween = chain;
	}
}
