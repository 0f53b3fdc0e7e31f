// The start: does the host's part for one level. It builds the scene, runs it frame by frame,
// closes the intro with a key, opens the exit, and prints once a second what a player would see,
// until the player is dead and the screen black, or 60 s have passed.
using UnityEngine;

Level.Build();
for (int frame = 1; frame <= 3600; frame++) {
	Input.anyKeyDown = frame == 90;
	if (frame == 180) {
		GameLogic.exitActive = true;
	}
	Engine.Frame(1 / 60f);
	bool over = Player.dead && CameraControl.currentAlpha >= 1;
	if (frame % 60 == 0 || over) {
		Debug.Log(string.Format("{0,5:F2} s  {1} {2}  {3}  player {4}  fade {5:F2}  boulder {6}  spider {7}  bat {8}  mummy {9}  ancient {10}  ghost {11}",
			frame / 60f, GameObject.Find("LevelTitle").GetComponent<UnityEngine.UI.Text>().text, Title.difficultySelected,
			GameObject.Find("MessageBoard") ? "intro shown" : "playing", Player.dead ? "dead" : "alive", CameraControl.currentAlpha,
			Where("Boulder"), Where("Spider"), Where("Bat"), Where("Mummy"), Where("Ancient"), Where("Ghost")));
	}
	if (over) {
		break;
	}
}

static string Where (string name) {
	GameObject obj = GameObject.Find(name);
	return obj ? obj.transform.position.ToString() : "gone";
}
