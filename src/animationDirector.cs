/*
 * On a mouse press over this object's collider, sets the direction code used by Movement's walk
 * animation.
 */
using UnityEngine;

public class animationDirector : MonoBehaviour {

	[Tooltip("The animation direction to set on click.")]
	public string direction;

	void OnMouseDown() {
		Movement.core.animationDirection = this.direction;
	}
}
