/*
 * Drops an object onto the floor, bounces it three times with sound, debris and camera shake, then
 * rolls it backward along its local forward axis until it leaves the floor and falls away. Each
 * frame a downward ray chooses between falling and landing, the velocities are applied, and the
 * player dies within half a unit.
 */
using UnityEngine;

public class Boulder : MonoBehaviour {

	public AudioClip impactSound;
	public GameObject particle;
	public float rayDistance;

	private GameObject rollingSound;
	private Transform myTransform;
	private Transform playerTransform;
	private Transform mesh;
	private float yVel;
	private float zVel;
	private float wait;
	private int bounces;

	private LayerMask layerMask;

	void Start () {
		// Init.
		myTransform = transform;
		mesh = transform.Find("Mesh");
		mesh.Rotate(Vector3.forward * 90);
		rollingSound = transform.Find("RollingSound").gameObject;
		rollingSound.SetActive(false);
		// The ground test only counts colliders on layer 8.
		layerMask = 1 << 8;
	}
	
	// Update is called once per frame
	void Update () {
		// Check for collision.
		if (!Physics.Raycast(myTransform.position, -Vector3.up, rayDistance, layerMask)) {
			rollingSound.SetActive(false);
			if (yVel > -10) {
				// Falls faster by 8 units per second each second, up to a speed of 10.
				yVel -= Time.deltaTime * 8;
			}
			if (bounces == 3) {
				zVel *= 0.85f;
			}
		} else if (wait > 0) {
			wait -= Time.deltaTime;
		} else {
			// Reverses and halves the vertical speed, so landing at -10 sends it up at 5. The 0.05
			// second wait stops the ray, still touching, from bouncing again next frame.
			yVel = -yVel * 0.5f;
			if (bounces < 3) {
				wait = 0.05f;
				bounces ++;
				// Sound.
				if (impactSound) {
					GetComponent<AudioSource>().PlayOneShot(impactSound);
				}
				// Spawn particle.
				if (particle) {
					Instantiate(particle, myTransform.position - Vector3.up * 0.5f, myTransform.rotation);
				}
				// Effects.
				if (bounces == 3 && rollingSound) {
					rollingSound.SetActive(true);
					CameraControl.shake = true;
					CameraControl.shakeTime = 0.25f;
					CameraControl.shakeDistance = 0.002f;
				} else {
					CameraControl.shake = true;
					CameraControl.shakeTime = 0.25f;
					CameraControl.shakeDistance = 0.005f;
				}
			} else {
				// After the third bounce it stays grounded and rolls, gaining 5 per second up to a
				// speed of 5 backward.
				yVel = 0;
				if (zVel > -5) {
					zVel -= Time.deltaTime * 5;
				}
			}
		}
		// Translate.
		myTransform.Translate(Vector3.up * Time.deltaTime * yVel, Space.World);
		myTransform.Translate(Vector3.forward * Time.deltaTime * zVel);
		mesh.Rotate(-Vector3.up * Time.deltaTime * zVel * 80);
		
		// Check for player.
		if (myTransform.position.y <= -20) {
			Destroy(this.gameObject);
		}
		if (!playerTransform) {
			playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		} else if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f) {
			Player.dead = true;
		}
	}
}
