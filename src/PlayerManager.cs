/*
 * Holds the player's movement speed, which Movement multiplies by frame time, and the player's
 * name.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public static PlayerManager core;

	[Space(10)]
	[Tooltip("Player movement speed.")]
	public float movementSpeed = 1.0f;

	[Space(10)]
	[Tooltip("Player name.")]
	public string playerName = "Steve";

	void Awake() {
		if (core == null) {
			core = this;
		}
	}

}
