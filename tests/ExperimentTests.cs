/*
 * Xunit facts for the experiment scenes: each starts a scene by name with Play.start, drives it
 * with command strings through Play.run (keys, waits, clicks on a named object's method, GUI
 * buttons, mouse states and hits), then checks transforms, component fields and the text Play.run
 * returns. Positions go through Play.near, facing through faces, and count tallies messages in
 * that returned text. Most checks pin where an object is after a given number of waits, so they
 * hang on each scene's timing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The experiment scenes.
public class ExperimentTests {
	/// <summary>
	/// Passes when the transform's forward axis points at point: the dot product of that unit axis
	/// with the unit direction to the point is the cosine of the angle between them, and it must
	/// round to 1 at three decimals. A transform standing on the point gives a zero length, a NaN
	/// dot product and a failed check.
	/// </summary>
	static void faces(Vector3 point, Transform t) {
		Vector3 look = point - t.position, forward = t.rotation * Vector3.forward;
		Assert.Equal(1, Vector3.Dot(forward, look * (1 / Mathf.Sqrt(Vector3.Dot(look, look)))), 3);
	}

	/// <summary>
	/// line is a regular expression, not plain text, and each non-overlapping match counts once.
	/// </summary>
	static int count(string log, string line) { return Regex.Matches(log, line).Count; }

	[Fact]
	public void spaceStartsTheCrashShipAndAHitBouncesIt() {
		Play.start("Crash");
		Play.run("key Space", "wait 2");
		Play.near(13.006f, -3, Play.at("Ship").position, 0.0001f);
		// Status is read as space-separated words: the second parses as a float near 0.004 and the
		// fourth must be the text 0.
		string[] status = Play.get<Text>("Status").text.Split(' ');
		Assert.Equal(0.004f, float.Parse(status[1]), 5);
		Assert.Equal("0", status[3]);
		CrashKokkeilu ck = Play.get<CrashKokkeilu>("CrashKokkeilu");
		ck.acceleration = 1;
		ck.yAngle = -200;
		Play.run("key Space", "wait 1");
		Play.near(14, -5, Play.at("Ship").position);
		// Zeroed so that only the hit and the wait after it decide the ship's move to (15, -3).
		ck.acceleration = ck.yAngle = 0;
		Play.run("hit Wall Ship 0 1 0", "wait 1");
		Play.near(15, -3, Play.at("Ship").position);
	}

	[Fact]
	public void theCarouselTurnsEachPhysicsStep() {
		Play.start("Carousel");
		Play.run("wait 9");
		Assert.Equal(50, Play.at("Rotator").rotation.eulerAngles.y, 2);
		Assert.Equal(340, Play.at("Rotator2").rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void theSplineShipFliesItsPathFacingTheNextNodeForever() {
		Play.start("Spline");
		Play.run("wait 375");
		Play.near(6, 0, Play.at("Ship").position, 0.01f);
		// Precision 1 lets z differ by up to about 0.05, looser than the 0.01 used for x and y.
		Assert.Equal(2, Play.at("Ship").position.z, 1);
		Play.run("wait 5");
		Vector3 position = Play.at("Ship").position;
		faces(new Vector3(9, 3, 0), Play.at("Ship"));
		Play.run("wait 750");
		// 750 waits later the ship is expected back at the same x and y and still facing (9, 3,
		// 0), which is how the test looks for the path repeating.
		Play.near(position.x, position.y, Play.at("Ship").position, 0.01f);
		faces(new Vector3(9, 3, 0), Play.at("Ship"));
	}

	[Fact]
	public void thePathShipWaitsForStartThenFliesPointToPointAndStaysOnTheLast() {
		Play.start("Path");
		Play.run("wait 10");
		// Before startPath is clicked, ten waits leave the ship exactly at the origin.
		Assert.Equal(Vector3.zero, Play.at("Ship").position);
		Play.run("click PathKokkeilu startPath", "wait 5");
		Assert.Equal(3, Play.at("Ship").position.z, 4);
		Play.run("wait 20");
		Play.near(4.8f, 0, Play.at("Ship").position);
		Assert.Equal(10, Play.at("Ship").position.z, 4);
		Assert.Equal(345, Play.at("Ship").rotation.eulerAngles.z, 2);
		Play.run("wait 40");
		// 65 waits after the start click the ship sits exactly on the last point; the ten further
		// waits check that position and heading both stay.
		Assert.Equal(new Vector3(10, 5, 20), Play.at("Ship").position);
		Vector3 heading = Play.at("Ship").rotation.eulerAngles;
		Play.run("wait 10");
		Assert.Equal(new Vector3(10, 5, 20), Play.at("Ship").position);
		Assert.Equal(heading, Play.at("Ship").rotation.eulerAngles);
	}

	[Fact]
	public void lockAxisResetsTheCubeAndChoosesOnlyAKnownAxis() {
		Play.start("Axis");
		Peli peli = Play.get<Peli>("Peli");
		Play.at("Kuutio").rotation = Quaternion.Euler(new Vector3(10, 20, 30));
		Assert.Contains("Y valittuna", Play.run("click Peli lockAxis Y"));
		Assert.Equal(Vector3.zero, Play.at("Kuutio").rotation.eulerAngles);
		Assert.Equal(Vector3.up, Play.field(peli, "direction"));
		Play.at("Kuutio").rotation = Quaternion.Euler(new Vector3(10, 20, 30));
		// A lowercase y must give the same reset and direction as Y, and axisText then reads
		// Y-akseli.
		Play.run("click Peli lockAxis y");
		Assert.Equal(Vector3.zero, Play.at("Kuutio").rotation.eulerAngles);
		Assert.Equal(Vector3.up, Play.field(peli, "direction"));
		Assert.Equal("Y-akseli", Play.field(peli, "axisText"));
	}

	[Fact]
	public void theSimpleTweenGoesGreenAtNineFourAndBackForever() {
		Play.start("SimpleTween");
		Material material = Play.get<Renderer>("Cube").material;
		Play.run("wait 200");
		// After 200 waits the cube is at (9, 4) and green, after 400 back at the origin and red,
		// and after 800 at the origin again, so one round trip takes 400 waits.
		Play.near(9, 4, Play.at("Cube").position, 0.01f);
		Assert.Equal(0, material.color.r, 2);
		Assert.Equal(1, material.color.g, 2);
		Play.run("wait 200");
		Play.near(0, 0, Play.at("Cube").position, 0.01f);
		Assert.Equal(1, material.color.r, 2);
		Play.run("wait 400");
		Play.near(0, 0, Play.at("Cube").position, 0.01f);
	}

	[Fact]
	public void thePathTweenFliesTheRouteLookingAtItsTargetThereAndBack() {
		Play.start("PathTween");
		Play.run("wait 100");
		// At 100 waits the cube faces LookTarget; at 200 it reaches (12, 0) and at 400 it is back
		// at the start.
		faces(Play.at("LookTarget").position, Play.at("Cube"));
		Play.run("wait 100");
		Play.near(12, 0, Play.at("Cube").position, 0.01f);
		Play.run("wait 200");
		Play.near(0, 0, Play.at("Cube").position, 0.01f);
	}

	[Fact]
	public void theChainTweensEachCubeInTurnTwiceAfterPlay() {
		Play.start("TweenChain");
		Play.run("wait 50");
		// Fifty waits without the play button leave Cube0 at the origin.
		Play.near(0, 0, Play.at("Cube0").position);
		Play.run("button play", "wait 26");
		// Cube0 rises from (0, 0) to (2, 8) and later Cube1 from (3, 0) to (5, 8): each cube moves
		// by the same (2, 8) and back, and Cube1 stays at (3, 0) until Cube0 has returned.
		Play.near(2, 8, Play.at("Cube0").position, 0.01f);
		Play.near(3, 0, Play.at("Cube1").position);
		Play.run("wait 25");
		Play.near(0, 0, Play.at("Cube0").position, 0.01f);
		Play.run("wait 25");
		Play.near(5, 8, Play.at("Cube1").position, 0.01f);
		// Counted from play, completion is expected once, after 296 waits and by 396, and never
		// before.
		Assert.Equal(0, count(Play.run("wait 220"), "chain complete"));
		Assert.Equal(1, count(Play.run("wait 100"), "chain complete"));
		Play.near(6, 0, Play.at("Cube2").position, 0.01f);
	}

	[Fact]
	public void theFlowStartsEachTweenAtItsOffsetTwiceAfterPlay() {
		Play.start("TweenFlow");
		Play.run("wait 50", "button play", "wait 26");
		Play.near(2, 8, Play.at("Cube0").position, 0.01f);
		Play.near(3, 0, Play.at("Cube1").position);
		Play.run("wait 50");
		// Cube0 is at (2, 8) again 50 waits later, one full round trip.
		Play.near(2, 8, Play.at("Cube0").position, 0.01f);
		Play.run("wait 25");
		// Cube1 at (3.5, 2) is (0.5, 2) from its start, a quarter of the (2, 8) move, so its tween
		// has begun at an offset while Cube0's runs.
		Play.near(3.5f, 2, Play.at("Cube1").position, 0.01f);
		Assert.Equal(0, count(Play.run("wait 345"), "flow complete"));
		// Counted from play, the flow reports completion once, after 446 waits and by 546.
		Assert.Equal(1, count(Play.run("wait 100"), "flow complete"));
	}

	[Fact]
	public void draggingOrbitsTheCameraAroundItsTargetAtTheSameDistance() {
		Play.start("Orbit");
		Transform camera = Play.at("Main Camera");
		faces(Vector3.zero, camera);
		Play.run("mouse 100 100 up", "wait 1", "mouse 150 120 down", "wait 1", "mouse 650 200 down", "wait 1");
		// The drag must keep the camera √125, about 11.180, from the origin while moving it below
		// x -1, and it must still face the origin.
		Assert.Equal(Mathf.Sqrt(125), Mathf.Sqrt(Vector3.Dot(camera.position, camera.position)), 3);
		Assert.True(camera.position.x < -1);
		faces(Vector3.zero, camera);
	}

	[Fact]
	public void aParticleButtonLeavesOnlyThatSystemActive() {
		Play.start("Particles");
		Play.run("button Smoke", "wait 1");
		// Each system is read through Engine.find and activeSelf; only Smoke may stay active after
		// its button.
		Assert.Equal(new[] { false, true, false }, new[] { "Fire", "Smoke", "Sparks" }.Select(n => Engine.find(n).activeSelf));
	}
}
