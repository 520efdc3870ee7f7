/*
 * Holds inspector-assigned scene objects that other scripts reach through core, such as the fade
 * screen and location label for LevelLoader, the audio holder for Movement, the quest views for
 * QuestGenerator, and the click catcher and option object for Speech.
 */
using UnityEngine;

public class ReferenceHolder : MonoBehaviour {

	public static ReferenceHolder core;

	public GameObject OptionSpawnPointParent;
	public GameObject OptionPrefab;
	public GameObject OptionObject;
	public GameObject ClickCatcher;
	public GameObject InventoryScrollViewContent;
	public GameObject InventoryToolsObject;
	public GameObject Inventory;
	public GameObject ExamineArea;

	public GameObject QuestScrollViewContent;
	public GameObject QuestInspectorWindow;
	public GameObject QuestInspectorLabel;
	public GameObject QuestInspectorDescription;

	public GameObject JournalText;
	public GameObject JournalWindow;
	public GameObject ClickBlocker;
	public GameObject PopUp;

	public GameObject FadeScreen;
	public GameObject locationName;
	public GameObject AudioHolder;

	void Awake() {
		if (core == null) {
			core = this;
		}
	}
}
