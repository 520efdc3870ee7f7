/*
 * Fills the quest list view with one button per quest from Database.core.quests, under three
 * filters: all acquired quests, acquired but unfinished ones, and acquired and finished ones. Each
 * gen method first empties the list and hides the inspector. It then instantiates the prefab,
 * writes the quest name into the text on its first child, and wires the button so a click shows
 * that quest's name and description in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuestGenerator : MonoBehaviour {
	public GameObject questPrefab;

	public void genAll() {
		SupportFunctions.core.clear (ReferenceHolder.core.QuestScrollViewContent);
		ReferenceHolder.core.QuestInspectorWindow.SetActive (false);

		foreach (quests q in Database.core.quests) {
			if (q.questAcquired == true) {
				GameObject inst = Instantiate (questPrefab, ReferenceHolder.core.QuestScrollViewContent.transform);

				inst.transform.GetChild (0).gameObject.GetComponent<Text>().text = q.questName;

				// Only the full list marks finished quests by tinting their entry; the filtered
				// lists need no marker.
				if (q.questCompleted == true) {
					inst.GetComponent<Image>().color = new Color32 (156, 231, 159, 255);
				}

				setQuestListener (q, inst);
			}
		}
	}

	public void genActive() {
		SupportFunctions.core.clear (ReferenceHolder.core.QuestScrollViewContent);
		ReferenceHolder.core.QuestInspectorWindow.SetActive (false);

		foreach (quests q in Database.core.quests) {
			if (q.questAcquired == true && q.questCompleted == false) {
				GameObject inst = Instantiate (questPrefab, ReferenceHolder.core.QuestScrollViewContent.transform);

				inst.transform.GetChild (0).gameObject.GetComponent<Text>().text = q.questName;

				setQuestListener (q, inst);
			}
		}
	}

	public void genCompleted() {
		SupportFunctions.core.clear (ReferenceHolder.core.QuestScrollViewContent);
		ReferenceHolder.core.QuestInspectorWindow.SetActive (false);

		foreach (quests q in Database.core.quests) {
			if (q.questAcquired == true && q.questCompleted == true) {
				GameObject inst = Instantiate (questPrefab, ReferenceHolder.core.QuestScrollViewContent.transform);

				inst.transform.GetChild (0).gameObject.GetComponent<Text>().text = q.questName;

				setQuestListener (q, inst);
			}
		}
	}

	private void setQuestListener(quests q, GameObject g) {
		Button qButtonRef = g.GetComponent<Button>();

		// The lambda captures q, so each button keeps showing the quest it was created for.
		qButtonRef.onClick.AddListener(() =>{
			openQuestInspector(q);
		});
	}

	private void openQuestInspector(quests q) {
		GameObject qInspectorRef = ReferenceHolder.core.QuestInspectorWindow;
		GameObject qInspectorLabelRef = ReferenceHolder.core.QuestInspectorLabel;
		GameObject qInspectorDescRef = ReferenceHolder.core.QuestInspectorDescription;

		qInspectorLabelRef.GetComponent<Text> ().text = q.questName;
		qInspectorDescRef.GetComponent<Text> ().text = q.questDescription;

		// Opening it again with another quest just replaces both texts.
		qInspectorRef.SetActive (true);
	}
}
