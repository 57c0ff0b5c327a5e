/*
 * Xunit facts for the cave game: each starts from the Menu scene or through Play.game, steers it
 * with clicks, axes, tilt, hits and waits, and checks the static GameManager values Fuel, Score,
 * Bonus and moving, the tile and can children, panel scales and the UniWebView pages. Private
 * fields are read and set with Play.field, and the private ground2 is called with Play.call.
 * Static values such as GUIManager.selectedShip and GameManager.Fuel are set directly, before a
 * scene starts or between runs, and several expected numbers are derived from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The cave flyer, and the rules it rests on.
public class GameTests {
	/// <summary>
	/// Looked up on each use, so after a reload it gives the new GameManager.
	/// </summary>
	static GameManager manager { get { return Play.get<GameManager>("GameManager"); } }

	[Fact]
	public void startingAGameLoadsTheCaveHalfASecondLaterWithTheSelectedShip() {
		// Set before the menu starts; ship 2 later shows in the material names Ship2, Tile2 and
		// Can2.
		GUIManager.selectedShip = 2;
		Play.start("Menu");
		Play.run("click GUIManager moveToGame false");
		Assert.True(Engine.find("Background").activeSelf);
		Assert.True(Engine.find("GamePanel").activeSelf);
		Assert.False(Engine.find("StartMenu").activeSelf);
		// With the stub's Time.deltaTime of 0.02, half a second is 25 frames, so 24 waits must
		// come before the game loads and 27 after.
		Play.run("wait 24");
		Assert.Null(GameObject.Find("GameManager"));
		Play.run("wait 3");
		Assert.Equal(1000, GameManager.Fuel);
		Assert.Equal(0, GameManager.Score);
		// The game begins with the ship at (0, 5.5) and the first can 10 units ahead at the same
		// height.
		Play.near(0, 5.5f, Play.at("Alus").position, 0.01f);
		Play.near(10, 5.5f, Play.at("Can(Clone)").position);
		List<Transform> ground = Enumerable.Range(0, Play.at("GroundTiles").childCount).Select(Play.at("GroundTiles").GetChild).ToList();
		Assert.Equal(65, ground.Count);
		Assert.Equal(65, Play.at("RoofTiles").childCount);
		Assert.All(ground, t => Assert.InRange(t.position.y, 1, 4));
		// The 65 ground tiles run from x 10 in steps of 0.5, so the last is at 10 + 64 × 0.5 = 42,
		// each between heights 1 and 4.
		Assert.Equal(Enumerable.Range(0, 65).Select(i => 10 + i * 0.5f), ground.Select(t => t.position.x));
		Assert.Equal("Ship2", Play.get<Renderer>("Alus").material.name);
		Assert.Equal("Tile2", ground[0].GetComponent<Renderer>().material.name);
		Assert.Equal("Can2", Play.get<Renderer>("Can(Clone)").material.name);
		Assert.False(Engine.find("Background").activeSelf);
		// GameGoPanel is hidden at load, shown at full scale 30 waits on and hidden again 60 waits
		// after that.
		Assert.Equal(Vector3.zero, Play.at("GameGoPanel").localScale);
		Play.run("wait 30");
		Assert.Equal(Vector3.one, Play.at("GameGoPanel").localScale);
		Play.run("wait 60");
		Assert.Equal(Vector3.zero, Play.at("GameGoPanel").localScale);
	}

	[Fact]
	public void flyingBurnsFuelMovesCameraQuadAndCaveAlongAndTiltSteers() {
		Play.game(3);
		Play.run("click GUIManager accelerate 1", "wait 40", "click GameManager stop");
		// Forty waits of acceleration cost 80 fuel, 2 a wait; the ship keeps y 5.5 and gains
		// score.
		Assert.Equal(1000 - 40 * 2, GameManager.Fuel);
		Vector3 ship = Play.at("Alus").position;
		Assert.InRange(ship.x, 5, 10);
		Assert.Equal(5.5f, ship.y);
		Assert.True(GameManager.Score > 0);
		// The camera keeps 5.5 ahead of the ship in x and DestroyerQuad 8 behind it.
		Assert.Equal(ship.x + 5.5f, Play.at("Main Camera").position.x, 3);
		Assert.Equal(ship.x - 8, Play.at("DestroyerQuad").position.x, 3);
		float fuel = GameManager.Fuel;
		Play.run("axis Vertical 1", "wait 1", "axis Vertical 0");
		// One wait of Vertical input without acceleration costs exactly 1 fuel.
		Assert.Equal(fuel - 1, GameManager.Fuel);
		Play.run("tilt 0.5", "wait 1");
		Assert.InRange(Play.at("Alus").rotation.eulerAngles.z, 270, 360);
		// Fuel is raised so 200 waits of acceleration cannot run dry; the cave must grow past 65
		// tiles and the two backdrops stay 16 apart with the leading one at most 16 ahead of the
		// ship.
		GameManager.Fuel = 100000;
		Play.run("tilt 0", "click GameManager accelerate 1", "wait 200");
		Assert.True(Play.at("GroundTiles").childCount > 65);
		float[] backdrops = { Play.at("Backdrop0").position.x, Play.at("Backdrop1").position.x };
		Assert.Equal(16, Mathf.Abs(backdrops[0] - backdrops[1]));
		Assert.InRange(backdrops.Max() - Play.at("Alus").position.x, 0, 16);
	}

	[Fact]
	public void collectingACanScoresRefuelsAndPlacesANewOne() {
		Play.game();
		GameManager.Bonus = 3;
		float ship = Play.at("Alus").position.x;
		Play.run("hit Alus Can(Clone) 0 0 0");
		// With Bonus 3 the can is worth 60 points and 75 fuel, three times 20 and three times 25.
		Assert.Equal(60, GameManager.Score);
		Assert.Equal(1075, GameManager.Fuel);
		Assert.True(Play.get<AudioSource>("Alus").isPlaying);
		Play.run("wait 1");
		Assert.Equal(1, Play.at("Cans").childCount);
		Vector3 can = Play.at("Cans").GetChild(0).position;
		// The new can appears 32 units ahead of where the ship was, inside the cave with half a
		// unit kept clear of floor and roof.
		Assert.Equal(ship + 32, can.x, 3);
		Assert.InRange(can.y, ground(can.x, "groundList") + 0.5f, ground(can.x, "roofList") - 0.5f);
	}

	[Fact]
	public void theQuadDestroysTilesAndReplacesLostCansWithoutScore() {
		Play.game();
		// Hits on DestroyerQuad remove a roof tile and a can; the lost can is replaced but adds no
		// score or fuel, and TotalDestroyer removes Cube altogether.
		Play.run("hit DestroyerQuad RoofTile(Clone) 0 0 0", "hit DestroyerQuad Can(Clone) 0 0 0", "hit TotalDestroyer Cube 0 0 0", "wait 1");
		Assert.Equal(64, Play.at("RoofTiles").childCount);
		Assert.Equal(1, Play.at("Cans").childCount);
		Assert.Equal(0, GameManager.Score);
		Assert.Equal(1000, GameManager.Fuel);
		Assert.Null(Engine.find("Cube"));
	}

	[Fact]
	public void theShipTouchingTheQuadBouncesOffItsNormalForFuel() {
		Play.game();
		Play.run("click GUIManager accelerate 1", "axis Vertical 1", "wait 5", "axis Vertical 0", "click GUIManager stop");
		// Both speeds are read after five waits of forward and upward input, as the inputs to the
		// expected bounce.
		float speedX = (float)Play.field(manager, "speedX"), speedY = (float)Play.field(manager, "speedY"), fuel = GameManager.Fuel;
		Play.run("hit DestroyerQuad Alus 0 -1 0");
		// The bounce off the (0, -1, 0) hit costs the ceiling of 500 × speedX + 10 × speedY plus
		// 20 fuel and turns speedY into -1.1 times itself, so the upward ship next moves down.
		Assert.Equal(fuel - Mathf.CeilToInt(500 * speedX + 10 * speedY) - 20, GameManager.Fuel);
		Assert.Equal(-1.1f * speedY, (float)Play.field(manager, "speedY"), 4);
		float y = Play.at("Alus").position.y;
		Play.run("wait 1");
		Assert.True(Play.at("Alus").position.y < y);
	}

	[Fact]
	public void whenFuelRunsOutTheShipCoastsThenTheScorePageGetsTheScore() {
		Play.game();
		Play.run("click GUIManager accelerate 1", "wait 20");
		GameManager.Fuel = 1;
		Play.run("wait 1");
		// Fuel 1 runs out in one wait, leaving 0 and moving false.
		Assert.Equal(0, GameManager.Fuel);
		Assert.False(GameManager.moving);
		Play.run("wait 30");
		// GOPanel is still hidden 30 waits later and fully shown after 500 more.
		Assert.Equal(Vector3.zero, Play.at("GOPanel").localScale);
		Play.run("wait 500");
		Assert.Equal(Vector3.one, Play.at("GOPanel").localScale);
		UniWebView web = Play.get<UniWebView>("Webview");
		Assert.True(web.gameObject.activeSelf);
		// The score page is loaded below a top inset of 250 and given the final score through one
		// setScore call.
		Assert.Equal(250, web.insets.top);
		Assert.Equal("http://game-scores.example/score.html", web.url);
		Assert.True(web.shown);
		Assert.Equal(new[] { "setScore(" + GameManager.Score + ")" }, web.evaluated);
	}

	[Fact]
	public void aTestGameEndsOnTheTopListWithoutTheScore() {
		// The second argument true makes a test game, whose end shows the top list and evaluates
		// no script.
		Play.game(3, true);
		GameManager.Fuel = 0;
		Play.run("wait 150");
		UniWebView web = Play.get<UniWebView>("Webview");
		Assert.Equal("http://game-scores.example/toplist.html", web.url);
		Assert.True(web.shown);
		Assert.Empty(web.evaluated);
	}

	[Fact]
	public void theSliderTunesAcceleration() {
		Play.game();
		Slider slider = Play.get<Slider>("TurningSlider");
		// The slider starts at 0.008; 0.25 reaches the ship only after muutaTeksti and setTurning
		// are clicked, and one wait then moves it 0.25 in x.
		Assert.Equal(0.008f, slider.value);
		slider.value = 0.25f;
		float x = Play.at("Alus").position.x;
		Play.run("click GameManager muutaTeksti", "click GameManager setTurning", "click GameManager accelerate 1", "wait 1");
		Assert.Equal("0.25", Play.get<Text>("TurningText").text);
		Assert.InRange(Play.at("Alus").position.x - x, 0.25f, 0.252f);
	}

	[Fact]
	public void soundsToggleMusicEngineAndMuteButton() {
		Play.game();
		AudioSource music = Play.get<AudioSource>("GameManager");
		// GameManager's toggleSounds switches only the music; GUIManager's also mutes the Alus
		// engine sound and swaps the MuteButton sprite between MusicOff and MusicOn.
		Play.run("click GameManager toggleSounds");
		Assert.False(music.isPlaying);
		Play.run("click GameManager toggleSounds");
		Assert.True(music.isPlaying);
		Play.run("click GUIManager toggleSounds");
		Assert.False(music.isPlaying);
		Assert.True(Play.get<AudioSource>("Alus").mute);
		Assert.Equal("MusicOff", Play.get<Image>("MuteButton").sprite.name);
		Play.run("click GUIManager toggleSounds");
		Assert.True(music.isPlaying);
		Assert.False(Play.get<AudioSource>("Alus").mute);
		Assert.Equal("MusicOn", Play.get<Image>("MuteButton").sprite.name);
	}

	[Fact]
	public void restartingReloadsTheGameWithTheChosenShipOrTheMenu() {
		Play.game();
		GameManager.Fuel = 10;
		// GOPanel is shown by hand so the restart can be seen to hide it again within 20 waits.
		Play.at("GOPanel").localScale = Vector3.one;
		Play.run("click GUIManager restartGame 1", "wait 2");
		// After restartGame 1 and two waits exactly one GameManager carries the GameScene tag,
		// with full fuel and ship 1.
		Assert.Single(GameObject.FindGameObjectsWithTag("GameScene"), g => g.name == "GameManager");
		Assert.Equal(1000, GameManager.Fuel);
		Assert.Equal("Ship1", Play.get<Renderer>("Alus").material.name);
		Play.run("wait 20");
		Assert.Equal(Vector3.zero, Play.at("GOPanel").localScale);
		// restartGame on GameManager goes back to the menu instead: GameManager is gone and
		// GUIManager remains.
		Play.run("click GameManager restartGame", "wait 1");
		Assert.Null(Engine.find("GameManager"));
		Assert.NotNull(Engine.find("GUIManager"));
	}

	[Fact]
	public void eachWaveIsDrawnFurtherRight() {
		Play.game();
		Play.run("click GameManager newWave");
		// first is the x of the last roof tile after one wave; a second wave must end further
		// right.
		float first = Play.at("RoofTiles").GetChild(Play.at("RoofTiles").childCount - 1).position.x;
		Assert.True(Play.at("RoofTiles").childCount > 65);
		Play.run("click GameManager newWave");
		Assert.True(Play.at("RoofTiles").GetChild(Play.at("RoofTiles").childCount - 1).position.x > first);
		Assert.True(Play.at("GroundTiles").childCount > 65);
	}

	[Fact]
	public void theHudShowsFuelRoundedUpScoreAndBonusAndEscapeQuits() {
		Play.game();
		GameManager.Fuel = 10.2f;
		GameManager.Score = 7;
		GameManager.Bonus = 2;
		Play.run("key Escape", "wait 1");
		// Fuel 10.2 shows as 11, rounded up, and the bonus is shown after an X.
		Assert.Equal("11", Play.get<Text>("FuelText").text);
		Assert.Equal("7", Play.get<Text>("ScoreText").text);
		Assert.Equal("X2", Play.get<Text>("BonusText").text);
		Assert.True(Application.quitting);
	}

	/// <summary>
	/// Calls the private ground2 with x and the named private point list, groundList or roofList,
	/// and gives the cave height there.
	/// </summary>
	static float ground(float x, string list) {
		return (float)Play.call(manager, "ground2", x, Play.field(manager, list));
	}

	[Fact]
	public void theCaveProfileEasesBetweenItsPointsAndStaysFlatPastTheEnds() {
		Play.game();
		List<List<float>> points = new List<List<float>> { new List<float> { 0, 0 }, new List<float> { 10, 10 } };
		// With points (0, 0) and (10, 10) the expected heights fit a quadratic ease in and out: at
		// x 2.5, t is 0.25 and 2 × 0.25² × 10 = 1.25; at 7.5, 10 − 2 × 0.25² × 10 = 8.75; outside
		// 0 to 10 the end height holds.
		Assert.Equal(new[] { 0, 0, 1.25f, 5, 8.75f, 10, 10 }, new[] { -1, 0, 2.5f, 5, 7.5f, 10, 11 }.Select(x => (float)Play.call(manager, "ground2", x, points)));
		// floor and roof are taken before the two stageGen2 calls, so the loop checks the same
		// list objects that stageGen2 is expected to extend.
		List<List<float>> floor = (List<List<float>>)Play.field(manager, "groundList"), roof = (List<List<float>>)Play.field(manager, "roofList");
		Play.run("click GameManager stageGen2", "click GameManager stageGen2");
		for (int i = 1; i < floor.Count; i++) {
			// Floor heights are whole values 1 to 4, the roof stands 3 to 5 above, and x only
			// grows.
			Assert.Contains(floor[i][1], new float[] { 1, 2, 3, 4 });
			Assert.Contains(roof[i][1] - floor[i][1], new float[] { 3, 4, 5 });
			Assert.True(floor[i][0] > floor[i - 1][0]);
		}
		// The last floor point is at 10 + 3 × 32 = 106, three spans of 32 units from the first.
		Assert.Equal(10 + 3 * 32, floor.Last()[0]);
	}

	[Fact]
	public void floorAndRoofBounceTheShipAtThirtyPercentForFuel() {
		Play.game();
		Play.at("Alus").position = new Vector3(0.5f, 2.9f, 0);
		Play.field(manager, "speedX", 0.1f);
		Play.field(manager, "speedY", -0.2f);
		Play.run("wait 1");
		// speedX enters as 0.1 and is expected as 0.0995, the same 0.0005 loss as 0.8 to 0.7995
		// below; the bounce keeps 30 % of the speed, sqrt(0.0995² + 0.2²) × 0.3 ≈ 0.0670, and the
		// fuel cost is the ceiling of that × 4000, which is 269.
		float speed = Mathf.Sqrt(0.0995f * 0.0995f + 0.04f) * 0.3f;
		Assert.Equal(1000 - Mathf.CeilToInt(speed * 2000 * 2), GameManager.Fuel);
		// The ship is expected on the floor at y 3 plus 0.06, the 0.2 downward speed reversed at
		// 30 %, and 0.3 × 0.0995 further in x.
		Play.near(0.5f + 0.0995f * 0.3f, 3 + 0.06f, Play.at("Alus").position);
		Play.at("Alus").position = new Vector3(1, 8.1f, 0);
		Play.field(manager, "speedY", 0.2f);
		Play.run("wait 1");
		// Moving up at 0.2 from y 8.1, the roof turns the ship back below 8.
		Assert.True(Play.at("Alus").position.y < 8);
	}

	[Fact]
	public void scoreGrowsWithSpeedTimesLastBonusAndBonusFollowsSpeed() {
		Play.game();
		GameManager.Bonus = 2;
		Play.field(manager, "speedX", 0.8f);
		Play.run("wait 1");
		// The score adds the ceiling of 0.7995 × 20, which is 16, times the old Bonus 2, 32 in
		// all, and Bonus then follows the speed to 4.
		Assert.Equal(Mathf.CeilToInt(0.7995f * 20) * 2, GameManager.Score);
		Assert.Equal(4, GameManager.Bonus);
	}
}
