using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the one level scene that the engine would load, built in code from the
/// scripts. The start runs it, and the tests build their scenes with it.
/// </summary>
public static class Level {

	/// <summary>
	/// Names the scene as the front end loads it ("Easy" + level), then builds a 5 × 5 floor with
	/// the start in its middle, the player prefab, the camera, the level logic with its UI, and one
	/// of each trap, enemy and prop.
	/// </summary>
	public static void Build (string level = "03") {
		Title.difficultySelected = "Easy";
		Title.levelSelected = level;
		Application.LoadLevel(Title.difficultySelected + Title.levelSelected);
		for (int x = -2; x <= 2; x++) {
			for (int z = -2; z <= 2; z++) {
				GameObject tile = Make("Tile", null, x, 0, z);
				tile.layer = 8;
				if (x == 0 && z == 0) {
					tile.tag = "StartTile";
				}
			}
		}

		// Kept inactive, so only its copy acts.
		GameObject player = Make("Player");
		player.tag = "Player";
		player.AddComponent<Player>();
		Make("Target", player, 0, 1, -2);
		player.SetActive(false);

		GameObject camera = Make("Main Camera", null, 0, 3, -3);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraControl>().rumbleSound = new AudioClip { length = 2 };
		Make("Fade", camera).AddComponent<Renderer>();

		GameObject levelObject = Make("Level");
		Make("PlayBatSound", levelObject);
		GameLogic logic = levelObject.AddComponent<GameLogic>();
		logic.playerPrefab = player;
		logic.buttons = Make("Buttons");
		logic.buttons.AddComponent<backToMenu>();
		logic.introText1 = "The tomb has closed behind you.";
		logic.introText2 = "Its keepers wake when the exit opens.";
		logic.introText3 = "Press any key.";
		logic.nextLevel = "Easy04";
		Make("LevelTitle").AddComponent<Text>();
		Make("Difficult").AddComponent<Text>();
		Make("Back").AddComponent<Image>();
		GameObject board = Make("MessageBoard");
		for (int i = 1; i <= 3; i++) {
			Make("introText" + i, board).AddComponent<Text>();
		}

		GameObject boulder = Make("Boulder", null, 2, 4, 2);
		boulder.AddComponent<AudioSource>();
		Boulder trap = boulder.AddComponent<Boulder>();
		trap.impactSound = new AudioClip();
		trap.particle = Make("Dust");
		trap.particle.SetActive(false);
		trap.rayDistance = 0.5f;
		Make("Mesh", boulder);
		Make("RollingSound", boulder);

		GameObject dart = Make("Dart", null, -2, 1, -1);
		dart.transform.eulerAngles = new Vector3(10, 90, 0);
		dart.AddComponent<AudioSource>();
		dart.AddComponent<Dart>().hitSound = new AudioClip();

		MakeEnemy(Enemy.EnemyType.Spider, "Spider", -2, 3, 2);
		MakeEnemy(Enemy.EnemyType.Bat, "Bat", 2, 1, -1);
		GameObject mummy = MakeEnemy(Enemy.EnemyType.Mummy, "Mesh", -2, 1, -2);
		Make("Tomb", mummy).AddComponent<Animation>();
		mummy.transform.Rotate(Vector3.up * 45);
		MakeEnemy(Enemy.EnemyType.Ancient, "Mesh", 0, 1, 1);
		MakeEnemy(Enemy.EnemyType.Ghost, "Ghost", -4, 1, 0);

		GameObject fire = Make("Fire", null, -1, 1, 2);
		fire.AddComponent<Renderer>();
		fire.AddComponent<Fire>();
		Make("Cage", null, 1, 2, 2).AddComponent<Cage>();
		Make("Corpse", null, 1, 1, -1).AddComponent<Corpse>();
	}

	// An enemy named after its type, facing +z, with the animated child that its type looks up.
	private static GameObject MakeEnemy (Enemy.EnemyType type, string mesh, float x, float y, float z) {
		GameObject obj = Make(type.ToString(), null, x, y, z);
		obj.AddComponent<AudioSource>();
		Enemy enemy = obj.AddComponent<Enemy>();
		enemy.enemyType = type;
		enemy.dir = 1;
		enemy.soundA = new AudioClip();
		enemy.soundB = new AudioClip();
		Make(mesh, obj).AddComponent<Animation>();
		return obj;
	}

	// A new object at an offset from its parent, or from the origin.
	private static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject obj = new GameObject(name);
		if (parent) {
			obj.transform.parent = parent.transform;
		}
		obj.transform.position = (parent ? parent.transform.position : new Vector3()) + new Vector3(x, y, z);
		return obj;
	}
}
