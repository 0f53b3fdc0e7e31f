using UnityEngine;

public class backToMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both skip flags are set before loading so the front end opens past its title and selection
    /// screens.
    /// </summary>
    public void ToMenu()
    {
        Debug.Log("Back To Menu");
        Title.skipTitle = true;
        Title.skipSelect = true;
        Application.LoadLevel("FrontEnd");
    }
}
