using UnityEngine;

/// <summary>
/// The front end's choices: the scene loaded is difficultySelected + levelSelected ("Easy" + "03"),
/// and the skip flags open the front end past its title and selection screens.
/// </summary>
public class Title : MonoBehaviour {

	public static string difficultySelected;
	public static string levelSelected;
	public static bool skipTitle;
	public static bool skipSelect;
}
