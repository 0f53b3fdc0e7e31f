using UnityEngine;

/// <summary>
/// The player's state, read and set by the traps, enemies, camera and level logic.
/// </summary>
public class Player : MonoBehaviour {

	public static bool dead;
	public static bool falling;
}
