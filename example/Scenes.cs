// The scenes, built in code in place of the engine's scene files: only the objects, names, tags and
// inspector values that the scripts read. Art is a blank placeholder: a material with a name.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Scenes {
	// By name and by build index: Menu 0, Game 1, AR 2, then the experiments.
	public static void register() {
		Engine.addScene("Menu", menu);
		Engine.addScene("Game", game);
		Engine.addScene("AR", ar);
		Engine.addScene("Crash", crash);
		Engine.addScene("Carousel", carousel);
		Engine.addScene("Spline", spline);
		Engine.addScene("Path", path);
		Engine.addScene("Axis", axis);
		Engine.addScene("SimpleTween", () => make("SimpleTween").AddComponent<SimpleTween>().cube = painted("Cube"));
		Engine.addScene("PathTween", pathTween);
		Engine.addScene("TweenChain", () => make("TweenChainGUI").AddComponent<TweenChainGUI>().cubes = cubes());
		Engine.addScene("TweenFlow", () => make("TweenFlowGUI").AddComponent<TweenFlowGUI>().cubes = cubes());
		Engine.addScene("Orbit", () => make("Main Camera", "MainCamera", null, 0, 5, -10).AddComponent<IxvoZo.CameraOrbit>().target = make("Target").transform);
		Engine.addScene("Particles", () => make("ParticleSelector").AddComponent<IxvoZo.ParticleSelector>().splineParticleSystems
			= new[] { "Fire", "Smoke", "Sparks" }.Select(n => make(n).AddComponent<ParticleSystem>().gameObject).ToArray());
	}

	static GameObject make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		// SetParent has to run before the position is set, because it keeps the world position;
		// this way x, y and z stay world coordinates under a parent too. Model1 at (2, 1, 2) under
		// Rotator1 at (1, 1, 2) ends up one unit along the rotator's local x.
		g.transform.SetParent(parent);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static Transform painted(string name, string tag = "Untagged", Transform parent = null, float x = 0) {
		GameObject g = make(name, tag, parent, x);
		g.AddComponent<Renderer>().material = new Material { name = name };
		return g.transform;
	}

	static Text text(string name, string tag = "Untagged") { return make(name, tag).AddComponent<Text>(); }

	/// <summary>
	/// Three cubes three units apart, at x 0, 3 and 6, which the chain and flow tests expect.
	/// </summary>
	static Transform[] cubes() { return Enumerable.Range(0, 3).Select(i => painted("Cube" + i, x: 3 * i)).ToArray(); }

	static void menu() {
		GUIManager gui = make("GUIManager").AddComponent<GUIManager>();
		gui.panels = new[] { "StartMenu", "GamePanel", "ARPanel", "HighscoresPanel" }.Select(n => make(n)).ToArray();
		make("Background");
		gui.Highscores = make("Highscores");
		gui.Highscores.AddComponent<UniWebView>().url = "http://game-scores.example/toplist.html";
		gui.GOPanel = make("GOPanel").transform;
		// Scale zero keeps the game-over panel out of sight until something scales it up.
		gui.GOPanel.localScale = Vector3.zero;
		gui.FuelText = text("FuelText");
		gui.ScoreText = text("ScoreText");
		gui.BonusText = text("BonusText");
		gui.MusicOn = new Sprite { name = "MusicOn" };
		gui.MusicOff = new Sprite { name = "MusicOff" };
		gui.MuteButton = make("MuteButton").AddComponent<Image>();
		// The button starts on the MusicOn sprite; toggling the sound swaps it with MusicOff.
		gui.MuteButton.sprite = gui.MusicOn;
	}

	static void game() {
		const string scene = "GameScene";
		// After a reload, the restart test expects exactly one GameManager among the objects with
		// this tag.
		GameManager gm = make("GameManager", scene).AddComponent<GameManager>();
		gm.tileWidth = gm.tileHeight = 0.5f;
		gm.gameObject.AddComponent<AudioSource>().Play();
		float[] factors = { 1, 1.25f, 1.5f, 2 };
		// Ship i goes with the GUIManager.selectedShip index and brings materials Shipi, Tilei and
		// Cani. Its factor sets acceleration, turning and fuel use alike, so ship 3 has all three
		// at 2.
		gm.ships = factors.Select((f, i) => new SpaceShip {
			shipPrefab = new Material { name = "Ship" + i }, tileModel = new Material { name = "Tile" + i }, canPrefab = new Material { name = "Can" + i },
			acceleration = f, turning = f, fuelConsumption = f
		}).ToArray();
		gm.roofTilePrefab = Engine.prefab(painted("RoofTile", "RoofTile").gameObject);
		gm.groundTilePrefab = Engine.prefab(painted("GroundTile", "GroundTile").gameObject);
		gm.CanPrefab = Engine.prefab(painted("Can", "Can").gameObject);
		gm.roofTiles = make("RoofTiles", scene).transform;
		gm.groundTiles = make("GroundTiles", scene).transform;
		gm.backgrounds = make("Backgrounds", scene).transform;
		make("Backdrop0", parent: gm.backgrounds);
		// The two backdrops start 16 apart, and the flying test expects that gap to hold as they
		// move along.
		make("Backdrop1", parent: gm.backgrounds, x: 16);
		gm.cube = make("Cube", scene).transform;
		// The flying test expects the quad to stay 8 units behind the ship in x.
		gm.destroyer = make("DestroyerQuad", scene, null, -8, 5).AddComponent<Destroyer>().transform;
		gm.ship = painted("Alus", "Ship", make("Player", scene).transform);
		gm.ship.gameObject.AddComponent<AudioSource>();
		gm.ship.gameObject.AddComponent<Destroyer>().selected = Destroyer.colliders.ship;
		make("Cans", scene);
		make("TotalDestroyer", scene, null, 0, -10).AddComponent<Destroyer>().selected = Destroyer.colliders.totalDestroyer;
		gm.Webview = make("Webview", scene);
		gm.Webview.AddComponent<UniWebView>();
		// Starts hidden; the game-over test expects it active once the score page is shown.
		gm.Webview.SetActive(false);
		make("GameGoPanel", scene);
		// Made without make because it needs a RectTransform for rect.height.
		GameObject gameOver = new GameObject("GameOverImage", typeof(RectTransform));
		gameOver.tag = scene;
		((RectTransform)gameOver.transform).rect.height = 300;
		// The flying test expects the camera's x to stay the ship's x plus 5.5.
		make("Main Camera", "MainCamera", make("CameraRig", scene).transform, 5.5f, 5, -10).AddComponent<Camera>();
		gm.turningSpeed = make("TurningSlider", scene).AddComponent<Slider>();
		gm.currentTurning = text("TurningText", scene);
	}

	static void ar() {
		const string scene = "ARScene";
		Manager m = make("Manager", scene).AddComponent<Manager>();
		m.ARObjects = new ARObject[3];
		m.rotators = new Rotator[3];
		for (int i = 0; i < 3; i++) {
			m.ARObjects[i] = new ARObject { Name = "Target" + i, target = make("ImageTarget" + i, scene, null, 4 * i).AddComponent<DefaultTrackableEventHandler>() };
			Transform rotator = make("Rotator" + i, scene, null, i, 1, i + 1).transform;
			make("Model" + i, parent: rotator, x: i + 1, y: 1, z: i + 1);
			m.rotators[i] = new Rotator { rotator = rotator, speed = 2, rotate = i != 1, rotateSpeed = 1 };
		}
		m.particles = make("Particles", scene).transform;
		m.pointLight = make("PointLight", scene).transform;
		m.particlePos = make("ParticlePos", scene, null, 0, 1).transform;
		m.status = text("Status", scene);
		make("PlayTheGame", scene);
	}

	static void crash() {
		CrashKokkeilu ck = make("CrashKokkeilu").AddComponent<CrashKokkeilu>();
		ck.ship = make("Ship").transform;
		ck.status = text("Status");
		make("Wall", y: -6).AddComponent<CrashObject>().ck = ck;
	}

	static void carousel() {
		Karusellikokkeilu k = make("Karusellikokkeilu").AddComponent<Karusellikokkeilu>();
		k.rotator = make("Rotator").transform;
		k.rotator2 = make("Rotator2", x: 3).transform;
	}

	static void spline() {
		Kokkeilu k = make("Kokkeilu").AddComponent<Kokkeilu>();
		k.ship = make("Ship").transform;
		k.Particles = make("Particles").transform;
		k.Path = "demoRoute";
	}

	static void path() {
		PathKokkeilu p = make("PathKokkeilu").AddComponent<PathKokkeilu>();
		p.ship = make("Ship").transform;
		p.PathParent = make("PathParent").transform;
		make("Point0", parent: p.PathParent, z: 10);
		make("Point1", parent: p.PathParent, x: 10, z: 10);
		// The path ship stops on Point2, the last child, at (10, 5, 20).
		make("Point2", parent: p.PathParent, x: 10, y: 5, z: 20);
	}

	static void axis() {
		Peli p = make("Peli").AddComponent<Peli>();
		p.Kuutio = make("Kuutio").transform;
		p.status = text("Status");
	}

	static void pathTween() {
		PathTweenGUI p = make("PathTweenGUI").AddComponent<PathTweenGUI>();
		p.cube = painted("Cube");
		// The path tween keeps the cube turned toward this point.
		p.optionalLookTarget = make("LookTarget", y: 5, z: 5).transform;
	}
}
