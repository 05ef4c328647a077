/*
 * Moves an AI car at constant speed backward along forward, easing rotation toward the last "W2"
 * trigger's rotation.
 */
using UnityEngine;  

public class driveTwo : MonoBehaviour {

	Quaternion target;
	
	void Start () {
		target = transform.rotation;
	}
	
	void FixedUpdate () { 
		rigidbody.velocity = transform.forward * -10f; 
		transform.rotation = Quaternion.Slerp(transform.rotation, target, 0.1f);
	}
	
	void OnTriggerEnter (Collider c) {
		if (c.tag == "W2") {
			target = c.transform.rotation;
		}
	}
}
