/*
 * Xunit facts for the Menu scene: clicks on GUIManager change the active panels and load or drop
 * the game and AR scenes, counted by their GameScene and ARScene tags, and the highscore
 * UniWebView is shown, hidden and handed the score. The AR facts open that scene through ar and
 * drive its Manager, checking the Vuforia handlers' tracked flags, the rotators and the status
 * text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

// The menu's pages, highscores and web page, and the AR scene.
public class MenuTests {
	/// <summary>
	/// Reads activeSelf, so a panel under an inactive parent can still read true.
	/// </summary>
	static bool active(string name) { return Engine.find(name).activeSelf; }

	/// <summary>
	/// Counts objects with that tag and name, which shows how many copies of a scene are loaded.
	/// </summary>
	static int count(string tag, string name) { return GameObject.FindGameObjectsWithTag(tag).Count(g => g.name == name); }

	[Fact]
	public void pagesMoveBetweenStartMenuGameAndAR() {
		Play.start("Menu");
		Play.run("click GUIManager changePage 3");
		Assert.True(active("HighscoresPanel"));
		Assert.False(active("StartMenu"));
		Play.run("click GUIManager moveToAR");
		Assert.True(active("Background"));
		Assert.True(active("ARPanel"));
		Play.run("wait 2");
		// The AR scene's Manager is expected once after two waits, and the menu's Background goes
		// inactive.
		Assert.Equal(1, count("ARScene", "Manager"));
		Assert.False(active("Background"));
		Play.run("click GUIManager moveToGame true", "wait 27", "click GUIManager moveBackFromGame", "wait 2");
		Assert.True(active("ARPanel"));
		Assert.Equal(0, count("GameScene", "GameManager"));
		// Leaving the game goes back to the AR panel, drops the game scene and gives a second AR
		// Manager beside the first.
		Assert.Equal(2, count("ARScene", "Manager"));
		Play.run("click GUIManager moveToStartMenu", "wait 1");
		Assert.True(active("StartMenu"));
		// The start menu drops every ARScene object.
		Assert.Empty(GameObject.FindGameObjectsWithTag("ARScene"));
		Play.run("click GUIManager moveToGame false", "wait 27", "click GUIManager moveBackFromGame", "wait 2");
		Assert.True(active("StartMenu"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("GameScene"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("ARScene"));
		Play.run("click GUIManager moveToMenu", "wait 2", "click GUIManager openGame x", "wait 1");
		Assert.True(active("GamePanel"));
		// openGame from the menu and moveToGame2 from AR both reach the game panel with no AR
		// objects left.
		Assert.Empty(GameObject.FindGameObjectsWithTag("ARScene"));
		Play.run("click GUIManager moveToAR", "wait 2", "click GUIManager moveToGame2", "wait 1");
		Assert.True(active("GamePanel"));
		Assert.False(active("ARPanel"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("ARScene"));
	}

	[Fact]
	public void highscoresShowTheReloadedWebViewAndHideIt() {
		Play.start("Menu");
		UniWebView web = Play.get<UniWebView>("Highscores");
		Assert.False(web.gameObject.activeSelf);
		// The log must show the top list page being loaded.
		Assert.Contains("UniWebView: load http://game-scores.example/toplist.html", Play.run("click GUIManager showHighscore"));
		Assert.True(active("HighscoresPanel"));
		Assert.True(web.gameObject.activeSelf);
		Assert.True(web.shown);
		Play.run("click GUIManager hideHighscore");
		Assert.True(active("StartMenu"));
		Assert.False(web.shown);
		Assert.False(web.gameObject.activeSelf);
	}

	[Fact]
	public void executeJavascriptPassesTheScoreToTheHighscoresPage() {
		Play.start("Menu");
		GameManager.Score = 123;
		Play.run("click GUIManager showHighscore", "click GUIManager executeJavascript");
		// The static Score, 123, is passed as setScore(123).
		Assert.Equal(new[] { "setScore(123)" }, Play.get<UniWebView>("Highscores").evaluated);
	}

	[Fact]
	public void theProductPageOpensInTheBrowser() {
		Play.start("Menu");
		Play.run("click GUIManager openInBrowser");
		Assert.Equal("http://web1.example/customers/2015-10/battery/?theme=1", Application.openedURL);
	}

	/// <summary>
	/// Opens the AR scene from the menu and waits two frames for it to load.
	/// </summary>
	static void ar() {
		Play.start("Menu");
		Play.run("click GUIManager moveToAR", "wait 2");
	}

	[Fact]
	public void theARSceneStartsHiddenWithItsTargetsAtTheOrigin() {
		ar();
		for (int i = 0; i < 3; i++) {
			Assert.False(active("Rotator" + i));
			Assert.Equal(Vector3.zero, Play.at("ImageTarget" + i).position);
		}
		Assert.False(active("Particles"));
		Assert.False(active("PointLight"));
		Assert.False(active("Background"));
		Assert.False(active("PlayTheGame"));
	}

	[Fact]
	public void trackingATargetFliesItsRotatorUnderItUntilDisabled() {
		ar();
		Play.run("click Manager enableTarget 2");
		// enableTarget 2 marks only ImageTarget2 as tracked and selects ship 2.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Play.get<DefaultTrackableEventHandler>("ImageTarget" + i).tracked));
		Assert.Equal(2, GUIManager.selectedShip);
		Assert.True(active("Particles") && active("PointLight") && active("Rotator2"));
		Assert.False(active("Rotator0") || active("Rotator1"));
		// Moving ImageTarget2 by (2, 0, 0) moves particles, light and rotators with it: Rotator2
		// goes from (0, 0, 3) to (2, 0, 3) and Rotator1 stays (1, 1, 2) from the target.
		Play.at("ImageTarget2").position = new Vector3(2, 0, 0);
		Play.near(2, 1, Play.at("Particles").position);
		Play.near(2, 5.2549f, Play.at("PointLight").position);
		Assert.Equal(new Vector3(2, 0, 3), Play.at("Rotator2").position);
		Assert.Equal(new Vector3(1, 1, 2), Play.at("Rotator1").position - new Vector3(2, 0, 0));
		Quaternion model = Play.at("Model2").rotation;
		Play.run("wait 10");
		// Ten waits turn Rotator2 to 20 degrees of yaw, and Model2 turns as well.
		Assert.Equal(20, Play.at("Rotator2").rotation.eulerAngles.y, 2);
		Assert.NotEqual(model.eulerAngles, Play.at("Model2").rotation.eulerAngles);
		Play.run("click Manager disableRotators");
		Assert.False(Play.get<Manager>("Manager").rotators[2].enabled);
		Play.run("click Manager disableTrackeds");
		Assert.False(Play.get<DefaultTrackableEventHandler>("ImageTarget2").tracked);
		Assert.False(active("Rotator2"));
	}

	[Fact]
	public void theRenderStatusListsRotatorPositionsAndTheTrackedTarget() {
		ar();
		Play.run("click Manager enableTarget 2", "click Manager getRenderStatus");
		// Each rotator's position is written with one decimal, joined by commas, followed by a
		// newline and the tracked target's name.
		Assert.Equal("(0.0, 1.0, 1.0), (1.0, 1.0, 2.0), (0.0, 0.0, 3.0), \n ImageTarget2", Play.get<Text>("Status").text);
	}

	[Fact]
	public void moveToLevelLoadsThatLevelInPlaceOfAll() {
		ar();
		// Loading level 3 replaces every object: CrashKokkeilu appears and GUIManager is gone.
		Play.run("click Manager moveToLevel 3", "wait 1");
		Assert.NotNull(Engine.find("CrashKokkeilu"));
		Assert.Null(Engine.find("GUIManager"));
	}
}
