using UnityEngine;

public class Cage : MonoBehaviour {

	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		// Each cage gets a random height offset of -1 to 2 and one of four quarter-turn headings,
		// so repeated cages look different.
		myTransform.Translate(Vector3.up * Random.Range(-1f, 2f), Space.World);
		myTransform.Rotate(Vector3.up * Random.Range(0, 4) * 90, Space.World);
	}
	
	// Update is called once per frame
	void Update () {
		// A small sine tilt gives a slow swing; it is applied every frame, so it scales with frame
		// rate.
		myTransform.Rotate(Vector3.left * 0.025f * Mathf.Sin(Time.time));
	}
}
