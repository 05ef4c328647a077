/*
 * Sets the first material's color at random, each channel between 0.2 and 0.9.
 */
using UnityEngine;

public class randomColor : MonoBehaviour {

	void Start () {
		gameObject.renderer.materials[0].color = new Color(Random.Range(.2f,.9f),Random.Range(.2f,.9f),Random.Range(.2f,.9f));
	}

}
