/*
 * Runs one of five enemy behaviours chosen by enemyType: a spider moving between heights 1 and 3,
 * a circling bat, a mummy that wakes from its tomb and walks, an ancient that patrols a ledge and
 * charges, and a ghost drifting toward the player. Start sets up the chosen type. Update waits for
 * GameLogic.hasStarted, finds the player, kills it within half a unit, runs the type's branch and
 * destroys the enemy below a height of -20. The mummy and ancient also wait for
 * GameLogic.exitActive and fall off when their ray finds no layer 8 floor.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	[HideInInspector]
	public bool activated;
	public int dir;
	public AudioClip soundA;
	public AudioClip soundB;

	private LayerMask layerMask;
	private Transform myTransform;
	private Transform playerTransform;
	private Transform tomb;
	private Transform mesh;
	private float wait;
	private float turnWait;
	private Quaternion rotation;
	private bool walking;
	private bool turned;
	private bool died;
	private bool waited;
	private Vector3 startPos;

	public enum EnemyType
	{
		Spider = 1,
		Bat = 2,
		Mummy = 3,
		Ancient = 4,
		Ghost = 5,
	}
	public EnemyType enemyType = EnemyType.Spider;

	// Use this for initialization
	void Start () {
		myTransform = transform;

		switch (enemyType) {
		case EnemyType.Spider:
			wait = 1;
			mesh = transform.Find("Spider");

			// Init.
			myTransform.Rotate(Vector3.forward * Random.Range(0, 360));

			// Move.
			if (dir == 1) {
				// Whichever end it starts at, the first Update finds it at that limit, flips dir
				// and waits one second.
				myTransform.position = new Vector3(myTransform.position.x, 3, myTransform.position.z);
			} else {
				myTransform.position = new Vector3(myTransform.position.x, 1, myTransform.position.z);
			}

			break;
		case EnemyType.Bat:
			myTransform.position = new Vector3(myTransform.position.x, 1, myTransform.position.z);
			mesh = transform.Find("Bat");
			mesh.GetComponent<Animation>()["Default Take"].speed = 2;
			break;
		case EnemyType.Mummy:
			layerMask = 1 << 8;
			tomb = transform.Find ("Tomb");
			mesh = transform.Find ("Mesh");
			mesh.GetComponent<Animation>()["WakeUp"].speed = 0.25f;
			mesh.GetComponent<Animation>()["Walk"].speed = 0.25f;
			mesh.gameObject.SetActive(false);
			// Detaches the tomb so it stays put while the mummy walks off.
			tomb.parent = null;
			break;
		case EnemyType.Ancient:
			wait = 2;
			layerMask = 1 << 8;
			// A point half a unit ahead of the spawn that the ancient turns toward when heading
			// back from a ledge end.
			startPos = myTransform.position + myTransform.forward * 0.5f;
			mesh = transform.Find("Mesh");
			mesh.GetComponent<Animation>()["Idle"].speed = 0.25f;
			mesh.GetComponent<Animation>()["Walk"].speed = 0.25f;
			mesh.GetComponent<Animation>()["Charge"].speed = 0.75f;
			mesh.GetComponent<Animation>()["Prepare"].speed = 0.4f;
			break;
		case EnemyType.Ghost:
			transform.Find("Ghost").GetComponent<Animation>()["Idle"].speed = 0.1f;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Don't do anything if level has not yet started.
		if (!GameLogic.hasStarted) {
			return;
		}

		// Check for player.
		if (!playerTransform) {
			playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
			// The first frame only caches the player.
			return;
		} else if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f) {
			Player.dead = true;
		}

		// Enemy behaviour.
		switch (enemyType) {
		case EnemyType.Spider:
			if (dir == 1) {
				// With dir 1 it climbs to height 3 at one unit per second. Reaching the top sets a
				// one-second pause and plays the animation forward, and reaching height 1 plays it
				// backward from its end.
				if (myTransform.position.y < 3) {
					if (wait > 0) {
						wait -= Time.deltaTime;
					} else {
						myTransform.Translate(Vector3.up * Time.deltaTime, Space.World);
					}
				} else {
					dir = -1;
					wait = 1;
					mesh.GetComponent<Animation>()["Default Take"].speed = 0.25f;
					mesh.GetComponent<Animation>()["Default Take"].time = 0;
					mesh.GetComponent<Animation>().Play();
				}
			} else {
				if (myTransform.position.y > 1) {
					if (wait > 0) {
						wait -= Time.deltaTime;
					} else {
						myTransform.Translate(-Vector3.up * Time.deltaTime, Space.World);
					}
				} else {
					dir = 1;
					wait = 1;
					mesh.GetComponent<Animation>()["Default Take"].speed = -0.25f;
					mesh.GetComponent<Animation>()["Default Take"].time = mesh.GetComponent<Animation>()["Default Take"].length;
					mesh.GetComponent<Animation>().Play();
				}
			}
			break;
		case EnemyType.Bat:
			// Set every frame; GameLogic checks it once, after its sound delay, to enable bat
			// audio.
			GameLogic.bats = true;
			myTransform.Rotate(Vector3.up * Time.deltaTime * dir * 50);
			// Moves one unit per second forward with a sine bob while turning 50 degrees per
			// second, so it flies in circles, and dir sets the turn direction.
			myTransform.Translate(new Vector3(0, Mathf.Sin (Time.time) * 0.2f, 1) * Time.deltaTime);
			break;
		case EnemyType.Mummy:
			// Don't do anything until exit is open.
			if (!GameLogic.exitActive) {
				return;
			}
			// activated latches, so waking happens only once even if the player leaves view.
			if (CanSeePlayer () && !activated) {
				mesh.gameObject.SetActive(true);
				activated = true;
				wait = 2;
				// Sound.
				if (soundA) {
					GetComponent<AudioSource>().PlayOneShot(soundA);
				}
				tomb.GetComponent<Animation>()["Default Take"].speed = 0.25f;
				tomb.GetComponent<Animation>().Play();
				mesh.GetComponent<Animation>().Play("WakeUp");
			}
			// Two seconds of waking, two more of standing, then walking; one second into the walk
			// the tomb animation plays backward.
			if (activated) {
				if (wait > 0) {
					wait -= Time.deltaTime;
				} else if (!walking) {
					walking = true;
					wait = 2;
				} else {
					if (!turned) {
						if (turnWait < 1) {
							turnWait += Time.deltaTime;
						} else {
							turned = true;
							// Sound.
							if (soundA) {
								GetComponent<AudioSource>().PlayOneShot(soundA);
							}
							tomb.GetComponent<Animation>()["Default Take"].speed = -0.25f;
							tomb.GetComponent<Animation>()["Default Take"].time = tomb.GetComponent<Animation>()["Default Take"].length;
							tomb.GetComponent<Animation>().Play();
						}
					}
					mesh.GetComponent<Animation>().Play("Walk");
					// The ray starts 0.3 behind the centre, so it walks until its back leaves the
					// floor, then pitches forward and drops five units per second, playing soundB
					// once.
					if (Physics.Raycast(myTransform.position - myTransform.forward * 0.3f, -Vector3.up, 2, layerMask)) {
						myTransform.Translate(Vector3.forward * Time.deltaTime * 0.2f);
					} else {
						myTransform.Rotate(-Vector3.left * Time.deltaTime * 50);
						myTransform.Translate(-Vector3.up * Time.deltaTime * 5, Space.World);
						if (!died) {
							died = true;
							if (soundB) {
								GetComponent<AudioSource>().PlayOneShot(soundB);
							}
						}
					}
				}
			}
			break;
		case EnemyType.Ancient:
			// Don't do anything until exit is open.
			if (!GameLogic.exitActive) {
				return;
			}
			// Attack.
			if (activated) {
				if (wait > 0) {
					wait -= Time.deltaTime;
				} else if (!walking) {
					walking = true;
					wait = 0.25f;
					// Sound.
					if (soundA) {
						GetComponent<AudioSource>().PlayOneShot(soundA);
					}
				} else {
					mesh.GetComponent<Animation>().Play("Charge");
					if (Physics.Raycast(myTransform.position - myTransform.forward * 0.3f, -Vector3.up, 2, layerMask)) {
						myTransform.Translate(Vector3.forward * Time.deltaTime * 0.75f);
					} else {
						myTransform.Rotate(-Vector3.left * Time.deltaTime * 50);
						myTransform.Translate(-Vector3.up * Time.deltaTime * 5, Space.World);
						if (!died) {
							died = true;
							if (soundB) {
								GetComponent<AudioSource>().PlayOneShot(soundB);
							}
						}
					}
				}
			}
			// Return to start.
			else if (turnWait > 0) {
				turnWait -= Time.deltaTime;
				rotation = Quaternion.LookRotation (startPos - myTransform.position);
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime * 2);
				mesh.GetComponent<Animation>().Play("Idle");
			}
			// Patrol.
			else if (Physics.Raycast(myTransform.position + myTransform.forward * 0.6f, -Vector3.up, 2, layerMask)) {
				if (CanSeePlayer () && !activated) {
					activated = true;
					wait = 1.5f;
					turned = true;
					turnWait = 0;
					mesh.GetComponent<Animation>().Play("Prepare");
				}
				if (wait > 0) {
					wait -= Time.deltaTime;
				} else if (!activated) {
					mesh.GetComponent<Animation>().Play("Walk");
					myTransform.Translate(Vector3.forward * 0.25f * Time.deltaTime);
					turned = false;
				}
			} else {
				// At the ledge end it idles three seconds, then starts a 2.5 second turn back;
				// waited and turned stop each step repeating until it walks again.
				if (!waited) {
					wait = 3;
					waited = true;
					mesh.GetComponent<Animation>().Play("Idle");
				}
				if (wait > 0) {
					wait -= Time.deltaTime;
				} else if (!turned) {
					turnWait = 2.5f;
					turned = true;
					waited = false;
				}
			}

			break;
		case EnemyType.Ghost:
			if (Player.dead || Player.falling) {
				return;
			}
			rotation = Quaternion.LookRotation(playerTransform.position - myTransform.position);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime * 5);
			myTransform.Translate(Vector3.forward * Time.deltaTime * 0.1f);
			break;
		}

		// Kill if fallen.
		if (myTransform.position.y <= -20) {
			Destroy(this.gameObject);
		}
	}

	private bool CanSeePlayer () {
		// A ten-degree cone with no range or wall check: a player 5 units ahead and 0.8 to the
		// side is about 9 degrees off, so it is seen.
		if (Vector3.Angle(playerTransform.position - myTransform.position, myTransform.forward) <= 10) {
			return true;
		}
		return false;
	}
}
