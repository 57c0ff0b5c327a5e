/*
 * Builds a GoTweenFlow in which each cube gets two identical half-second tweens placed on one
 * shared timeline, then stores the flow in _tween.
 */
using UnityEngine;

public class TweenFlowGUI : BaseDemoGUI
{
	public Transform[] cubes;

	private void Start()
	{
		var tweenConfig = new GoTweenConfig().setEaseType( GoEaseType.QuadIn ).materialColor( UnityEngine.Color.magenta, "_Color" ).eulerAngles( new Vector3( 0f, 360f, 0f ) ).position( new Vector3( 2f, 8, 0 ), true ).setIterations( 2, GoLoopType.PingPong );
		
		var flow = new GoTweenFlow( new GoTweenCollectionConfig().setIterations( 2 ) );
		flow.setOnCompleteHandler( c => UnityEngine.Debug.Log( "flow complete" ) );
		
		var timeOffset = 0f;
		foreach( var cube in cubes )
		{
			var tween = new GoTween( cube, .5f, tweenConfig );
			flow.insert( timeOffset, tween );
			// Offsets step by 1 and then by 0.25, so the first cube's tweens start at 0 and 1, and
			// the second cube's at 1.25 and 2.25.
			timeOffset += 1f;
			
			tween = new GoTween( cube, .5f, tweenConfig );
			flow.insert( timeOffset, tween );
			timeOffset += .25f;
		}
			
		_tween = flow;
	}
}
