/*
 * Sets up and runs one level. Start resets the shared static flags, spawns the player on the
 * StartTile, fills the level and difficulty labels, and either starts at once or shows an intro
 * message. Other scripts read these statics, and hasStarted holds enemies until the message is
 * dismissed. Update waits 0.2 seconds and enables bat audio if an enemy reported bats. Once
 * levelComplete is set it records progress and loads nextLevel. It hides the buttons when the
 * player dies or rides the lift.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

	public static bool exitActive;
	public static bool onLift;
	public static bool bats;
	public static bool levelComplete;
	public static bool hasStarted;
	public GameObject playerPrefab;
	public GameObject buttons;
	public string introText1;
	public string introText2;
	public string introText3;
	public string nextLevel;
	public GUIStyle customGUI;
	public GUIStyle customGUI2;
	private Transform startingTile;
	private bool startedSounds;
	private bool turnedOff;
	private float startSoundDelay;
	private float introWait;
	private GameObject batSource;

	// Use this for initialization
	void Start () {
		// Initialize.
		useGUILayout = false;
		onLift = false;
		exitActive = false;
		bats = false;
		levelComplete = false;
		hasStarted = false;
		batSource = transform.Find("PlayBatSound").gameObject;
		batSource.SetActive(false);
		startSoundDelay = 0.2f;

		// Get starting tile.
		startingTile = GameObject.FindGameObjectWithTag("StartTile").transform;

		// Create player.
		Instantiate(playerPrefab, startingTile.position + Vector3.up, startingTile.rotation);

		// Assign level number and difficulty.
		GameObject.Find("LevelTitle").GetComponent<UnityEngine.UI.Text> ().text = "L" + int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring
			(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Length - 2));
		GameObject.Find("Difficult").GetComponent<UnityEngine.UI.Text> ().text = Title.difficultySelected;

		// Show messages if messages exist.
		if (introText1 == string.Empty) {
			GameObject.Find("MessageBoard").SetActive(false);
			buttons.SetActive(true);
			hasStarted = true;
		} else {
			GameObject.Find ("introText1").GetComponent<UnityEngine.UI.Text> ().text = introText1;
			GameObject.Find ("introText2").GetComponent<UnityEngine.UI.Text> ().text = introText2;
			GameObject.Find ("introText3").GetComponent<UnityEngine.UI.Text> ().text = introText3;
			buttons.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Wait a delay before starting sounds.
		if (startSoundDelay > 0) {
			startSoundDelay -= Time.deltaTime;
			// Returns, so nothing else here runs during the delay.
			return;
		} else if (!startedSounds) {
			if (bats) {
				batSource.SetActive(true);
			}
			startedSounds = true;
		}
		
		// Load next level.
		if (levelComplete) {
			// Activate first level.
			if(nextLevel == "FrontEnd"){
				Title.skipTitle = true;
				if (int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring
					(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Length - 2)) != 15) {
					Title.skipSelect = true;
				} else {
					Title.skipSelect = false;
				}
			}

			// Go to next level.
			if (PlayerPrefs.GetInt (Title.difficultySelected) < int.Parse (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring
				(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Length - 2)) + 1) {
				PlayerPrefs.SetInt(Title.difficultySelected, int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring
					(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Length - 2)) + 1);
			}
			Application.LoadLevel(nextLevel);

		}
		// Turn off buttons if questing the level.
		if (onLift || Player.dead) {
			if (!turnedOff) {
				turnedOff = true;
				buttons.SetActive(false);
			}
		}
		// Show intro message.
		if (introText1 != string.Empty) {
			// One second must pass before a touch or key can dismiss the message, and clearing
			// introText1 stops this check afterward.
			if (introWait < 1) {
				introWait += Time.deltaTime;
			} else if (Input.touchCount > 0 || Input.anyKeyDown) {
				introText1 = string.Empty;
				hasStarted = true;
				buttons.SetActive(true);
				GameObject.Find("MessageBoard").SetActive(false);
			}
		}
	}

	/// <summary>
	/// Back to menu and Main menu screen
	/// </summary>
	public void backToMenu(){
		Title.skipTitle = true;
		Title.skipSelect = true;
		Application.LoadLevel("FrontEnd");

	}
}
