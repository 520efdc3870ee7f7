/*
 * Walks the player toward a target point in steps, ends the walk on arrival or when a collider on
 * CollisionLayer lies close ahead, and keeps the animator and a repeating step sound in line with
 * the walk. Callers set coordinates and animationDirection, then call Move, which restarts the
 * walk coroutine and, if enabled, the sound coroutine; StopMovement ends both. The player object
 * and its Animator are found by tag in Start, so Move must not run before that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class movementAnimations {
	public string north;
	public string south;
	public string east;
	public string west;
	public string southEast;
	public string northWest;
	public string southWest;
	public string northEast;

	public string idle;
}

public class Movement : MonoBehaviour {

	public static Movement core;

	[Tooltip("The time interval between each iteration of the position check.")]
	public float movementRefreshSpeed;

	[Tooltip("Play step sound ?")]
	public bool playStepSound;

	[Tooltip("Delay between step clip plays.")]
	public float stepClipSpeed;

	private AudioSource stepSource;

	public Coroutine move;
	private Coroutine movementSoundRoutine;

	private GameObject player; 
	private Animator animator;

	[HideInInspector]
	public bool moving;

	[HideInInspector]
	public Vector2 coordinates;

	[Space(10)]
	[Tooltip("Should the player be able to move ?")]
	public bool playerCanMove = true;

	[Header("Player animator trasnition parameters.")]
	public movementAnimations matp; 

	[Tooltip("How should the x, y spawn position of the raycast box be adjusted ?")]
	public Vector2 rayCastSpawnAdjustments = new Vector2(0.0f, 0.0f);

	[Tooltip("RayCastBoxSize")]
	public Vector2 size = new Vector2 (0.5f, 0.5f);

	public float castDistance = 0.5f;

	public string animationDirection = "";

	public void Move() {
		if (move != null) {
			StopCoroutine (move);
		}

		// Also destroys the last walk's step source, as movementSound adds a new one.
		StopSound ();

		player.GetComponent<CircleCollider2D>().enabled = true;

		move = StartCoroutine (movement());

		if (playStepSound) {
			movementSoundRoutine = StartCoroutine (movementSound ());
		}
	}

	public void StopMovement(bool onLoad) {
		// move is never cleared, so after the first walk this branch runs on every call, idling
		// the animator and disabling the collider.
		if (this.move != null) {
			StopCoroutine (move);
			setAnimationBool (matp.idle);

			player.GetComponent<CircleCollider2D> ().enabled = false;

			moving = false;
		}

		StopSound ();
	}

	private void StopSound() {
		if (movementSoundRoutine != null) {
			StopCoroutine (movementSoundRoutine);
		}

		if (stepSource != null) {
			Destroy (stepSource);
		}
	}

	//IEnumerator that adjusts position
	private IEnumerator movement() {
		moving = true;

		Vector2 playerV2 = player.transform.position;
		Vector3 playerPos = player.transform.position;
		Vector3 modCoordinates = new Vector3 (coordinates.x, coordinates.y, player.transform.position.z);

		while(true) {
			yield return new WaitForSeconds (movementRefreshSpeed);

			playerPos = player.transform.position;

			// Vector3.MoveTowards never overshoots, so repeated steps reach the target and end the
			// walk here.
			if (playerPos == modCoordinates) {
				StopMovement (false);
				break;
			} else {
				bool canMove = true;
				playerV2 = new Vector2 (player.transform.position.x + rayCastSpawnAdjustments.x, player.transform.position.y + rayCastSpawnAdjustments.y);

				// Casts from the adjusted player point to the target and only hits objects on the
				// layer named CollisionLayer.
				RaycastHit2D hit = Physics2D.Linecast (playerV2, coordinates, 1 << LayerMask.NameToLayer ("CollisionLayer"));

				if (hit) {
					Vector2 dif = hit.point - playerV2;

					// The walk stops when the hit lies within 1 unit on both axes, so a collider
					// further ahead lets it go on.
					if (Mathf.Abs (dif.x) < 1.0f && Mathf.Abs (dif.y) < 1.0f) {
						canMove = false;
					}
				}

				if (canMove) {
					// Distance per tick is speed times the last frame's time, not the refresh
					// interval: speed 1 with a 0.02 second frame moves 0.02 units.
					float step = PlayerManager.core.movementSpeed * Time.deltaTime;
					player.transform.position = Vector3.MoveTowards (playerPos, modCoordinates, step);

					PlayAnimation (animationDirection);
				} else {
					this.StopMovement (false);
				}
			}
		}

	}

	private IEnumerator movementSound() {
		GameObject AudioHolder = ReferenceHolder.core.AudioHolder;
		stepSource = AudioHolder.AddComponent<AudioSource> ();
		stepSource.playOnAwake = false;

		int levelManagerClipId = GameObject.FindGameObjectWithTag ("levelManager").GetComponent<LevelManager> ().stepSoundId;
		stepSource.clip = Database.core.stepSounds [SupportFunctions.core.findStepClipIndexById (levelManagerClipId)].clip;

		// Replays the clip every stepClipSpeed seconds, stopping it first, until StopSound ends
		// the coroutine.
		while (true) {
			stepSource.Play ();
			yield return new WaitForSeconds (stepClipSpeed);
			stepSource.Stop ();
		}
	}

	private void PlayAnimation(string dir) {
		// Only the eight codes n, s, e, w, ne, nw, se and sw change the animator; any other string
		// leaves it as it is.
		switch (dir) {
		case "n": 
			setAnimationBool (matp.north);
			break;

		case "s":
			setAnimationBool (matp.south);
			break;

		case "e":
			setAnimationBool (matp.east);
			break;

		case "w":
			setAnimationBool (matp.west);
			break;

		case "se":
			setAnimationBool (matp.southEast);
			break;

		case "nw":
			setAnimationBool (matp.northWest);
			break;

		case "sw":
			setAnimationBool (matp.southWest);
			break;

		case "ne":
			setAnimationBool (matp.northEast);
			break;

		default:
			break;
		} 
	}

	/// <summary>
	/// Sets the parameter whose name equals dir to true and every other parameter to false, so at
	/// most one is on; a name matching no parameter turns them all off.
	/// </summary>
	private void setAnimationBool(string dir) {
		List<string> parameterNames = new List<string> ();
		Animator playerAnimator = player.GetComponent<Animator> ();

		foreach (AnimatorControllerParameter parameter in playerAnimator.parameters) {
			parameterNames.Add (parameter.name);
		}

		foreach (string parameter in parameterNames) {
			if (dir == parameter) {
				animator.SetBool (parameter, true);
			} else {
				animator.SetBool (parameter, false);
			}
		}
	}

	void Start() {
		player = GameObject.FindGameObjectWithTag ("Player");
		animator = player.GetComponent<Animator> ();

		animationDirection = matp.idle;
	}

	void Awake() {
		if (core == null) {
			core = this;
		}
	}
}
