/*
 * A menu controller that shows one panel at a time and loads the Game and AR scenes additively. It
 * removes those scenes again by destroying objects with their tag. Each frame it copies
 * GameManager's fuel, score and bonus into text fields. selectedPage tracks the visible panel, and
 * backPage records where moveBackFromGame returns to. Start must run first, because it hides the
 * other panels and fetches the UniWebView used for highscores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GUIManager : MonoBehaviour {

    public static int selectedShip = 3;
	public GameObject[] panels;
    public Text FuelText;
    public Text ScoreText;
    public Text BonusText;

	public Sprite MusicOn;
	public Sprite MusicOff;

	public Image MuteButton;

	public Transform GOPanel;

	public static GameObject LoadingImage;

	private int selectedPage;
	private int backPage;
	public Text statusText;
	public static string targets = string.Empty;
	public static  bool guiScene = true;
	public static bool muted = false;
	public static string status = string.Empty;
	public static bool loading = false;
	public static bool isTestGame = false;

	public GameObject Highscores;
	UniWebView uwv;

	// Use this for initialization
	void Start () {
		LoadingImage = GameObject.Find ("Background");
		LoadingImage.SetActive (false);
		// Starting at 1 leaves panel 0 visible, which matches selectedPage's default of 0.
		for (int i = 1; i < panels.Length; i++) {
						panels [i].SetActive (false);
				}
		uwv = Highscores.GetComponent<UniWebView>();
		uwv.backButtonEnable = false;
		uwv.Hide ();
		Highscores.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
				}

        // CeilToInt rounds fuel up, so 0.2 shows as 1.
        FuelText.text = string.Empty+Mathf.CeilToInt(GameManager.Fuel);
        ScoreText.text = string.Empty + GameManager.Score;
        BonusText.text = "X" + GameManager.Bonus;
    }


	//Destroys all GameObjects of a spesific tag.
	void destroyScene(string scene){

		GameObject[] scenes = GameObject.FindGameObjectsWithTag (scene);
		foreach (GameObject singleScene in scenes) {
			Destroy(singleScene);
				}
		}

	//Toggles music and sounds
	public void toggleSounds(){
		muted = !muted;
		
		// An object tagged "Ship" with an AudioSource must exist when sounds are toggled.
		AudioSource Engine = GameObject.FindGameObjectWithTag( "Ship" ).GetComponent<AudioSource>();
				if (muted) {
						GameManager.music.Stop ();
						Engine.mute=true;
						MuteButton.sprite = MusicOff;
				} else {
						GameManager.music.Play();
						Engine.mute=false;
						MuteButton.sprite = MusicOn;
				}


		
		}

	//Starts acceleration of ship.
	public void accelerate(int direction){
		GameManager.moving = true;
		GameManager.moveDirection = direction;
		}
	//Stop ship acceleration
	public void stop(){
		Debug.Log ("STOP");
		GameManager.moving = false;
	}

	public void restartGame(){
		// Objects tagged "GameScene" are destroyed first, because the additive load keeps
		// everything already in the scene.
		destroyScene ("GameScene");
		Application.LoadLevelAdditive ("Game");
		GOPanel.scaleTo(0.3f,Vector3.zero);
	}

	public void restartGame(int ship){
		destroyScene ("GameScene");
		selectedShip = ship;
		Application.LoadLevelAdditive ("Game");
		GOPanel.scaleTo(0.3f,Vector3.zero);
	}

    //Opens web page link
    public void openInBrowser() {
        Application.OpenURL("http://web1.example/customers/2015-10/battery/?theme=1");
    }
		
	public void openGame( string end){
		
		destroyScene ("ARScene");
		// backPage is saved before changePage overwrites selectedPage.
		backPage=selectedPage;
		changePage (1);
			
	}
	//Changes GUI to selected panel.
	public void changePage(int selection){
		// The current panel is hidden before the new one is shown. selection must be a valid index
		// into panels.
		panels [selectedPage].SetActive (false);
		panels [selection].SetActive (true);
		selectedPage = selection;	
		}

	//Load AR Camera scene
	public void moveToAR(){
		LoadingImage.SetActive (true);
		changePage (2);
		loading=true;
		Application.LoadLevelAdditive ("AR");
		}

	//Init start menu.
	public void moveToStartMenu(){
		Debug.Log("Tuhotaan");
		destroyScene ("GameScene");
		destroyScene ("ARScene");
		GOPanel.localScale = Vector3.zero;
		changePage (0);

		

		}
	//Load Game scene
	public void moveToGame(bool testGame){
		LoadingImage.SetActive (true);
		if(!testGame)
			destroyScene ("ARScene");
		backPage=selectedPage;
		changePage (1);
		loading=true;
		isTestGame = testGame;
		// The Game scene loads half a second after the loading image is turned on.
		StartCoroutine (enableLoadingImage ());
		}
		
	IEnumerator enableLoadingImage (){
		yield return new WaitForSeconds(0.5f);
			
		Application.LoadLevelAdditive ( "Game" );
		
	}
	//Load previous scene and destroy game scene gameobjects
	public void moveBackFromGame(){
		// This local GOPanel, found by the name "GameGoPanel", hides the field of the same name.
		Transform GOPanel = GameObject.Find ("GameGoPanel").transform;
		GOPanel.localScale = Vector3.zero;
		// Page 0 is the start menu, which needs no AR scene, so AR is reloaded only when returning
		// to another page.
		if(backPage!=0){
			LoadingImage.SetActive(true);
			loading=true;
			Application.LoadLevelAdditive ("AR");
			}
		destroyScene ("GameScene");
		changePage (backPage);

		}
	//Load Game without loading screen
	public void moveToGame2(){
		destroyScene ("ARScene");
		backPage=selectedPage;
		changePage (1);
		}
	//Load AR scene from the game menu
	public void moveToMenu(){

		moveToAR ();
		}
	//Shows the highscore web view in GUI
	public void showHighscore(){
		changePage (3);
		Highscores.SetActive (true);
		uwv.Show();
		uwv.Reload ();
		}
	public void hideHighscore(){
		changePage (0);
		uwv.Hide ();
		Highscores.SetActive (false);
	}
	public void executeJavascript(){
		// With a score of 42 this evaluates "setScore(42)" in the web view.
		uwv.EvaluatingJavaScript ("setScore(" + GameManager.Score + ")");
	}
}
