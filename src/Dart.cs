using UnityEngine;

public class Dart : MonoBehaviour {

	public AudioClip hitSound;

	private Transform myTransform;
	private Transform playerTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		// Pitch and roll are zeroed so the dart flies level.
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Check for player.
		if (!playerTransform) {
			playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
			return;
		}
		// Move.
		myTransform.Translate(Vector3.forward * Time.deltaTime * 5);

		// Check position.
		if (myTransform.position.x <= -6.5f ||
			myTransform.position.x >= 6.5f) {
			Destroy(this.gameObject);
		}
		if (myTransform.position.z <= -6.5f ||
			myTransform.position.z >= 6.5f) {
			Destroy(this.gameObject);
		}
		// Kill player.
		if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.4f) {
			if (hitSound) {
				// Played at the dart's position, so destroying the dart does not cut it off.
				AudioSource.PlayClipAtPoint(hitSound, myTransform.position);
			}
			Player.dead = true;
			Destroy(this.gameObject);
		}
	}
}
