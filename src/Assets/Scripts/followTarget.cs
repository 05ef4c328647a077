/*
 * Each physics step, moves and turns this object 30% of the remaining way toward Target, giving a
 * smoothed follow.
 */
using UnityEngine;

public class followTarget : MonoBehaviour {

	public GameObject Target;

	void Start () {
	
	}

	void FixedUpdate () {
		transform.position = Vector3.Lerp (transform.position, Target.transform.position, 0.3f);
		transform.rotation = Quaternion.Slerp (transform.rotation, Target.transform.rotation, 0.3f);
	}
}
