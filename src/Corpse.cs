/*
 * Gives the object a random roll and, if a layer 8 collider lies within two units below, parents
 * it there.
 */
using UnityEngine;

public class Corpse : MonoBehaviour {

	private LayerMask layerMask;
	private Transform myTransform;
	private RaycastHit hit;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		layerMask = 1 << 8;
		myTransform.Rotate(Vector3.forward * Random.Range (0, 360));
		if (Physics.Raycast(myTransform.position, -Vector3.up, out hit, 2, layerMask)) {
			myTransform.parent = hit.transform;
		}
	}
}
