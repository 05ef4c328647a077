/*
 * Drives the player car each physics step by turning throttle and steering values into torque,
 * brakes and steer angles on four wheel colliders. Update clears those values every frame and
 * refills them from touch zones, or from the keyboard axes in the Windows editor. Trigger
 * callbacks track whether the car overlaps a "Line". Stopping inside "Finish" while off a line
 * passes the level, and a hard hit on a "Fail" object fails it; each then schedules a scene load.
 * Stopping inside any other tagged trigger loads the scene its tag names. The highest scene
 * reached and the chosen body color persist in PlayerPrefs.
 */
using UnityEngine;

public class carCtrl : MonoBehaviour {

	public WheelCollider RR;
	public WheelCollider RL;
	public WheelCollider FL;
	public WheelCollider FR;
	/// <summary>
	/// Steering and throttle; touch sets them to -1 or 1, and editor axes can give fractions.
	/// </summary>
	private float h;
	private float v;
	public UnityEngine.UI.Text Info;
	/// <summary>
	/// Passed and Failed latch until the scene reloads, blocking input and any second result.
	/// </summary>
	private bool Passed;
	private bool Failed;
	private bool OnLine;
	private int myColor;
	public UnityEngine.UI.Text cBox;
	private int highLvl;
	/// <summary>
	/// True only in scene 0; it skips Fail handling and Escape, and it enables the color label.
	/// </summary>
	private bool Menu;
	
	public AudioClip Ding;
	public AudioClip Hard;

	void Start () {
		if (Application.loadedLevel == 0) {
			Menu = true;
		}
		// GetInt defaults to 0 here; entering a higher scene raises the saved value, e.g. stored 3
		// in scene 5 saves 5.
		highLvl = PlayerPrefs.GetInt("Level");
		if (Application.loadedLevel > highLvl) {
			highLvl = Application.loadedLevel;
			PlayerPrefs.SetInt("Level", highLvl);
		}
		// Index 0 leaves the material's own color; indices 1–7 follow the same order ChangeColor
		// cycles through.
		myColor = PlayerPrefs.GetInt("Color", 0);
		if (myColor == 0) {
		} else if (myColor == 1) {
			gameObject.renderer.materials[0].color = Color.cyan;
			if (Menu) {cBox.text = "Cyan"; }
		} else if (myColor == 2) {
			gameObject.renderer.materials[0].color = Color.grey;
			if (Menu) {cBox.text = "Grey"; }
		} else if (myColor == 3) {
			gameObject.renderer.materials[0].color = Color.green;
			if (Menu) {cBox.text = "Green"; }
		} else if (myColor == 4) {
			gameObject.renderer.materials[0].color = Color.magenta;
			if (Menu) {cBox.text = "Magenta"; }
		} else if (myColor == 5) {
			gameObject.renderer.materials[0].color = Color.red;
			if (Menu) {cBox.text = "Red"; }
		} else if (myColor == 6) {
			gameObject.renderer.materials[0].color = Color.white;
			if (Menu) {cBox.text = "White"; }
		} else if (myColor == 7) {
			gameObject.renderer.materials[0].color = Color.yellow;
			if (Menu) {cBox.text = "Yellow"; }
		}

	}
	void OnTriggerEnter (Collider en) {
		if (en.tag == "Line") { 
			OnLine = true;
		}
	}
	void OnTriggerExit (Collider ex) {
		if (ex.tag == "Line") {
			OnLine = false;
		}
	}

	/// <summary>
	/// Sets OnLine again on every step of overlap, so it returns to true if one Line's exit fires
	/// while another Line still overlaps.
	/// </summary>
	void OnTriggerStay (Collider other) {

		if (other.tag == "Line") {
			OnLine = true;
		}
		if (other.tag != "Finish") { // make sure it's not finish
			if (other.tag != "Line") { //make sure it's not line
				if (other.tag != "WP" && other.tag != "W2") { // make sure it's not waypoints

		// A speed below 0.2 counts as stopped; this repeats every step while stopped until the
		// scene changes.
		if (rigidbody.velocity.magnitude < .2f) {
			Info.color = Color.green;
			AudioSource.PlayClipAtPoint(Ding, transform.position, .4f);
			Info.text = "Loading!";
			LoadLevel(other.tag);
		}

				}
			}
		}

		if (other.tag == "Finish") {
			if (!Failed) { if (!Passed) { // only run this if it hasn't happened yet (so we don't get multiple scripts running)
				if (rigidbody.velocity.magnitude < .2f) { // make sure we have stopped
					if (!OnLine) { // also make sure we are not crossing a line
						AudioSource.PlayClipAtPoint(Ding, transform.position, .5f);
						Info.color = Color.green;
						Info.text = "Pass!";
						Passed = true;
						// Invoke finds the method by its string name, so renaming LoadNext breaks
						// this call silently.
						Invoke("LoadNext", 2);
					}
				}
			}
			}
		}
	}

	/// <summary>
	/// Maps a tag word to scene index 1–14; any other string loads nothing.
	/// </summary>
	void LoadLevel(string l) {
		if (l == "One") { Application.LoadLevel(1); }
		if (l == "Two") { Application.LoadLevel(2); }
		if (l == "Three") { Application.LoadLevel(3); }
		if (l == "Four") { Application.LoadLevel(4); }
		if (l == "Five") { Application.LoadLevel(5); }
		if (l == "Six") { Application.LoadLevel(6); }
		if (l == "Seven") { Application.LoadLevel(7); }
		if (l == "Eight") { Application.LoadLevel(8); }
		if (l == "Nine") { Application.LoadLevel(9); }
		if (l == "Ten") { Application.LoadLevel(10); }
		if (l == "Eleven") { Application.LoadLevel(11); }
		if (l == "Twelve") { Application.LoadLevel(12); }
		if (l == "Thirteen") { Application.LoadLevel(13); }
		if (l == "Fourteen") { Application.LoadLevel(14); }
	}
	/// <summary>
	/// The crash sound plays on every collision, the menu included; failing needs a "Fail" tag and
	/// a relative speed above 2.
	/// </summary>
	void OnCollisionEnter (Collision coll) {
		AudioSource.PlayClipAtPoint(Hard, transform.position);
		if (!Menu) {
		if (coll.collider.tag == "Fail") { if (!Passed) {
			if (coll.relativeVelocity.magnitude > 2) {
					Info.color = Color.red;
					Info.text = "Fail!";
					Failed = true;
					Invoke("ReloadLevel", 3);
		}
		}
		}
		}
	}
	void ReloadLevel() {
		Application.LoadLevel(Application.loadedLevel);
	}
	/// <summary>
	/// Scenes 1–13 advance by one, and scene 14 returns to menu scene 0.
	/// </summary>
	void LoadNext() {
		if (Application.loadedLevel < 14) {
				Application.LoadLevel(Application.loadedLevel + 1);
		}
		if (Application.loadedLevel == 14) {
				Application.LoadLevel(0);
		}
	}
	/// <summary>
	/// Only touches in the lower 40% of the screen count. x below 14% of the width steers -1 and
	/// 16–30% steers +1. 65–85% reverses and beyond 85% drives. For example, on a 1000-pixel-wide
	/// screen, x=900 sets v=1.
	/// </summary>
	void CheckFinger (int f) {
		if (Input.GetTouch (f).position.y < Screen.height * .4) {
				if (Input.GetTouch (f).position.x < Screen.width * .14f) {
						h = -1;
				}
				if (Input.GetTouch (f).position.x > Screen.width * .16f) {
						if (Input.GetTouch (f).position.x < Screen.width * .3f) {
								h = 1;
						}
				}
		if (Input.GetTouch (f).position.x > Screen.width * .65f) {
			if (Input.GetTouch (f).position.x < Screen.width * .85f) {
				v = -1; 
			}
					}
		if (Input.GetTouch (f).position.x > Screen.width * .85f) {
			v = 1; 
		}
	
				}
	}
	/// <summary>
	/// Torque changes only when v is exactly 1, 0 or -1. Pitch rises with speed: 10 units/s gives
	/// 10*0.08+0.5=1.3.
	/// </summary>
	void FixedUpdate () {
		if (v == 1) {
			audio.pitch = rigidbody.velocity.magnitude * 0.08f+0.5f;
			RR.motorTorque = v * -100;
			RL.motorTorque = v * -100;
			FR.motorTorque = v * -100;
			FL.motorTorque = v * -100;
			RR.brakeTorque = 0f;
			RL.brakeTorque = 0f;
		} 
		if (v == 0) {
			audio.pitch = 0.5f;
			RR.motorTorque = v * 0f;
			RL.motorTorque = v * 0f;
			FR.motorTorque = v * 0f;
			FL.motorTorque = v * 0f;
			// With no throttle, only the rear wheels brake, at 150.
			RR.brakeTorque = 150f;
			RL.brakeTorque = 150f;
		}
		if (v == -1) {
			audio.pitch = rigidbody.velocity.magnitude * 0.08f+0.5f;
			// Reverse applies more torque at the rear (220) than at the front (160), while still
			// braking the rear wheels at 200.
			RR.motorTorque = v * -220;
			RL.motorTorque = v * -220;
			FR.motorTorque = v * -160;
			FL.motorTorque = v * -160;
			RR.brakeTorque = 200f;
			RL.brakeTorque = 200f;
	
		} 

		if (audio.pitch < 0.5f) {
			audio.pitch = 0.5f;
		}

		// Maximum steer is 18 degrees, scaled by h.
		FR.steerAngle = (20f-2f) * h;
		FL.steerAngle = (20f-2f) * h;
	}
	
	void Update () {
		// Clearing h and v every frame makes releasing a touch stop input.
		h = 0;
		v = 0;
		if (Input.GetKeyDown(KeyCode.Escape) && !Failed && !Passed && !Menu) {
			Application.LoadLevel(0);
		}
		// Up to three touches are read, and a later touch overwrites an earlier one on the same
		// axis.
		if (Input.touchCount > 0) {	if (!Failed) { if (!Passed) {
				CheckFinger (0);
					if (Input.touchCount > 1) {
						CheckFinger (1);
						if (Input.touchCount > 2) {
							CheckFinger (2);
					}
				}
			}	}
		}

		// In the Windows editor, the keyboard axes replace any touch values.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			if (!Passed) {	if (!Failed) {
					h = Input.GetAxis ("Horizontal");
					v = Input.GetAxis ("Vertical");
				}
			}
		}
	}
	/// <summary>
	/// Cycles the color index 0→1…7→0, then applies the color, saves it and updates the label;
	/// index 0 shows "Blue" here.
	/// </summary>
	void ChangeColor () {
		AudioSource.PlayClipAtPoint(Ding, transform.position, .4f);
		if (myColor == 0) {
			gameObject.renderer.materials[0].color = Color.cyan;
			myColor = 1; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Cyan";
			return;
		}
		if (myColor == 1) {
			gameObject.renderer.materials[0].color = Color.grey;
			myColor = 2; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Grey";
			return;
		}
		if (myColor == 2) {
			gameObject.renderer.materials[0].color = Color.green;
			myColor = 3; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Green";
			return;
		}
		if (myColor == 3) {
			gameObject.renderer.materials[0].color = Color.magenta;
			myColor = 4; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Magenta";
			return;
		}
		if (myColor == 4) {
			gameObject.renderer.materials[0].color = Color.red;
			myColor = 5; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Red";
			return;
		}
		if (myColor == 5) {
			gameObject.renderer.materials[0].color = Color.white;
			myColor = 6; PlayerPrefs.SetInt("Color", myColor); cBox.text = "White";
			return;
		}
		if (myColor == 6) {
			gameObject.renderer.materials[0].color = Color.yellow;
			myColor = 7; PlayerPrefs.SetInt("Color", myColor); cBox.text = "Yellow";
			return;
		}
		if (myColor == 7) {
			gameObject.renderer.materials[0].color = Color.blue;
			myColor = 0;  PlayerPrefs.SetInt("Color", myColor); cBox.text = "Blue";
			return;
		}
	}
}
