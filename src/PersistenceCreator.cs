/*
 * Keeps its object alive across scene loads.
 */
using UnityEngine;

public class PersistenceCreator : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (gameObject);
	}

}
