/*
 * Drives the camera on the title screen and in a level: it fades a black quad in and out, ties
 * audio volume to that fade, follows the player, starts random quakes and shakes, and shows an
 * interstitial ad after a fade to black. Other scripts use the public statics, setting shake,
 * shakeTime and shakeDistance to request a shake and loadLevel to start the title fade-out.
 * currentAlpha is the quad's opacity, where 1 is black and 0 is clear.
 */
using UnityEngine;
using System.Collections;
using admob;

public class CameraControl : MonoBehaviour {

	public static bool loadLevel;
	public static bool shake;
	public static float shakeTime;
	public static float shakeDistance;
	public static float currentAlpha;

	public AudioClip rumbleSound;
	public bool onTitle;

	private float quakeWait;
	private float startTime;
	private float rumbleLength;
	private float wait;

	private Transform myTransform;
	private Transform playerTransform;
	private Transform targetPosition;
	private GameObject fadeQuad;
	private Material currentColor;
	private Color fogColor;
	private bool isAdshowed;
	private Admob ad;

	// Use this for initialization
	void Start () {
		initAdmob();
		loadGoogleAd();
		//Initialize
		loadLevel = false;
		myTransform = transform;
		rumbleLength = rumbleSound.length;
		// Seconds until the first quake, rolled again after each one.
		quakeWait = Random.Range(30f, 120f);
		fadeQuad = transform.Find("Fade").gameObject;
		currentAlpha = 1;
		currentColor = fadeQuad.GetComponent<Renderer>().material;
		// Set background color and fog color.
		fogColor = new Color (0.04f, 0.025f, 0.01f, 1);
		GetComponent<Camera>().backgroundColor = fogColor;
		GetComponent<Camera>().farClipPlane = 100;
		GetComponent<Camera>().nearClipPlane = 0.4f;
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = 0;
		RenderSettings.fogEndDistance = 9;
		RenderSettings.fogColor = fogColor;
		RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
	}

	void LateUpdate () {

		// With volume (on Title).
		AudioListener.volume = 1 - currentAlpha;

		// Title camera.
		if (onTitle) {
			if (loadLevel) {
				if (currentAlpha < 1) {
					// Fades at half a unit per second, so a full fade takes two seconds.
					currentAlpha += Time.deltaTime * 0.5f;
					currentColor.color = new Color(0, 0, 0, currentAlpha);
					GameObject.Find("Title2").GetComponent<UnityEngine.UI.Text>().color =
						new Color (181.0f / 255.0f, 158.0f / 255.0f, 84.0f / 255.0f, 1 - currentAlpha);
					GameObject.Find("Back2").GetComponent<UnityEngine.UI.Image>().color = 
						new Color(1, 1, 1, 1 - currentAlpha);
				} else {
					// Loads the scene whose name is the two Title selections joined.
					Application.LoadLevel(Title.difficultySelected + Title.levelSelected);
				}
			} else {
				wait += Time.deltaTime;
				// Holds for half a second before the fade-in starts.
				if (currentAlpha > 0 && wait > 0.5f) {
					currentAlpha -= Time.deltaTime * 0.5f;
					currentColor.color = new Color(0, 0, 0, currentAlpha);
					if (GameObject.Find("Title2") != null) {
						GameObject.Find("Title2").GetComponent<UnityEngine.UI.Text>().color = 
							new Color (181.0f / 255.0f, 158.0f / 255.0f, 84.0f / 255.0f, 1 - currentAlpha);
						GameObject.Find("Back2").GetComponent<UnityEngine.UI.Image>().color = 
							new Color(1, 1, 1, 1 - currentAlpha);
					}
				}
			}
		} 
		// In game camera.
		else {
			if (!playerTransform) {
				playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
				targetPosition = playerTransform.Find("Target");
				// The first frame snaps to the player's Target child and skips the rest, so the
				// camera does not sweep in from its scene position.
				myTransform.position = targetPosition.position;
				return;
			}
			if (!Player.dead && !GameLogic.onLift) {
				// Look.
				myTransform.LookAt(playerTransform.position + Vector3.up * 0.5f);
				// Move, rotate.
				myTransform.position = Vector3.Lerp(myTransform.position, targetPosition.position + Vector3.up, Time.deltaTime * 2.0f);
				// Keeps the look direction but takes the player's up, so the camera rolls with the
				// player.
				myTransform.rotation = Quaternion.LookRotation(myTransform.rotation * Vector3.forward, playerTransform.rotation * Vector3.up);

				wait += Time.deltaTime;
				if (currentAlpha > 0 && wait > 0.5f) {
					currentAlpha -= Time.deltaTime * 0.5f;
					currentColor.color = new Color(0, 0, 0, currentAlpha);
				}
			} else {
				if (currentAlpha < 1) {
					currentAlpha += Time.deltaTime * 0.5f;
					currentColor.color = new Color(0, 0, 0, currentAlpha);
					if (GameObject.Find ("LevelTitle") != null) {
						GameObject.Find("LevelTitle").GetComponent<UnityEngine.UI.Text>().color = new Color(181 / 255.0f, 158 / 255.0f, 84 / 255.0f, 1 - currentAlpha);
						GameObject.Find("Difficult").GetComponent<UnityEngine.UI.Text>().color = new Color(181 / 255.0f, 158 / 255.0f, 84 / 255.0f, 1 - currentAlpha);
						GameObject.Find("Back").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1 - currentAlpha);
					}
					// Cleared on every frame of the fade, so the ad below shows once, on the first
					// fully black frame.
					isAdshowed = false;
				}
				if (currentAlpha >= 1 && !isAdshowed) {
					showGoogleAd();
					isAdshowed = true;
				}
				return;
			}
			// Quake timer.
			if (quakeWait > 0) {
				quakeWait -= Time.deltaTime;
			} else {
				quakeWait = Random.Range(30f, 120f);
				// The shake lasts as long as the rumble clip.
				shakeTime = rumbleLength;
				shakeDistance = 0.05f;
				shake = true;
				// Sound.
				if (rumbleSound) {
					GetComponent<AudioSource>().PlayOneShot(rumbleSound);
				}
			}
			// Check for shake.
			if (shake) {
				// Shake clears the flag as it starts, so one request starts one coroutine.
				StartCoroutine(Shake());
			}
		}
	}

	void initAdmob(){
		ad = Admob.Instance();
		ad.interstitialEventHandler += onInterstitialEvent;
		ad.initAdmob("ADMOB_BANNER_ID_PLACEHOLDER", "ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
		Debug.Log("admob inited -------------");
	}
	public void showGoogleAd()
	{
		// If no ad is loaded yet it only requests one, so nothing shows this time.
		if (ad.isInterstitialReady()) {
			ad.showInterstitial();
			Debug.Log("Show Google Interstitial");
		} else {
			ad.loadInterstitial();
		}
	}
	public void loadGoogleAd()
	{
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
	}
	private void onInterstitialEvent(string eventName, string msg){
		if(eventName == AdmobEvent.onAdClosed){
			// Loads the next ad as soon as one is closed.
			Admob.Instance().loadInterstitial();
		}
	}
	// The ad outlives the scene, so a destroyed camera stops listening to it.
	void OnDestroy(){
		Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
	}


	// Quake!
	IEnumerator Shake() {
		startTime = Time.time;
		shake = false;
		while (Time.time < startTime + shakeTime) {
			myTransform.position = myTransform.position + Random.insideUnitSphere * shakeDistance;
			// Decays each frame, so after 60 frames the offset is about 0.74 of its starting size.
			shakeDistance *= 0.995f;
			yield return 0;
		}	
	}
}
