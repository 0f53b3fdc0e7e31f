/*
 * Flickers a flame by picking a new random scale and yaw, and hides it once the player is dead.
 */
using UnityEngine;

public class Fire : MonoBehaviour {

	private float frameWait;
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Player.dead) {
			GetComponent<Renderer>().enabled = false;
			return;
		}
		// At 60 frames per second one frame already exceeds 0.01, so the flame changes every other
		// frame.
		if (frameWait < 0.01f) {
			frameWait += Time.deltaTime;
		} else {
			frameWait = 0;
			myTransform.localScale = new Vector3(Random.Range(0.8f, 1.5f), Random.Range(0.8f, 1.5f), Random.Range(2, 2.5f));
			myTransform.eulerAngles = new Vector3(270, Random.Range(0f, 360f), 0);
		}
		GetComponent<Renderer>().enabled = true;
	}
}
