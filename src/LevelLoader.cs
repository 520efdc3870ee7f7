/*
 * Fades the screen to opaque, loads a scene by location id, places the player, fades back in, then
 * fades the location name label in and out. load maps the id through SupportFunctions and runs
 * only one fader coroutine at a time, cancelling any running one. Each fade steps a colour's alpha
 * by a fixed amount and waits 0.01 seconds between steps, so a speed of 0.01 takes about 100 steps
 * each way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; later instances leave it as it is.
	/// </summary>
	public static LevelLoader core;

	private Coroutine fadeRoutine;

	[Tooltip("Fade effecr speed.")]
	public float fadeSpeed = 0.01f;

	[Space(10)]
	[Tooltip("Location name label fade effect speed.")]
	public float labelFadeSpeed = 0.01f;

	[Space(10)]
	[Tooltip("The amount of time the location name label is displayed for.")]
	public float locationLabelDisplayTime = 2.0f;

	[HideInInspector]
	public Vector2 spawnCoordinates = new Vector2 (0.0f, 0.0f);

	//method that begins the level loading and fading process
	public void load(int levelId, bool loadingSave, PlayerData data) {
		int buildSettingsIndex = SupportFunctions.core.findBuildSettingsIndexById (levelId);
		string locationNameString = SupportFunctions.core.findLocationNameById (levelId);

		// An id missing from the location list yields -1, so nothing fades or loads.
		if (buildSettingsIndex != -1) {
			if (fadeRoutine != null) {
				StopCoroutine (fadeRoutine);
			}

			fadeRoutine = StartCoroutine (fader (buildSettingsIndex, locationNameString, loadingSave, data));
		} else {
			Debug.Log ("Invalid level id");
		}
	}

	//IEnumerator that performs all the fading and level loading in order
	private IEnumerator fader(int levelIndex, string levelName, bool loadingSave, PlayerData data) {
		GameObject locLabel = ReferenceHolder.core.locationName;
		locLabel.SetActive (false);

		GameObject fadeScreen = ReferenceHolder.core.FadeScreen;

		Color fadeColor = fadeScreen.GetComponent<Image>().color;
		fadeColor.a = 0.0f;
		fadeScreen.GetComponent<Image>().color = fadeColor;

		fadeScreen.SetActive (true);

		while (fadeColor.a < 1.0f) {
			fadeColor.a += fadeSpeed;

			fadeScreen.GetComponent<Image>().color = fadeColor;

			yield return new WaitForSeconds (0.01f);
		}

		SceneManager.LoadScene (levelIndex, LoadSceneMode.Single);

		// A new game puts the player at spawnCoordinates; a save stops any walk first and uses the
		// saved x and y.
		if (!loadingSave) {
			GameObject player = GameObject.FindWithTag ("Player");
			float playerZ = player.transform.position.z;

			Vector3 coordinates = new Vector3 (spawnCoordinates.x, spawnCoordinates.y, playerZ);

			player.transform.position = coordinates;
		} else {
			Movement.core.StopMovement (true);

			float playerZ = GameObject.FindWithTag ("Player").transform.position.z;

			GameObject.FindWithTag ("Player").transform.position = new Vector3 (data.player_x, data.player_y, playerZ);
		}

		while (fadeColor.a > 0.0f) {
			fadeColor.a -= fadeSpeed;

			fadeScreen.GetComponent<Image>().color = fadeColor;

			yield return new WaitForSeconds (0.01f);
		}

		fadeScreen.SetActive (false);

		yield return new WaitForSeconds (1.0f);

		locLabel.GetComponent<Text> ().text = levelName;

		Color labelColor = locLabel.GetComponent<Text> ().color;
		labelColor.a = 0.0f;
		locLabel.GetComponent<Text> ().color = labelColor;

		locLabel.SetActive (true);

		while (labelColor.a < 1.0f) {
			labelColor.a += labelFadeSpeed;

			locLabel.GetComponent<Text> ().color = labelColor;

			yield return new WaitForSeconds (0.01f);
		}

		// The label stays at full opacity for this many seconds before it fades out.
		yield return new WaitForSeconds (locationLabelDisplayTime);

		while (labelColor.a > 0.0f) {
			labelColor.a -= labelFadeSpeed;

			locLabel.GetComponent<Text> ().color = labelColor;

			yield return new WaitForSeconds (0.01f);
		}

		locLabel.SetActive (false);

	}

	void Awake() {
		if (core == null) {
			core = this;
		}
	}
}
