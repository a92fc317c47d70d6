/*
 * Throws bottles on a timer and slows time around shots. Update counts down throwTimer; when it
 * runs out it plays a swoosh and launches a copy of bottleToClone from this object's position with
 * random size, mass, impulse and spin. LateUpdate rescans tagged bullets and bottles each frame to
 * switch bullet-time on and off. After the player dies, Update holds half speed until slowmotimer
 * runs out, then eases time back up and shows the repeat canvas once. These time-scale steps are
 * skipped while GameData.pause is set.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class ThrowingBottles : MonoBehaviour {
	public Player player;
	public Rules rules;
	public GameObject quit_button;
	public GameObject repeat_canvas;
	public AudioSource swosh;

	public GameObject bottleToClone;
	private GameObject[] bullets;
	private GameObject[] bottles;
	public float throwTimer;

	public float slowmotimer;
	public float resettimer;

	private bool repeat_canvas_shown;
	private bool everyplayshown;

	// Use this for initialization
	void Start () {
		//analytics

		string customEventName = "Game Mode";

		var customEventParameterDictionary = new Dictionary<string, object>();
		
		customEventParameterDictionary.Add("Bottles", GameData.nickname + " plays bottles.");
		
		Analytics.CustomEvent(customEventName, customEventParameterDictionary);

		// Length of the death slow motion in scaled seconds; at a time scale of 0.5 this lasts
		// about two real seconds.
		slowmotimer = 1f;
		quit_button.SetActive (false);
	}
	
	void LateUpdate () {		
		// Arrays are refreshed every frame, so bottles and bullets spawned since the last frame
		// are included.
		bullets = GameObject.FindGameObjectsWithTag ("P_Bullet");
		bottles = GameObject.FindGameObjectsWithTag ("Bottle");

		if (!GameData.pause) {
			bool near = false;
			foreach (GameObject bullet in bullets) {
				foreach (GameObject bottle in bottles) {
					// Any bullet within 5 units of any bottle drops time to 0.05, and a far pair
					// restores 1 only while no near pair has been found.
					if (Vector3.Distance (bullet.transform.position, bottle.transform.position) <= 5f) {
						Time.timeScale = 0.05f;
						near = true;
					} else {
						if (Time.timeScale < 1f && !near) {
							Time.timeScale = 1f;
						}
					}
				}
			}
			// Once the near pair is gone, with no far pair left to restore it, 0.05 ends here.
			if (!near && Time.timeScale == 0.05f) {
				Time.timeScale = 1f;
			}
		}
	}

	void Update () {
		// Copies the shared token count into the label each frame, so fame picked up by tokens
		// shows at once.
		rules.Fame.text = GameData.fame_tokens.ToString ();
		throwTimer -= Time.deltaTime;

		if (throwTimer <= 0f) {
			swosh.Play ();
			GameObject clone = Instantiate (bottleToClone, transform.position, transform.rotation);
			clone.transform.localScale = new Vector3 (Random.Range (1, 4),Random.Range (1f, 1.5f), 1f);
			// The integer Random.Range(1, 4) gives 1, 2 or 3, so width 1 gets mass 3 and widths 2
			// and 3 get mass 3.5.
			if (clone.transform.localScale.x == 1f) {
				clone.GetComponent<Rigidbody2D> ().mass = 3f;
			} else if (clone.transform.localScale.x >= 2f) {
				clone.GetComponent<Rigidbody2D> ().mass = 3.5f;
			}
			
			clone.GetComponent<Rigidbody2D> ().isKinematic = false;
			// Impulse sends each bottle leftward and upward; the next throw comes after another
			// 0.5 to 2 seconds.
			clone.GetComponent<Rigidbody2D> ().AddForce (new Vector2(Random.Range(-110f, -220f),Random.Range(70f, 140f)), ForceMode2D.Impulse);
			clone.GetComponent<Rigidbody2D> ().AddTorque (Random.Range (-10f, 10f), ForceMode2D.Impulse);
			throwTimer = Random.Range (0.5f, 2f);
		}

		if (player.Dead && slowmotimer > 0f && !GameData.pause) {
			slowmotimer -= Time.deltaTime;
			Time.timeScale = .5f;
		} else if (slowmotimer <= 0f && !GameData.pause){
			// Adds 2 × deltaTime each frame until the scale reaches 1.
			if (Time.timeScale < 1f) {
				Time.timeScale += (2f * Time.deltaTime);
			}
		}

		if (slowmotimer <= 0f) {
			resettimer -= Time.deltaTime;
			// The flag keeps the canvas from being activated again on every later frame.
			if (!repeat_canvas_shown) {
				repeat_canvas.SetActive (true);
				repeat_canvas_shown = true;
			}
		}
	}

	public void QuitToMenu() {
		// Both buttons find the LoadingScreen object when clicked and ask it by message to load a
		// level index.
		GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 1);
	}

	public void Restart() {
		GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 4);
	}
}
