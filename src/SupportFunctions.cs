using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Index lookups over the database lists. Each returns the first match, or -1 when there is none.
/// </summary>
public class SupportFunctions : MonoBehaviour {

	public static SupportFunctions core;

	//reference of the label that can be displayed beneath an entity
	public GameObject entityLabel;

	//method that toggles an object
	public void toggle(GameObject g) {
		if (g.activeSelf == true) {
			g.SetActive (false);
		} else {
			g.SetActive (true);
		}
	}

	//method that strictly turns an object off
	public void close(GameObject g) {
		g.SetActive (false);
	}

	//method that removes child objects from obj.transform
	public void clear(GameObject g) {
		foreach (Transform child in g.transform) {
			// Destroy takes effect at the end of the frame, so the children still exist until
			// then.
			Destroy (child.gameObject);
		}
	}

	//method that finds an item in Database.items by itemID
	public int findItemIndexById(int id) {
		int count = 0;

		foreach (items i in Database.core.items) {
			if (i.id == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds item meta in Database.itemsMeta by itemID
	public int findItemMetaIndexById(int id) {
		int count = 0;

		foreach (itemsMeta i in Database.core.itemsMeta) {
			if (i.existingItemId == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds an entity in Database.entities by entityId
	public int findEntityIndexById(int id) {
		int count = 0;

		foreach (entities e in Database.core.entities) {
			if (e.entityId == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds a quest in Database.quests by questId
	public int findQuestIndexById(int id) {
		int count = 0;

		foreach (quests q in Database.core.quests) {
			if (q.questId == id) {
				return count;
			}

			count++; 
		}

		return -1;
	}

	//method that finds a location build index in Database.locations by location id
	public int findBuildSettingsIndexById(int id) {
		// Returns the stored build index, not a list position.
		foreach (locations l in Database.core.locations) {
			if (l.id == id) {
				return l.buildSettingsIndex;
			}
		}

		return -1;
	}

	//method that finds a location id by level build settings index
	public int findIdByBuildSettingsIndex(int index) {
		foreach (locations l in Database.core.locations) {
			if (l.buildSettingsIndex == index) {
				return l.id;
			}
		}

		return -1;
	}

	//method that finds a location name by location id
	public string findLocationNameById(int id) {
		foreach (locations l in Database.core.locations) {
			if (l.id == id) {
				return l.name;
			}
		}

		// Unknown ids give the label text "unknown".
		return "unknown";
	}

	//method that finds a step sound index by id
	public int findStepClipIndexById(int id) {
		int count = 0;

		foreach (stepSound s in Database.core.stepSounds) {
			if (s.id == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds a song/level music on background index by id
	public int findMusicClipIndexById(int id) {
		int count = 0;

		foreach (backgroundMusic s in Database.core.music) {
			if (s.id == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds a dialogue option index of an entity by id
	public int findOptionIndexById(int id, GameObject scriptSource) {
		int count = 0;

		// Searches the options on the given object's Entity component.
		foreach (options o in scriptSource.GetComponent<Entity>().options) {
			if (o.optionId == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that finds a background ambience index by id
	public int findAmbienceClipIndexById(int id) {
		int count = 0;

		foreach (backgroundAmbience s in Database.core.ambience) {
			if (s.id == id) {
				return count;
			}

			count++;
		}

		return -1;
	}

	//method that activates / deativates entity name label
	public void displayName(string s, bool hide) {
		if (!hide) {
			entityLabel.GetComponent<Text>().text = s;
			entityLabel.SetActive (true);
		} else {
			entityLabel.SetActive (false);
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
