/*
 * Runs a side-scrolling cave flight. Ground and roof are each a list of (x, height) control
 * points, and ground2 and interpolate turn them into smooth curves; stageGen2 adds 32-unit chunks
 * of points and tiles as the ship nears the end of the list. Start applies the selected
 * SpaceShip's materials and multipliers, seeds both lists, places the first can and the ship, and
 * generates the first chunk. Each frame, Update calls moveKone2, which turns input into
 * speedX/speedY, bounces the ship off both curves, spends Fuel, adds Score and moves the camera.
 * Static fields such as Fuel, Score, Bonus, moving and normal can be read and set from outside
 * this class, and when Fuel is spent and the ship has slowed, GameOver shows a panel and a web
 * view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

// This class has all the needed code for generating the game scene in a procedural way
// Basicly what it does is that it draws the tile so they make pattern like a wave
public class GameManager : MonoBehaviour {
	private int clicks;
	/// <summary>
	/// Drawn in Start from 5 to 19, because Random.Range with int bounds excludes the upper bound.
	/// </summary>
	private int randomClick;
	/// <summary>
	/// The newest can; createNewCan overwrites it, and Start moves the first one to a fixed spot.
	/// </summary>
	private GameObject batteryCan;
    public static bool canDestroyed = false;
    // Variables needed for functioning
    public Transform ship;
	// Clicking variables
	public float clickSpeed;
	
	// Tiles
	public GameObject roofTilePrefab;
	public GameObject groundTilePrefab;
	public Transform roofTiles;
	public Transform groundTiles;
	public Transform backgrounds;
	
	// Drawed objects
	private int XTileAmount;
	public float tileWidth;
	public float tileHeight;
	
	// Settings and start actions
	public float startMoveAmount;
	public float startSpeed;
	public GameObject CanPrefab;
	public Text FuelText;
	public Text ScoreText;
	public Text status;
	public Text FPSDisplay;
	public Transform GOPanel;
	public float amp;
	public SpaceShip[] ships;
	private float timeElapsed;

    /// <summary>
    /// Set to 1000 in Start. Thrust, steering, terrain hits and koneCollided drain it, each can
    /// collected through createNewCan(true) adds 75, and Update clamps it at 0.
    /// </summary>
    public static float Fuel;
    public static int Score;
    /// <summary>
    /// Score multiplier from 1 to 5, recomputed every frame in moveKone2 from the current speed; it
    /// also scales the score for a collected can.
    /// </summary>
    public static int Bonus;

    private float turning = 0.01f;
	private float acceleration = 0.004f;
	private float testSpeed;
	/// <summary>
	/// Start reassigns it to 50 * 0.00001, which is the same 0.0005; while not thrusting, speedX
	/// loses this much per frame.
	/// </summary>
	private float deceleration = 0.0005f;

	private float angle2 = 0;

	// Kartan palaset
	private int xPosition = 0;
	
	private int xgPosition = 0;
	
	/// <summary>
	/// The camera's x is kept this far ahead of the ship in moveKone2.
	/// </summary>
	private float cameraXOffset = 5.5f;

	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	private float updateInterval = 0.5f;
	
	/// <summary>
	/// Filled by the FPS coroutine as frames counted over one frequency-second window.
	/// </summary>
	private int fps;
	private float fuelConsumption = 1f;
	private float prev;
	private float blocksAdded;
	
	private int gPosition;
	
	private float speedX;
	private float speedY;
	
	private float frequency = 0.5f; // Update frequency
	/// <summary>
	/// Index of the background child to move next; it wraps to 0 after the last child.
	/// </summary>
	private int moveBackground = 0;
	/// <summary>
	/// Counts the 16-unit steps the ship has passed; the next background jump happens at
	/// backgroundChanges * 16.
	/// </summary>
	private int backgroundChanges = 0;

	private int XTiles = 40;
	private int YTiles = 5;
	private int tileAmount = 5;
	
	private float[,] groundPos = new float[100, 2];
	private float[,] roofPos = new float[100, 2];
	/// <summary>
	/// Each entry is a two-element list [x, height] in ascending x. ground2 needs at least one
	/// entry and that ordering, and stageGen2 extends the list from its last x.
	/// </summary>
	private List<List<float>> groundList = new List<List<float>>();
	private List<List<float>> roofList = new List<List<float>>();
	
	// Testaamisessa käytettävää
	public static int direction;
	public static bool running = true;
	public static bool collision;
	/// <summary>
	/// Surface normal read by koneCollided. It must be non-zero there, because the projection
	/// divides by its squared length.
	/// </summary>
	public static Vector3 normal;
	public static float yPositionText;

    // Muuta
    public static AudioSource music;
    public Transform cube;
    public Transform destroyer;
    public Slider turningSpeed;
    public Text currentTurning;
    private bool muted = false;
    public static int moveDirection;
    /// <summary>
    /// Set by accelerate and cleared by stop or when fuel runs out; while true, moveKone2 burns
    /// fuelConsumption per frame and calls accelerateKone with moveDirection.
    /// </summary>
    public static bool moving = false;

    public GameObject Webview;
    /// <summary>
    /// GameOver sets this before its first yield when GUIManager.guiScene is true, so the fuel-out
    /// branch in moveKone2 starts that coroutine only once in that case.
    /// </summary>
    private bool GameOverShowed = false;

    private UniWebView uwv;
    
    private Transform GameGoPanel;
    
    private RectTransform gameOver;

    private bool started;
	
	// Use this for initialization
	void Start () {
        uwv = Webview.GetComponent<UniWebView>();
        uwv.backButtonEnable = false;

        if ( GUIManager.guiScene  ){
		    GUIManager.LoadingImage.SetActive(false);
		    GUIManager.loading = false;
		}
		
		// Fuel and Score are static and keep their values across scene loads, so they are reset
		// here.
		Fuel = 1000;
		Score = 0;
		deceleration = 50 * 0.00001f;
		randomClick = Random.Range(5, 20);

        Debug.Log(randomClick);
		// Yleinen muuttuja x akselin laskemiselle
		List<float> xPos = new List<float>();
		// First ground point at x 10, height 3; the roof seed is at the same x with height 8.
		// ground2 returns these heights for any x left of 10, so the start is a flat corridor
		// around the ship's y of 5.5.
		xPos.Add(10);
		xPos.Add(3);

		// Generate ground
		groundList.Add(xPos);

		List<float> xPos2 = new List<float>();
		xPos2.Add(10);
		xPos2.Add(8);

		// Generate roof
		roofList.Add(xPos2);

        // Lisätään musiikki
        music = GetComponent<AudioSource>();

        if (GUIManager.muted)
        {
            music.Stop();
            muted = true;
        }

        // Settings for ship
        SpaceShip shipSettings = ships[GUIManager.selectedShip];
        roofTilePrefab.GetComponent<Renderer>().material = shipSettings.tileModel;
        groundTilePrefab.GetComponent<Renderer>().material = shipSettings.tileModel;
        CanPrefab.GetComponent<Renderer>().material = shipSettings.canPrefab;
        ship.GetComponent<Renderer>().material = shipSettings.shipPrefab;

        // ParameterSet for ships changing game difficulty
        acceleration *= shipSettings.acceleration;
        turning *= shipSettings.turning;
        fuelConsumption *= shipSettings.fuelConsumption;

        Debug.Log(acceleration + " " + turning + " " + fuelConsumption);
        
        // Seinän ja lattian kerrossetit
        for (int i = 0; i < roofTiles.childCount; i++){
            roofTiles.GetChild(i).GetComponent<Renderer>().material = shipSettings.tileModel;
        }
        
        for (int i = 0; i < groundTiles.childCount; i++){
            groundTiles.GetChild(i).GetComponent<Renderer>().material = shipSettings.tileModel;
        }

		// Ensimmäinen tölkki
		createNewCan(false);

        Vector3 newPosition = new Vector3(10, 5.50f, 0);
        batteryCan.transform.position = newPosition;
       
        timeleft = updateInterval;

        // Generate ground
        gPosition = 0;
        
        // Extends both curves from x 10 to 42 and lays the first tiles along them.
        stageGen2();


        turningSpeed.value = acceleration;
        currentTurning.text = "" + acceleration;

        // With speedY at 0, Atan2 gives 0, so the ship starts level. speedX is then reset to 0, so
        // the ship starts still.
        speedX = 0.0001f;
        float rotationID = Mathf.Atan2(speedY, speedX);
        float rotation = rotationID * Mathf.Rad2Deg;
        ship.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        speedX = Mathf.Cos(rotationID) * 0.0001f;
        Vector3 xNew = new Vector3(0, 5.50f, 0);
        ship.position = xNew;
        speedX = 0;
        GameOverShowed = false;

        GameGoPanel = GameObject.Find("GameGoPanel").transform;
        GameGoPanel.localScale = Vector3.zero;
        StartCoroutine(GO());
        
        gameOver = GameObject.Find("GameOverImage").GetComponent<RectTransform>();

        Debug.Log(gameOver.rect.height);
        Debug.Log(Screen.height);
	}
	
	/// <summary>
	/// After 0.5 s the panel scales from zero to full size, holds for about 1 s, swells to five
	/// times that size, and 0.3 s later is hidden again by zero scale.
	/// </summary>
	IEnumerator GO() {
        yield return new WaitForSeconds(0.5f);
        GameGoPanel.scaleTo(0.05f, Vector3.one);
        yield return new WaitForSeconds(1);
        GameGoPanel.scaleTo(0.1f, Vector3.one*5);
        yield return new WaitForSeconds(0.3f);
        GameGoPanel.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Counts the frames rendered during a real-time window of frequency seconds and rounds the
	/// rate; for example, 30 frames in 0.5 s gives 60.
	/// </summary>
	IEnumerator FPS() {
        // Infinite loop executed every "frequency" secs.  
        while (true) {  
            // Update the FPS meter every 0.5 seconds  
            int lastFrameCount = Time.frameCount;  
            float lastTime = Time.realtimeSinceStartup;  
            yield return new WaitForSeconds(frequency);  
            float timeSpan = Time.realtimeSinceStartup - lastTime;  
            int frameCount = Time.frameCount - lastFrameCount;  
    
            // Display it  
            fps = Mathf.RoundToInt(frameCount / timeSpan);  
        }  
    }  
    
    /// <summary>
    /// Handler attached in GameOver for the score page. On a successful load it shows the view and
    /// calls the page's setScore function with the current Score.
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        if (success) {
            webView.Show();
            uwv.EvaluatingJavaScript("setScore(" + Score + ")");
        }
        else {
            Debug.LogError("Something wrong in webview loading: " + errorMessage);
        }
    }

	// Update is called once per frame
	void Update () {

        // Movement runs first, so the chunk and background checks below see this frame's ship
        // position.
        moveKone2();

		// Huippu pisteemme
		yPositionText = ship.position.y;
		
		// Luodaan uusia palikoita
		if(ship.position.x > groundList[groundList.Count - 1][0] - 16){
            stageGen2();
		}
		
		// Backgrounds leapfrog in turn. The first frame moves child 0 to x 16, and passing x 16
		// moves child 1 to 32, with each child reused round-robin.
		if (ship.position.x > backgroundChanges * 16){
            Vector3 newBackgroundPosition = backgrounds.GetChild(moveBackground).position;
            backgroundChanges++;
            newBackgroundPosition.x = (backgroundChanges * 16);
            backgrounds.GetChild(moveBackground).position = newBackgroundPosition;
			Debug.Log("Tausta vaihtuu");
            if (moveBackground + 1 < backgrounds.childCount){
                moveBackground++;
            } else {
                moveBackground = 0;
            }
		}

        // The destroyer advances by the same horizontal step as the ship.
        Vector3 position2 = destroyer.position;
        position2.x += speedX;
        destroyer.position = position2;
        

		if(Fuel <= 0){
		    Fuel = 0;
		}
	}
	
	// Laske deltatime
	private void calculateDT(){
		float ms  = (1000 / fps);
		float now = float.Parse(System.DateTime.Now.ToString());
		float dt = now - prev;
		if (dt >= ms) prev = now - (dt % ms);
	}


	/// <summary>
	/// Per-frame ship physics. Input changes the velocity, thrust and coasting adjust speedX, and
	/// steering costs fuel. Score is added, then the ship is aimed along its velocity. Hitting
	/// either terrain curve reflects the heading, then the velocity is rebuilt and clamped and the
	/// ship moves. Game over is checked last, and the camera follows.
	/// </summary>
	private void moveKone2(){
        // speedY before input, compared after thrust and coasting to charge fuel for steering.
        float oldRotation = speedY;
        if (Application.isMobilePlatform){
            if (Fuel > 0 && speedX > 0){
                // Tilt steers harder as the ship goes faster, because it is scaled by speedX * 10;
                // there is no steering with empty fuel or zero speedX.
                speedY -= turning * Input.acceleration.x * (speedX * 10);
            }
        } else {
            // Napin painalluksista
            if (Input.GetAxis("Horizontal") > 0 ){
                speedX += acceleration;
            }

            if (Input.GetAxis("Horizontal") < 0 ){
                speedX += -acceleration;
            }

            if (Input.GetAxis("Vertical") > 0 ){
                speedY += acceleration * (speedX + 1);
            }

            if (Input.GetAxis("Vertical") < 0 ){
                speedY += -acceleration * (speedX + 1);
            }
        }
		
		// Muokataan nopeutta napilla
		if (moving){
            Fuel -= fuelConsumption * 1;
			accelerateKone(moveDirection);
		}

		// Coasting takes 0.0005 off speedX per frame; at or below that, both speeds are zeroed.
		// speedX is clamped to at least 0.001 further down, so the ship still creeps forward.
		if (!moving && speedX > deceleration){
			speedX -= deceleration;
		} else if (!moving && speedX <= deceleration){
			speedX = 0;
			speedY = 0;
		}
		
		// Any change to speedY of more than 0.001 this frame costs 1 fuel, including the zeroing
		// above.
		if (Mathf.Abs(speedY - oldRotation) > 0.001f){
			Fuel -= 1;		
		}
	
		// Bonus still holds last frame's value here; for example, speed 0.1 gives CeilToInt(2) = 2
		// points times Bonus.
		float speed = Mathf.Sqrt(speedX * speedX + speedY * speedY);
		if (speed > 0.01){
			Score += Mathf.CeilToInt(speed * 20) * Bonus;
        }
        float rotationID = Mathf.Atan2(speedY, speedX);
        float rotation = rotationID * Mathf.Rad2Deg;
        ship.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));

        // Translation
        float yPosition = ground2(ship.position.x, groundList);
        float lYPos = ground2(ship.position.x - 0.001f, groundList);
        float angle = Mathf.Atan2(yPosition - lYPos, 0.001f) - 1.5707964f;
        // Below the ground, the heading is mirrored across the surface: on flat ground, 2 *
        // (-PI/2) - r + PI = -r, so a dive at -30 degrees leaves at +30. Speed drops to 30%, and
        // the ship is snapped onto the curve. Fuel is charged on the reduced speed: 0.1 becomes
        // 0.03, which costs CeilToInt(60) = 60 at fuelConsumption 1.
        if (ship.position.y < yPosition) {
            rotationID = angle * 2 - rotationID + Mathf.PI;
            speed *= 0.3f;
            Vector3 position = ship.position;
            position.y = yPosition;
            ship.position = position;
            Fuel -= Mathf.CeilToInt(speed * 2000 * fuelConsumption);
        }
        // The cube marks the ground point under the ship and is tilted by the normal angle.
        cube.position = new Vector3(ship.position.x, yPosition, 0);
        cube.rotation = Quaternion.Euler(new Vector3(0, 0, angle * Mathf.Rad2Deg));
        float roofYPosition = ground2(ship.position.x, roofList);
        float roofLYPos = ground2(ship.position.x - 0.001f, roofList);
        float roofAngle = Mathf.Atan2(roofYPosition - roofLYPos, 0.001f) - 1.5707964f;
        // Same reflection against the roof: a flat roof also gives -PI/2, so a climb at +30
        // degrees turns to -30.
        if (ship.position.y > roofYPosition) {
            rotationID = roofAngle * 2 - rotationID + Mathf.PI;
            Vector3 position2 = ship.position;
            position2.y = roofYPosition;
            ship.position = position2;
            speed *= 0.3f;
            Fuel -= Mathf.CeilToInt(speed * 2000 * fuelConsumption);
        }

        // Nopeus x- ja y-akselille
        speedX = Mathf.Cos(rotationID) * speed;
        speedY = Mathf.Sin(rotationID) * speed;

        // The ship never moves backward: a reflection with a negative x component is flattened to
        // 0.001 and keeps its vertical part.
        speedX = Mathf.Clamp(speedX, 0.001f, 1);
        
        // Equals CeilToInt(speed * 5) kept between 1 and 5; for example, speed 0.3 gives 2, and
        // any speed of 0.8 or more gives 5.
        Bonus = Mathf.Clamp(Mathf.CeilToInt(speed / 2 * 10), 1, 5);

        // Vector
        Vector3 translation = new Vector3(speedX, speedY, 0);

        // Liikkuminen
        ship.position += translation;
		

		// Game over
		if(Fuel <= 0 && !GameOverShowed){
			Fuel = 0;
			
			moving = false;
			Debug.LogWarning("Bensa loppui!");
			if (speedX <= 0.01f){
				speedY = 0;
				speedX = 0;
				StartCoroutine(GameOver());
			}
		}
		
		// Moving camera
		Vector3 cameraPos = Camera.main.transform.position;
		cameraPos.x = ship.position.x + cameraXOffset;
		Camera.main.transform.position = cameraPos;
		
	}

    #region debug

    /// <summary>
    /// Variant frame routine: it runs moveKone2, pushes the ship and camera 0.1 per frame while
    /// testSpeed and Fuel are positive, shifts the can back by the same amount, and adds a chunk at
    /// each background jump instead of by distance to the list end.
    /// </summary>
    private void UpdateOld(){

        moveKone2();

		if ( testSpeed > 0 && Fuel > 0 ){
			float clickingSpeed = 0.1f;
			// Moving ship
			ship.position += (Vector3.right * clickingSpeed);
			
			// Moving camera
			Vector3 cameraPos = Camera.main.transform.position;
			cameraPos.x = ship.position.x;
			Camera.main.transform.position = cameraPos;

			// Moving battery
			if (batteryCan != null){
				batteryCan.transform.position += (Vector3.left * clickingSpeed);
			}
		}
		

		if(Fuel <= 0 && running){
			Fuel = 0;
		    running = false;
		    Debug.Log("Bensa loppui!");
		    if (GUIManager.guiScene && speedX == 0){
		    	speedY = 0;
		    	
				StartCoroutine(GameOver());
				
		    }
		}
		
		if (ship.position.x > backgroundChanges * 16){
            Vector3 newBackgroundPosition = backgrounds.GetChild(moveBackground).position;
            backgroundChanges++;
            newBackgroundPosition.x = (backgroundChanges * 16);
            backgrounds.GetChild(moveBackground).position = newBackgroundPosition;
			Debug.Log("Tausta vaihtuu");
            if (moveBackground + 1 < backgrounds.childCount){
                moveBackground++;
            } else {
                moveBackground = 0;
            }
            stageGen2();
		}

        Vector3 position = destroyer.position;
        position.x += speedX;
        destroyer.position = position;

        if(moving && running){
            accelerateKone(moveDirection);
		} else if (speedX > deceleration){
		    speedX -= deceleration;
		}
	}
    #endregion

    /// <summary>
    /// Does nothing beyond one yield outside the GUI scene. Otherwise it scales up the GUIManager's
    /// GOPanel after 0.5 s, then 2 s later enables the web view with a top inset of 31.25% of the
    /// screen height (600 px on a 1920 px screen). In a test game it shows one page at once;
    /// otherwise it waits for OnLoadComplete to show the page and push the score.
    /// </summary>
    IEnumerator GameOver() {
        
    	if (GUIManager.guiScene){
    	    
			Fuel = 0;
		    
    	    GameOverShowed = true;
    	    
    		Transform goPanel = GameObject.Find("GUIManager").GetComponent<GUIManager>().GOPanel;
	    	yield return new WaitForSeconds(0.5f);
	        goPanel.scaleTo(1f, Vector3.one);
	        
	        yield return new WaitForSeconds(2);

	        Webview.SetActive(true);
	        
	        
	        uwv.insets.top = Mathf.CeilToInt(Screen.height * 0.3125f);
            if (GUIManager.isTestGame){
                uwv.url = "http://game-scores.example/toplist.html";
		        uwv.Show();
            } else {
                uwv.url = "http://game-scores.example/score.html";
                uwv.OnLoadComplete += OnLoadComplete;
            }
	        
    	}
    	else{yield return null;}
	}

    public void muutaTeksti(){
        currentTurning.text = turningSpeed.value + "";
    }
    
    /// <summary>
    /// Copies the slider value into acceleration; turning is left unchanged.
    /// </summary>
    public void setTurning(){
    	acceleration = turningSpeed.value;
    }

    /// <summary>
    /// Flips the local muted flag and stops or plays this object's AudioSource; GUIManager.muted is
    /// not changed.
    /// </summary>
    public void toggleSounds(){
        muted = !muted;
        if (muted){
            GetComponent<AudioSource>().Stop();
        } else {
            GetComponent<AudioSource>().Play();
        }
    }


    /// <summary>
    /// Bounce against the surface in normal. A fast, level ship (speedX over 0.35, speedY under
    /// 0.01) first drops to speedX 0.005. The velocity is then split into a part along the normal
    /// and a perpendicular part, and the normal part is reversed and scaled by 1.1. For example,
    /// (0.2, -0.1) against normal (0, 1) becomes (0.2, 0.11).
    /// </summary>
    public void koneCollided(){
        if (running){
            
            // Impact cost weights horizontal speed far more heavily; (0.2, -0.1) costs
            // CeilToInt(100 - 1) = 99.
            Fuel -= Mathf.CeilToInt(500*speedX + 10*speedY);
        }
        if (speedX > 0.35 && speedY < 0.01f) {
            speedX = 0.005f;
        }
		Vector3 dir = new Vector3(speedX, speedY, 0);
		
		float dot = Vector3.Dot(dir, normal);
		
		float dot2 = Vector3.Dot(normal, normal);
		Vector3 vector2d = (dot / dot2) * normal;
		
		Vector3 vector2p = dir - vector2d;
		
		// Changing the way ship bounces
		float aCoefficient = 1;
		float bCoefficient = 1.1f;
		Vector3 sum = (vector2p * aCoefficient) - (vector2d * bCoefficient);
		speedX = sum.x;
		speedY = sum.y;
		
		// An extra 20 fuel for nearly horizontal surfaces (normal y beyond ±0.95) and for normals
		// pointing mostly toward -x.
		if (normal.y > 0.95f || normal.y < -0.95f) {
			if (running){
				Fuel -= 20;
			}
		}
		
		if (normal.x < -0.95f && running){
			Fuel -= 20;	
		}
	}

    /// <summary>
    /// The result stays between 0.001 and 0.5, so braking with direction -1 slows the ship but
    /// never stops or reverses it.
    /// </summary>
    public void accelerateKone(int direction){
        speedX += direction * acceleration;
        speedX = Mathf.Clamp(speedX, 0.001f, 0.5f);
    }
    
    /// <summary>
    /// Thrust can only start while fuel remains; stop clears it.
    /// </summary>
    public void accelerate(int direction){
        if (Fuel > 0){
            moving = true;
            moveDirection = direction;
        }
    }

    public void stop(){
        Debug.Log("STOP");
        moving = false;
    }

	
	/// <summary>
	/// Simpler movement variant: tilt changes speedY within ±0.05, keys change speedX and speedY,
	/// the speeds are shown in status, and score and fuel are based on speed without the Bonus
	/// multiplier.
	/// </summary>
	private void moveKone() {
        if (Application.isMobilePlatform){
            if (running && speedX > 0){
                speedY -= turning * Input.acceleration.x;
                speedY = Mathf.Clamp(speedY, -0.05f, 0.05f);
            }
        } else {
        	if (running){
        		// Napin painalluksista
	            if ( Input.GetAxis("Horizontal") > 0 ){
	                speedX += acceleration;
	            }
	
	            if ( Input.GetAxis("Horizontal") < 0 ){
	                speedX += -acceleration;
	            }
	
	            speedY += 0.5f * Input.GetAxis("Vertical");
        	}
            
            status.text = "" + speedX + ", " + speedY;
            
        }
		// Fuel consumption
		float speed = Mathf.Sqrt(speedX * speedX + speedY * speedY);
		if (speed > 0.01){
			Score += Mathf.CeilToInt(speed * 20);
		}
		
		if (moving && running){
			Fuel -= Mathf.CeilToInt(speed * 2);
		}
		
		if (Input.GetAxis("Horizontal") != 0 && running){
			Fuel -= Mathf.CeilToInt(speed * 2);
		}
		
        float rotationID = Mathf.Atan2(speedY, speedX);
	}
	
	/// <summary>
	/// Appends 1 or 2 control points (int Random.Range excludes 3) spaced evenly over the next 32
	/// units. Each ground height is 1 to 4, and each roof is 3 to 5 above it. For example, from end
	/// 10 with two points, x values 26 and 42 are added. Tiles are then laid every 0.5 from the old
	/// end to 32 past it, inclusive.
	/// </summary>
	public void stageGen2(){
	    float xPos = 32;
	    
	    float rY = 11.64f;
	    float endPosition = groundList[groundList.Count - 1][0];
	    
	    float lastPosition = endPosition + xPos;
	    
	    int roadBlocks = Random.Range(1, 3);
	    
	    for (float i = 1; i <= roadBlocks; i++){

		    float maxHeight = Random.Range(1, 5);
		    
		    List<float> xPos1 = new List<float>();
		    float newXPosition = endPosition + i * (xPos / roadBlocks);
		    xPos1.Add(newXPosition);
		    xPos1.Add(maxHeight);
		    groundList.Add(xPos1);
		    
		    float newGrH = maxHeight + Random.Range(3, 6);
		    List<float> yPos2 = new List<float>();

		    yPos2.Add(newXPosition);
		    yPos2.Add(newGrH);
		    roofList.Add(yPos2);
		    
	    }
	    
	    float currentPosition = 0;
	    
	    while (currentPosition <= xPos){
            // round with 2 floors to the 0.5 below, so a height of 3.74 places a tile at 3.5; roof
            // tiles are lifted a further 0.25.
            float roofByPositionY = round(ground2(currentPosition + endPosition, roofList), 2);
	        createTile(currentPosition + endPosition, roofByPositionY + 0.25f, roofTiles, roofTilePrefab);
            roofByPositionY = round(ground2(currentPosition + endPosition, groundList), 2);
	        createTile(currentPosition + endPosition, roofByPositionY, groundTiles, groundTilePrefab);
	        
	        currentPosition += 0.5f;
	    }
	}
	
	/// <summary>
	/// Floors v to a multiple of 1/to; for example, to 2 steps by 0.5.
	/// </summary>
	private float round(float v, float to){
		return Mathf.Floor(v * to) / to;
	}
	
	/// <summary>
	/// Height of a curve at x. Outside the list's range it returns the first or last height.
	/// Inside, it scans segments from the end backward and eases between the two bracketing points.
	/// It needs a non-empty list in ascending x.
	/// </summary>
	private float ground2(float x, List<List<float>> gp){
	    float tp = Mathf.PI;
	    float hTP = tp * 0.5f;
	    
	    if (x <= gp[0][0])
	    	return gp[0][1];
	    
	    if (x >= gp[gp.Count - 1][0])
	    	return gp[gp.Count - 1][1];
	    
    	float cx;
    	float lx;
	    for (int i = gp.Count - 1; i > 0; i--){
	    	cx = gp[i][0];
	    	lx = gp[i - 1][0];
	    	if (x >= lx && x <= cx){
	    		// Fraction across the segment; x 18 between 10 and 26 gives 0.5.
	    		float atx = (x - lx)/(cx - lx);
	    		return interpolate(gp[i - 1][1], gp[i][1], atx);
	    	}
	    }

	    return 0;
	}

    /// <summary>
    /// Quadratic ease-in-out, so the terrain is flat at every control point: at 0.25 gives 0.125,
    /// 0.5 gives 0.5, and 0.75 gives 0.875.
    /// </summary>
    float interpolate(float from, float to, float at){
        at *= 2;

        if (at < 1) {
            at = at * at * 0.5f;
        } else {
            at -= 2;
            at = 1f - at * at * 0.5f;
        }

        return from + (to - from) * at;
    }
    
    private void moveShipMobile(){
    	Vector3 pos = ship.position;
    	pos.y += Input.acceleration.x;
    	status.text = "" + Input.acceleration.x;
    	ship.position = pos;
    	ship.Rotate(Vector3.forward * Input.acceleration.x * 5);
    }
	/// <summary>
	/// A mouse ray that hits a collider sets testSpeed and, while fuel remains, tweens the ship's y
	/// toward the hit point over 0.5 s.
	/// </summary>
	private void moveShip(){
		#region moveShip
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		
		// Osuu
		if (Physics.Raycast(ray, out hit)){
			testSpeed = 3;
			float angle = 0;
				
			angle = Mathf.Atan2(hit.point.y - ship.position.y, 
							hit.point.x - ship.position.x)* Mathf.Rad2Deg;
			// Siirtää liikkumista
			if (Fuel > 0){
				ship.positionTo(0.5f, new Vector3(ship.position.x, hit.point.y, 0));
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Places a can ahead of the ship, capped at the last generated ground x so it sits on built
	/// terrain. Ground and roof share their x values, so any gap between them is an eased blend of
	/// gaps of at least 3, which leaves at least 2 units for the random height. A scene object
	/// named Cans must exist.
	/// </summary>
	public void createNewCan( bool score ){
		// Luodaan uusi tölkki
		Debug.Log("Tölökki luotu");
		canDestroyed = false;
		
		// Add score and fuel
		if (score){
			Score += 20 * Bonus;
			Fuel += 75;
		}
		
		GameObject batteryCan  = Instantiate(CanPrefab) as GameObject;
		
		float xPosition = Mathf.Min(ship.transform.position.x + 32, groundList[groundList.Count - 1][0]);
		float yPosition = Random.Range(ground2(xPosition, groundList) + 0.5f, ground2(xPosition, roofList) - 0.5f);
		
		batteryCan.transform.position = new Vector3(xPosition, yPosition, 0);

		batteryCan.transform.SetParent(GameObject.Find("Cans").transform);
		
		this.batteryCan = batteryCan;
	}
	
	public void newWave(){
		generateScene();
	}
	
	/// <summary>
	/// About 35 samples of a sine with phase 1 rad, each advancing xPosition by one column and
	/// stacking roof tiles upward from the sine height while they stay below 5.
	/// </summary>
	void drawRoofWave(float amplitude, int frequency, int zeroPosition){
		for(float a = 0; a < 0.035; a += 0.001f){
	 		float height = amplitude * Mathf.Sin(2 * Mathf.PI * frequency * a + zeroPosition);
	 		xPosition++;
	 		for (float j = height; j + tileHeight < 5f; j += tileHeight){
	 			createTile(tileWidth * xPosition, j, roofTiles, roofTilePrefab);
	 		}
	 	}
	}
	
	/// <summary>
	/// Ground counterpart of drawRoofWave, stacking tiles downward from the sine height while they
	/// stay above -5.
	/// </summary>
	void drawGroundWave(float amplitude, int frequency, int zeroPosition){

	 	for(float a = 0; a < 0.035; a += 0.001f){
	 		float height = amplitude * Mathf.Sin(2 * Mathf.PI * frequency * a + zeroPosition);
	 		xgPosition++;
	 		for (float j = height; j - tileHeight > -5; j -= tileHeight){
	 			createTile(tileWidth * xgPosition, j, groundTiles, groundTilePrefab);
	 		}
	 	}
	}
	
	/// <summary>
	/// The world position is set after parenting, so the parent's transform does not offset the
	/// tile.
	/// </summary>
	void createTile(float XPos, float YPos, Transform tileParent, GameObject prefab){

			Vector3 newposition = new Vector3( XPos, YPos, 0 );
			
			GameObject oneSquareGround  = Instantiate(prefab) as GameObject;
		 	oneSquareGround.transform.SetParent(tileParent);
		 	oneSquareGround.transform.position = newposition;
	}
	
	/// <summary>
	/// Roof waves use amplitude 0.1 to 3 and ground waves 0.1 to 1.5, both with frequency 50 and
	/// phase 1.
	/// </summary>
	public void generateScene(){
		// Kyylä
	 	float amplitude1 = Random.Range(0.1f, 3);
	 	drawRoofWave(amplitude1, 50, 1);
	 	
	 	
	 	// Pohja
	 	amplitude1 = Random.Range(0.1f, 1.5f);
	 	drawGroundWave(amplitude1, 50, 1);
	}
	
	/// <summary>
	/// Loads scene index 0; static fields keep their values, and Fuel and Score are reset again in
	/// Start.
	/// </summary>
	public void restartGame(){
		Application.LoadLevel (0);
	}
	
	void moveTiles(Transform tiles, float amount, float speed){
		// Liikutetaan tilet yhtä palikkaa takaisin päin
		Vector3 newPos = tiles.position;
		newPos.x += - amount;
		tiles.positionTo(speed, newPos );
	}
	
	/// <summary>
	/// Appends tileAmount (5) columns after the XTileAmount columns already drawn; after drawScene
	/// these are columns 40 to 44.
	/// </summary>
	void drawMoreScene(){
		// Piirretään kentälle uusia palikoita
		
		// Kyylä
		drawTiles(tileAmount, YTiles, XTileAmount, -1, roofTiles);

		// Pohja 
		drawTiles(tileAmount, YTiles, XTileAmount, 1, groundTiles);		
		
		XTileAmount += tileAmount;
	}
	
	void drawScene(){
		// Piirretään kenttä
		
		// Kyylä
		drawTiles(XTiles, YTiles, XTileAmount, -1, roofTiles);

		// Pohja 
		drawTiles(XTiles, YTiles, XTileAmount, 1, groundTiles);
		
		XTileAmount = XTiles;
	}
	 
	/// <summary>
	/// The XTiles parameter is a column offset and hides the field of the same name. Each cell's
	/// local x is tileWidth * (column + offset), and its y steps by tileHeight in the sign of
	/// direction.
	/// </summary>
	void drawTiles(int XTileCount, int YTileCount, int XTiles, int direction, Transform tileParent){
		// X-akselin loppuun
		// Kyylä
		for (int j = 0; j < XTileCount; j++){
			for (int i = 0; i < YTileCount; i++){
				
				Vector3 newposition = new Vector3( tileWidth * (j + XTiles), direction * tileHeight * i , 0 );
				
				GameObject oneSquareGround  = Instantiate(roofTilePrefab) as GameObject;
			 	oneSquareGround.transform.SetParent(tileParent);
			 	oneSquareGround.transform.localPosition = newposition;
				
			}

		}	
	}	    
}

/// <summary>
/// Per-ship settings chosen by GUIManager.selectedShip. The three materials are applied to tiles,
/// cans and the ship, and the three floats multiply the base turning, acceleration and
/// fuelConsumption.
/// </summary>
[System.Serializable]
public class SpaceShip{
    // The ship's attributes
    public Material shipPrefab;

    public Material tileModel;

    public Material canPrefab;

    public float turning;

    public float acceleration;

    public float fuelConsumption;
}
