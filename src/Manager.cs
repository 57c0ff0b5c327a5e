/*
 * Drives the AR selection scene. Start hides the orbiting rotators, particles and light, moves
 * every target to the origin, and hides the play button in the GUI scene. enableTarget clears all
 * tracking, marks one target tracked, and calls checkTargets, which parents the particles, light
 * and rotators to each tracked target and shows the enabled rotators. checkTargets also starts
 * flying and stores the target's index in GUIManager.selectedShip for the game scene. While
 * flying, FixedUpdate spins every rotator each physics step.
 */
using UnityEngine;
using Vuforia;
using System;
using UnityEngine.UI;

public class Manager : MonoBehaviour {
	// Test objects
	public ARObject[] ARObjects; 
	public Vessel[] vessels;
	public Rotator[] rotators;
	
	// ship
	public int loopPoint = 17;

	public Transform PathParent;
	public float speed = 30f;
	public float turnSpeed = 2f;
	
	// particles
	public Transform particles;
	public Transform pointLight;
	/// <summary>
	/// Only incremented, once per tracked target on each checkTargets call.
	/// </summary>
	private int targetsTracked = 0;
	public float zRotation = -15f;

	public Transform particlePos;
	
	// Testi
	public Transform Rotator;
	public Transform Rotator2;
	
	public GameObject sphere;
	
	private string trackedTarget = string.Empty;
	
	private Transform ship;
	
	public Text status;
	public static string statusText;

	// Selections
	private int selectedTarget;
	
	private bool flying = false;
	
	public static GameObject playGameButton;
	
	// Use this for initialization
	void Start () {
		
		for (int i = 0; i < rotators.Length; i++){
			rotators[i].rotator.gameObject.SetActive(false);
		}
		
		pointLight.gameObject.SetActive(false);
		particles.gameObject.SetActive(false);
		
		moveToZero();
		
		if ( GUIManager.guiScene ){
		    GUIManager.LoadingImage.SetActive(false);
		    GUIManager.loading = false;
		    playGameButton = GameObject.Find("PlayTheGame");
		    playGameButton.SetActive(false);
		}
	}

	/// <summary>
	/// Each step turns every rotator about y by its speed in degrees; rotators with rotate set also
	/// spin their first child on all axes.
	/// </summary>
	void FixedUpdate () {
		if ( flying ){
			for (int i = 0; i < rotators.Length; i++){
				Rotator currentRotator = rotators[i];
				currentRotator.rotator.Rotate(Vector3.up * currentRotator.speed);
				
				if (currentRotator.rotate){
					currentRotator.rotator.GetChild(0).Rotate(Vector3.one * currentRotator.rotateSpeed);
				}
			}
		}
	}
	public void getRenderStatus(){
		statusText = string.Empty;
		for (int i = 0; i < rotators.Length; i++){
			statusText = statusText + rotators[i].rotator.position + ", ";
		}
		status.text = statusText + "\n " + trackedTarget;
		
	}

	/// <summary>
	/// The index must be valid for both ARObjects and rotators. Clearing everything first means
	/// this path leaves exactly one target marked tracked.
	/// </summary>
	public void enableTarget( int slection ){
		
		// First disable all
		disableTrackeds();
		
		this.ARObjects[slection].target.tracked = true;
		this.rotators[slection].enabled = true;
		
		this.checkTargets();
	}

	public void disableTrackeds(){
		for (int i = 0; i < ARObjects.Length; i++){
				
				ARObjects[i].target.tracked = false;
				
		}
		
		// Rotators are indexed with ARObjects.Length, so rotators needs at least as many entries.
		for (int i = 0; i < ARObjects.Length; i++){
				
				rotators[i].enabled = false;
				rotators[i].rotator.gameObject.SetActive(false);
				
		}
	}
	
	public void disableRotators(){
	    for (int i = 0; i < ARObjects.Length; i++){
                
                rotators[i].enabled = false;
        }
	    
	    
	}

	
	/// <summary>
	/// For each tracked target, the particles and light move under it, and every rotator is
	/// reparented there. Only enabled rotators are shown and moved to local (0, 0, z), keeping
	/// their distance along z. If several targets are tracked, the last one wins.
	/// </summary>
	public void checkTargets(){
		
		
		trackedTarget = string.Empty;
		
		
		for (int i = 0; i < ARObjects.Length; i++){
			
			
			if ( this.ARObjects[i].target.tracked ){
				// Flying is TRUE!!
				flying = true;
				particles.gameObject.SetActive(true);
				particles.position = particlePos.position;
				particles.SetParent( this.ARObjects[i].target.transform );
				
				pointLight.gameObject.SetActive(true);
				pointLight.SetParent( this.ARObjects[i].target.transform );
				pointLight.localPosition = new Vector3(0, 5.2549f, 0);
				
				rotators[i].enabled = true;
                        
                for (int k = 0; k < rotators.Length; k++){
                    rotators[k].rotator.SetParent( this.ARObjects[i].target.transform );
                    
                    if ( rotators[k].enabled ){
                        rotators[k].rotator.gameObject.SetActive(true);
                        Debug.Log (rotators[k].rotator.position.z);
                        
                        Vector3 newPosition = new Vector3(0, 0, rotators[k].rotator.localPosition.z);
                        
                        rotators[k].rotator.localPosition = newPosition;
                    }
                    
                }	
				
				trackedTarget = ARObjects[i].target.name;
				targetsTracked++;
				
				
				// GameManager's Start uses this index to choose from its ships array.
				GUIManager.selectedShip = i;
			}
		}
	}
	
	public void moveToZero(){
	    for (int i = 0; i < ARObjects.Length; i++){
            ARObjects[i].target.transform.position = Vector3.zero;
        }
	}
	
	public void moveToLevel( int level ){
	    Application.LoadLevel(level);
	}
}

[Serializable]
public class Rotator{
	public Transform rotator;
	public bool enabled;
	public float speed;
	public bool rotate;
	public float rotateSpeed;
}

[Serializable]
public class Vessel{
	public GameObject prefab;
	public Transform ship;
	public Transform targetPoint;
	public int selectedPoint;
	public int startPoint;
	public bool flying;
}

[Serializable]
public class ARObject{
    public string Name;
    
    public int themeNumber;
    
	public DefaultTrackableEventHandler target;
	
	public Transform targetSphere;
	
	public GameObject prefab;
}
