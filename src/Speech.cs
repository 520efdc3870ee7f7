using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Spawns a speech bubble on a speaker and removes it after a timer, a click, or a chosen option.
/// </summary>
public class Speech : MonoBehaviour {

	public static Speech core;

	[Tooltip("Speech bubble prefab.")]
	public GameObject speechBubble;

	private UnityAction clickListener;

	public void genText(nodes node, int stageIndex, GameObject scriptSource) {
		GameObject source;

		// The player speaks from the object tagged playerTextPoint; anyone else speaks from
		// node.textTarget.
		if (node.playerIsTalking == true) {
			source = GameObject.FindWithTag ("playerTextPoint");
		} else {
			source = node.textTarget;
		}

		string textToBeDisplayed = node.text;
		float duration = node.textDuration;
		bool showNextNode = node.goToNodeOnClick;
		int nextNodeId = node.goToNodeId;
		bool waitForClick = node.waitForClick;
		bool displayOptions = node.displayOptions;

		// Bubbles take their speaker's name, so an older bubble from the same speaker is removed
		// first.
		foreach (Transform child in GameObject.FindWithTag("speechHolder").transform) {
			if (child.name == source.name) {
				Destroy (child.gameObject);
			}
		}

		Vector3 txtPos = source.transform.position;

		//spawn speechBubble
		GameObject instance = Instantiate (speechBubble, txtPos, Quaternion.identity, GameObject.FindWithTag("speechHolder").transform);
		// A source is added to every bubble even with no audio, so the sound ends when the bubble
		// is destroyed.
		AudioSource src = instance.AddComponent<AudioSource> ();

		if (node.playAudioWithText == true) {
			src.clip = node.audio;
			src.loop = false;
			src.Play();
		}


		//assign ref
		instance.GetComponent<Text> ().text = textToBeDisplayed;
		instance.name = source.name;

		// A bubble that waits for a click has no timer, so the next node must come from a click or
		// an option.
		if (waitForClick == false) {
			StartCoroutine (killOff (instance, duration, source, showNextNode, nextNodeId, stageIndex, scriptSource));
		}


		if (displayOptions == true) {
			StartCoroutine (optionsCheck (instance, scriptSource, node));
		}

		//start position ajustments
		StartCoroutine (adjustPosition (instance, source));

		Button buttonRef = ReferenceHolder.core.ClickCatcher.GetComponent<Button>();

		// Only the newest bubble keeps a click listener, so listeners do not build up and a click
		// removes the current bubble.
		if (clickListener != null) {
			buttonRef.onClick.RemoveListener (clickListener);
		}

		clickListener = () =>{
			clickKill(instance, source);
		};
		buttonRef.onClick.AddListener(clickListener);
	}

	private void clickKill(GameObject instance, GameObject source) {
		//find speechBubble
		if (instance != null) {
			Destroy (instance);
		}
	}

	private IEnumerator optionsCheck(GameObject instance, GameObject scriptSource, nodes node) {
		bool found = false;

		// Polls once per frame while the bubble or the options are shown, so a check whose bubble
		// and options are gone takes no later choice.
		while (found == false && (instance != null || ReferenceHolder.core.OptionObject.activeSelf)) {
			yield return new WaitForEndOfFrame();

			foreach(int optionId in node.optionsIds) {
				// Resets every selected option of this node; only the first one found destroys the
				// bubble.
				if (scriptSource.GetComponent<Entity> ().options [SupportFunctions.core.findOptionIndexById (optionId, scriptSource)].selected == true) {
					scriptSource.GetComponent<Entity> ().options [SupportFunctions.core.findOptionIndexById (optionId, scriptSource)].selected = false;

					if (found == false) {
						if (instance != null) {
							Destroy (instance);
						}

						found = true;
					}
				}
			}
		}
	}

	private IEnumerator killOff(GameObject instance, float duration, GameObject source, bool showNextNode, int nextNodeId, int stageIndex, GameObject scriptSource) {
		yield return new WaitForSeconds (duration);

		//find speechBubble
		if (instance != null) {

			if (showNextNode == true) {
				// The timer moves on instead of the click, so the click's listeners go first.
				ReferenceHolder.core.ClickCatcher.GetComponent<Button>().onClick.RemoveAllListeners();
				scriptSource.GetComponent<Entity>().dialogueEngine(1, stageIndex, -1, nextNodeId);
			}

			Destroy (instance);
		}
	}

	private IEnumerator adjustPosition(GameObject instance, GameObject source) {
		// Follows the speaker every 0.01 s until the bubble is destroyed.
		while (instance != null) {
			instance.transform.position = source.transform.position;
			yield return new WaitForSeconds (0.01f);
		}
	}

	/// <summary>
	/// First instance to wake becomes the shared instance.
	/// </summary>
	void Awake() {
		if (core == null) {
			core = this;
		}
	}
}
