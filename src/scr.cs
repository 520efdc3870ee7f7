/*
 * Has empty Start and Update hooks, so the component runs no logic.
 */
using UnityEngine;

public class scr : MonoBehaviour {

	int i = 0;

	void Start () {
		
	}

	void Update () {
		
	}
}
