/*
 * Defines a component whose Start and Update methods are empty.
 */
using UnityEngine;

public class DeactivateAfterAwake : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

}
