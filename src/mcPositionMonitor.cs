/*
 * Each frame finds the MovementCatcher and Player objects by tag and moves the catcher onto the
 * player's x and y, keeping the catcher's own z.
 */
using UnityEngine;

public class mcPositionMonitor : MonoBehaviour {

	void Update () {
		GameObject mc = GameObject.FindGameObjectWithTag ("MovementCatcher");
		GameObject player = GameObject.FindGameObjectWithTag ("Player");

		Vector2 mcV2 = new Vector2 (mc.transform.position.x, mc.transform.position.y);
		Vector2 pV2 = new Vector2 (player.transform.position.x, player.transform.position.y);

		if (mcV2 != pV2) {
			mc.transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, mc.transform.position.z);
		}
	}

}
