/*
 * Runs the example level frame by frame and checks the game's behaviour through the objects it
 * creates, finds by name or tag, and the statics it writes. Build loads a level and clears the
 * Player and CameraControl flags. Run advances time in fixed 1/60 s steps through Engine.Frame.
 * Because GameLogic, Title, CameraControl and PlayerPrefs keep state across tests, each test
 * presets what it asserts on. Flags set by a test take effect only on the next frame, so each one
 * is followed by a Run before any check.
 */
using System;
using System.Collections.Generic;
using admob;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each on the example's level run by the engine stand-in,
/// then the rules that they rest on.
/// </summary>
public class GameTests {

	/// <summary>
	/// Every Run is a whole number of these steps, so Run(0.5f) is 30 frames and Run(frame) is
	/// exactly one.
	/// </summary>
	private const float frame = 1 / 60f;

	// A fresh level with the static flags cleared; the intro is left out unless asked for.
	private static GameLogic Build (bool intro = false, string level = "03") {
		// These statics outlive a test, so they are reset before the level is built rather than
		// after.
		Player.dead = false;
		Player.falling = false;
		CameraControl.shake = false;
		Level.Build(level);
		GameLogic logic = GameObject.Find("Level").GetComponent<GameLogic>();
		if (!intro) {
			// Only the intro test and the contact test pass true, and they rely on the intro still
			// holding back the start of the level.
			logic.introText1 = string.Empty;
		}
		return logic;
	}

	private static void Run (float seconds) {
		// Rounding rather than truncating keeps float error in seconds / frame from dropping a
		// frame. For example, 0.3f / frame lands near 18, and rounding makes it exactly 18. Zero
		// or negative seconds run no frames.
		for (int i = (int)Math.Round(seconds / frame); i > 0; i--) {
			Engine.Frame(frame);
		}
	}

	private static Transform Get (string name) {
		// Get dereferences the Find result at once, so tests that expect an object to be gone call
		// GameObject.Find and Assert.Null instead.
		return GameObject.Find(name).transform;
	}

	private static string Text (string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	private static string Scene () {
		return SceneManager.GetActiveScene().name;
	}

	[Fact]
	public void LevelStartPlacesThePlayerAndShowsTheTitle () {
		Build();
		Transform start = GameObject.FindGameObjectWithTag("StartTile").transform;
		// The tile is turned before the first frame, so the check shows that the player copies the
		// tile's yaw of 90 and stands one unit above it.
		start.Rotate(Vector3.up * 90);
		Run(frame);
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.Equal(0, Vector3.Distance(start.position + Vector3.up, player.position), 4);
		Assert.Equal(90, player.eulerAngles.y, 2);
		Assert.Equal("L3", Text("LevelTitle"));
		Assert.Equal("Easy", Text("Difficult"));
		Assert.Null(GameObject.Find("MessageBoard"));
		Assert.NotNull(GameObject.Find("Buttons"));
		Assert.True(GameLogic.hasStarted);
	}

	[Fact]
	public void IntroIgnoresKeysInItsFirstSecondThenAKeyStartsTheLevel () {
		GameLogic logic = Build(true);
		Run(frame);
		Vector3 bat = Get("Bat").position;
		Assert.Equal(new[] { logic.introText1, logic.introText2, logic.introText3 },
			new[] { Text("introText1"), Text("introText2"), Text("introText3") });
		Assert.Null(GameObject.Find("Buttons"));
		// The first key press comes about 0.5 s in. It brings up the MessageBoard, but hasStarted
		// stays false and the bat stays still a second later. Only the second press starts the
		// level.
		Run(0.5f);
		Input.anyKeyDown = true;
		Run(frame);
		Assert.NotNull(GameObject.Find("MessageBoard"));
		Run(1);
		Assert.False(GameLogic.hasStarted);
		Assert.Equal(bat, Get("Bat").position);
		Input.anyKeyDown = true;
		Run(frame);
		Assert.Null(GameObject.Find("MessageBoard"));
		Assert.NotNull(GameObject.Find("Buttons"));
		Assert.True(GameLogic.hasStarted);
		Run(0.5f);
		Assert.NotEqual(bat, Get("Bat").position);
	}

	[Fact]
	public void BatSoundStartsAfterAFifthOfASecondOnlyWithABat () {
		Build();
		// 9 frames, then 6 more, make 15 frames, or 0.25 s. These bracket the fifth of a second at
		// which the sound object should appear.
		Run(0.15f);
		Assert.Null(GameObject.Find("PlayBatSound"));
		Run(0.1f);
		Assert.NotNull(GameObject.Find("PlayBatSound"));
		Build();
		// The bat is turned off before the second build runs any frame, so no frame ever sees it.
		GameObject.Find("Bat").SetActive(false);
		Run(0.5f);
		Assert.Null(GameObject.Find("PlayBatSound"));
	}

	[Fact]
	public void LevelCompleteSavesProgressAndLoadsTheNextLevel () {
		Build();
		// A saved value of 2, after level 03 completes, becomes 4: the next level's number. Easy04
		// is then loaded.
		PlayerPrefs.SetInt("Easy", 2);
		Run(0.3f);
		GameLogic.levelComplete = true;
		Run(frame);
		Assert.Equal(4, PlayerPrefs.GetInt("Easy"));
		Assert.Equal("Easy04", Scene());
	}

	// The last level goes back to the selection screen; progress never falls.
	[Theory]
	[InlineData("03", 9, 9, true)]
	[InlineData("15", 0, 16, false)]
	public void LevelCompleteToTheFrontEnd (string level, int saved, int progress, bool skipSelect) {
		// In the first case, saved 9 stays 9 and skipSelect ends true. In the second, level 15
		// with 0 saved stores 16 and skipSelect ends false.
		Build(false, level).nextLevel = "FrontEnd";
		PlayerPrefs.SetInt("Easy", saved);
		Title.skipTitle = false;
		// This presets the opposite of the expected value, so the assertion can only pass if the
		// completion code wrote it.
		Title.skipSelect = !skipSelect;
		Run(0.3f);
		GameLogic.levelComplete = true;
		Run(frame);
		Assert.True(Title.skipTitle);
		Assert.Equal(skipSelect, Title.skipSelect);
		Assert.Equal(progress, PlayerPrefs.GetInt("Easy"));
		Assert.Equal("FrontEnd", Scene());
	}

	[Fact]
	public void ButtonsHideOnTheLift () {
		Build();
		Run(0.3f);
		GameLogic.onLift = true;
		Run(frame);
		Assert.Null(GameObject.Find("Buttons"));
	}

	[Fact]
	public void BothWaysBackToTheMenuSkipTheTitleAndSelection () {
		foreach (Action back in new Action[] {
			() => GameObject.Find("Level").GetComponent<GameLogic>().backToMenu(),
			() => GameObject.Find("Buttons").GetComponent<backToMenu>().ToMenu() }) {
			Build();
			Run(frame);
			// These are cleared after the first frame, so only back() could have set them.
			Title.skipTitle = Title.skipSelect = false;
			back();
			Assert.True(Title.skipTitle && Title.skipSelect);
			Assert.Equal("FrontEnd", Scene());
		}
	}

	[Fact]
	public void TitleCameraFadesInThenOutToTheChosenLevel () {
		Build();
		GameObject.Find("Main Camera").GetComponent<CameraControl>().onTitle = true;
		// Title2 gets a Text whose alpha is checked against 1 - currentAlpha below. Back2 gets an
		// Image.
		new GameObject("Title2").AddComponent<Text>();
		new GameObject("Back2").AddComponent<Image>();
		Run(0.5f);
		// Trace: alpha is 1 at 0.5 s, about 0.5 at 1.5 s and at most 0 by 2.6 s. The title's alpha
		// and the listener volume follow 1 - alpha.
		Assert.Equal(1, CameraControl.currentAlpha, 1);
		Run(1);
		Assert.Equal(0.5f, CameraControl.currentAlpha, 1);
		Assert.Equal(1 - CameraControl.currentAlpha, GameObject.Find("Title2").GetComponent<Text>().color.a);
		Assert.Equal(1 - CameraControl.currentAlpha, AudioListener.volume, 0.01f);
		Run(1.1f);
		Assert.True(CameraControl.currentAlpha <= 0);
		Title.levelSelected = "07";
		CameraControl.loadLevel = true;
		// The scene is still Easy03 after 1.9 s and is Easy07 by 2.2 s, built from levelSelected.
		Run(1.9f);
		Assert.Equal("Easy03", Scene());
		Run(0.3f);
		Assert.Equal("Easy07", Scene());
	}

	[Fact]
	public void GameCameraSnapsToTheTargetThenFollowsThePlayerAndFadesIn () {
		Build();
		Run(frame);
		Transform camera = Get("Main Camera");
		Assert.Equal(0, Vector3.Distance(Get("Target").position, camera.position), 4);
		Run(3);
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		// After 3 s the camera is within 0.01 of one unit above Target and aims within 1° of a
		// point half a unit above the player.
		Assert.InRange(Vector3.Angle(player.position + Vector3.up * 0.5f - camera.position, camera.forward), 0, 1);
		Assert.InRange(Vector3.Distance(Get("Target").position + Vector3.up, camera.position), 0, 0.01f);
		Assert.True(CameraControl.currentAlpha <= 0);
	}

	[Fact]
	public void DeathFadesToBlackAndShowsTheAdOnce () {
		Build();
		int closed = 0;
		// The handler counts every interstitial event, whatever its name.
		AdmobEventHandler count = (eventName, msg) => closed++;
		Admob.Instance().interstitialEventHandler += count;
		Run(3);
		Player.dead = true;
		// One second after death the buttons are gone and no event has fired. By 2.1 s the fade is
		// full, the title is invisible and exactly one event has fired. Another second adds none.
		Run(1);
		Assert.Null(GameObject.Find("Buttons"));
		Assert.Equal(0, closed);
		Run(1.1f);
		Assert.True(CameraControl.currentAlpha >= 1);
		Assert.Equal(0, GameObject.Find("LevelTitle").GetComponent<Text>().color.a, 1);
		Assert.Equal(1, closed);
		Assert.True(Admob.Instance().isInterstitialReady());
		Run(1);
		Assert.Equal(1, closed);
		Admob.Instance().interstitialEventHandler -= count;
	}

	[Fact]
	public void ShakesDecayForTheirTimeAndEarthquakesComeEvery30To120Seconds () {
		Build();
		GameObject.Find("Ghost").SetActive(false);
		float start = Time.time;
		Run(3);
		CameraControl.shakeTime = 0.5f;
		CameraControl.shakeDistance = 0.01f;
		CameraControl.shake = true;
		Run(0.4f);
		// 0.4 s is 24 frames, each scaling the distance by 0.995, so the value is 0.01 × 0.995^24
		// ≈ 0.00886.
		Assert.Equal(0.01 * Math.Pow(0.995, 24), CameraControl.shakeDistance, 5);
		Run(0.5f);
		float shaken = CameraControl.shakeDistance;
		Run(0.5f);
		// Once the 0.5 s shake time has passed, the distance stops decaying.
		Assert.Equal(shaken, CameraControl.shakeDistance);
		List<float> quakes = new List<float> { start };
		while (Time.time - start < 250) {
			// Half-second frames keep the 250 s run short. A quake shows as shakeTime of 2 with
			// 0.05 already decayed once. Resetting shakeTime to 0 lets the next quake be seen. The
			// upper bound of 121 allows for the 0.5 s step.
			Engine.Frame(0.5f);
			if (CameraControl.shakeTime == 2) {
				Assert.Equal(0.05f * 0.995f, CameraControl.shakeDistance, 5);
				CameraControl.shakeTime = 0;
				quakes.Add(Time.time);
			}
		}
		Assert.True(quakes.Count > 2);
		for (int i = 1; i < quakes.Count; i++) {
			Assert.InRange(quakes[i] - quakes[i - 1], 30, 121);
		}
	}

	[Fact]
	public void BoulderBouncesThreeTimesThenRollsBackKillingThePlayer () {
		Build();
		Transform boulder = Get("Boulder");
		boulder.position = new Vector3(0, 4, 2);
		List<double> shakes = new List<double>();
		float fastest = 0;
		for (int i = 0; i < 600; i++) {
			float z = boulder.position.z;
			// The distance is zeroed each frame, so a positive value means a shake started in that
			// frame.
			CameraControl.shakeDistance = 0;
			Run(frame);
			if (CameraControl.shakeDistance > 0) {
				shakes.Add(Math.Round(CameraControl.shakeDistance, 3));
			}
			fastest = Math.Max(fastest, z - boulder.position.z);
		}
		// Three bounces give shakes of 0.005, 0.005 and 0.002. The fastest drop in z, 5 × frame
		// per frame, is 5 units per second.
		Assert.Equal(new[] { 0.005, 0.005, 0.002 }, shakes);
		Assert.Equal(5 * frame, fastest, 0.002f);
		Assert.True(Player.dead);
		Assert.Null(GameObject.Find("Boulder"));
	}

	[Fact]
	public void DartFliesLevelUntilItLeavesOrHitsThePlayer () {
		Build();
		Transform dart = Get("Dart");
		Run(1 + frame);
		// Just after 1 s the dart is at (3, 1, -1). A second later it is gone without a kill.
		Assert.Equal(0, Vector3.Distance(new Vector3(3, 1, -1), dart.position), 2);
		Run(1);
		Assert.Null(GameObject.Find("Dart"));
		Assert.False(Player.dead);
		Build();
		// In the second build, the dart starts at (-2, 1, 0.3), close to the player, and must kill
		// within 0.4 s.
		Get("Dart").position = new Vector3(-2, 1, 0.3f);
		Run(0.4f);
		Assert.True(Player.dead);
		Assert.Null(GameObject.Find("Dart"));
	}

	[Fact]
	public void SpiderClimbsBetweenOneAndThreeWaitingAtEachEnd () {
		Build();
		Transform spider = Get("Spider");
		AnimationState clip = spider.Find("Spider").GetComponent<Animation>()["Default Take"];
		Run(1);
		// At 1 s the spider is at the top, 3, with its clip playing at 0.25. It descends 0.5 in
		// half a second and waits at 1 with the clip reversed. It then climbs back to about 1.9 a
		// second later.
		Assert.Equal(3, spider.position.y);
		Assert.Equal(0.25f, clip.speed);
		Run(1);
		float height = spider.position.y;
		Run(0.5f);
		Assert.Equal(0.5f, height - spider.position.y, 2);
		Run(1);
		Assert.Equal(1, spider.position.y, 1);
		Assert.Equal(-0.25f, clip.speed);
		Run(0.5f);
		Assert.Equal(1, spider.position.y, 1);
		Run(1);
		Assert.Equal(1.9f, spider.position.y, 0.1f);
	}

	[Fact]
	public void BatCirclesAndFlagsTheBatSound () {
		Build();
		Transform bat = Get("Bat");
		Run(frame);
		Vector3 start = bat.position;
		Run(1);
		// The bat turns 50° per second.
		Assert.Equal(50, bat.eulerAngles.y, 0);
		// An arc of 1 on a circle of radius 1 / 50°.
		Assert.Equal(0.97f, Vector3.Distance(new Vector3(start.x, 0, start.z), new Vector3(bat.position.x, 0, bat.position.z)), 2);
		Assert.InRange(bat.position.y, 0.8f, 1.2f);
		// The bat is what sets this flag.
		Assert.True(GameLogic.bats);
	}

	[Fact]
	public void MummyWakesWhenSeenAtTheOpenExitThenWalksAndFalls () {
		Build();
		Transform mummy = Get("Mummy");
		GameObject mesh = mummy.Find("Mesh").gameObject;
		Run(1);
		// The mummy is turned away while the exit opens, so its mesh stays hidden. Turning it back
		// shows the mesh on the next frame.
		mummy.Rotate(Vector3.up * 180);
		GameLogic.exitActive = true;
		Run(1);
		Assert.False(mesh.activeSelf);
		mummy.Rotate(Vector3.up * 180);
		Run(frame);
		Assert.True(mesh.activeSelf);
		Vector3 start = mummy.position;
		Run(3.9f);
		// It stands 3.9 s, then moves 0.27 in the next 1.5 s while the tomb animation plays
		// backwards.
		Assert.Equal(start, mummy.position);
		Run(1.5f);
		Assert.Equal(0.27f, Vector3.Distance(start, mummy.position), 2);
		Assert.Equal(-0.25f, GameObject.Find("Tomb").GetComponent<Animation>()["Default Take"].speed);
		// Facing -90, it is gone within 10 s.
		mummy.rotation = Quaternion.Euler(0, -90, 0);
		Run(10);
		Assert.Null(GameObject.Find("Mummy"));
	}

	[Fact]
	public void AncientPatrolsToTheEdgeTurnsBackAndChargesThePlayer () {
		Build();
		Transform ancient = Get("Ancient");
		Run(frame);
		GameLogic.exitActive = true;
		Run(1.9f);
		// The ancient reaches z 1 at about 1.9 s, then patrols at 0.25 units per second to 1.9.
		// There it turns about 180° and charges at 0.375 per half second, 0.75 units per second.
		// Within 12 s the player is dead and the ancient is gone.
		Assert.Equal(1, ancient.position.z);
		Run(1.1f);
		float z = ancient.position.z;
		Run(1);
		Assert.Equal(0.25f, ancient.position.z - z, 2);
		Run(3);
		Assert.Equal(1.9f, ancient.position.z, 1);
		Assert.Equal(0, ancient.eulerAngles.y, 0);
		Run(5);
		Assert.Equal(1.9f, ancient.position.z, 1);
		Assert.InRange(ancient.eulerAngles.y, 170, 190);
		Run(1.5f);
		z = ancient.position.z;
		Run(0.5f);
		Assert.Equal(-0.375f, ancient.position.z - z, 0.01f);
		Run(12);
		Assert.True(Player.dead);
		Assert.Null(GameObject.Find("Ancient"));
	}

	[Fact]
	public void GhostDriftsToThePlayerUntilItDies () {
		Build();
		Transform ghost = Get("Ghost");
		Run(2);
		// After 2 s the ghost is near x -3.8 and faces 90. Once the player dies it stops moving.
		Assert.Equal(-3.8f, ghost.position.x, 1);
		Assert.Equal(90, ghost.eulerAngles.y, 0);
		Player.dead = true;
		Vector3 still = ghost.position;
		Run(1);
		Assert.Equal(still, ghost.position);
	}

	[Fact]
	public void EnemiesKillOnContactOnceTheLevelHasStarted () {
		Build(true);
		// The mummy is placed on the player, but the intro is kept, so there is no kill. A
		// one-frame touch starts the level, and the kill comes on the next frame.
		Get("Mummy").position = new Vector3(0, 1, 0.3f);
		Run(1.5f);
		Assert.False(Player.dead);
		Input.touchCount = 1;
		Run(frame);
		Input.touchCount = 0;
		Run(frame);
		Assert.True(Player.dead);
	}

	[Fact]
	public void FireFlickersUntilThePlayerDies () {
		Build();
		Transform fire = Get("Fire");
		Run(2 * frame);
		Vector3 scale = fire.localScale;
		// Each axis has its own flicker range. The x rotation is fixed at 270.
		Assert.InRange(scale.x, 0.8f, 1.5f);
		Assert.InRange(scale.y, 0.8f, 1.5f);
		Assert.InRange(scale.z, 2, 2.5f);
		Assert.Equal(270, fire.eulerAngles.x, 0);
		Run(2 * frame);
		Assert.NotEqual(scale, fire.localScale);
		Player.dead = true;
		Run(frame);
		// After death the fire's renderer is off.
		Assert.False(fire.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void CageStartsAtARandomHeightAndQuarterTurnThenSwings () {
		Build();
		Transform cage = Get("Cage");
		Run(frame);
		// The height lies from 1 to 4 and the yaw is a multiple of 90. The tilt changes as the
		// cage swings.
		Assert.InRange(cage.position.y, 1, 4);
		Assert.Equal(0, Math.Round(cage.eulerAngles.y) % 90);
		float tilt = cage.eulerAngles.x;
		Run(1);
		Assert.NotEqual(tilt, cage.eulerAngles.x);
	}

	[Fact]
	public void CorpseRestsOnTheTileBelowAndMovesWithIt () {
		Build();
		Transform corpse = Get("Corpse");
		Run(frame);
		Transform tile = corpse.parent;
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 0, -1), tile.position), 4);
		tile.Translate(Vector3.up);
		// The corpse is parented to the tile at (1, 0, -1), so raising the tile by one carries the
		// corpse from 1 to 2.
		Assert.Equal(2, corpse.position.y, 4);
	}
}
