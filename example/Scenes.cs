/*
 * Builds the example's three scenes in code, registers them with Host by build index and starts
 * the player. start resets Host, adds the project's two layers and the script execution order,
 * then lets Host.start run boot at once as scene 0; level1 and level2 run only when a later frame
 * carries out a pending load of index 1 or 2. boot makes the Game tree: the player, the camera,
 * the eight-zone MovementCatcher, a canvas of mostly inactive UI, inactive prefabs, and every
 * manager script on one Managers object. The ids used by the level builders (items, entity,
 * quests, locations, sounds) must match the entries fillDatabase puts in the Database.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's scenes, built in code the way the Unity player loads them: scene 0 boots and stays
/// (PersistenceCreator), levels 1 and 2 follow. Art and sound are named blank placeholders.
/// </summary>
public static class Scenes {

	public static void start() {
		// reset must come first, because it clears builders and executionOrder and sets the layer
		// list back to the six built-in names; anything added before it would be lost, and the two
		// layers added next land after those six.
		Host.reset();
		Host.layers.Add("MovementCatcher");
		Host.layers.Add("CollisionLayer");
		//Clicks are handled after the hover scripts, and the cursor is chosen after every script that asks for it
		Host.executionOrder[typeof(ClickManager)] = 50;
		Host.executionOrder[typeof(CursorUIDetector)] = 50;
		// Host.frame sorts behaviours by these values with a stable OrderBy. Every unlisted script
		// counts as 0 and runs Start and Update before the two scripts at 50, which run before
		// CursorChanger at 100.
		Host.executionOrder[typeof(CursorChanger)] = 100;
		Host.addScene(0, boot);
		Host.addScene(1, level1);
		Host.addScene(2, level2);
		// Only scene 0 is built here; boot runs inside this call.
		Host.start();
	}

	static GameObject make(string name, GameObject parent, float x, float y, float z) {
		GameObject g = new GameObject(name);

		if (parent != null) {
			g.transform.SetParent(parent.transform);
		}

		// The position is set after parenting, so x, y and z are relative to the parent. With a
		// null parent the object is a root, which Host's scene load destroys unless it is kept.
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The object is made at the parent's origin, then gets its own active flag. A child marked
	/// active under an inactive parent is still inactive in the hierarchy, so Host neither awakens,
	/// starts nor updates its behaviours.
	/// </summary>
	static GameObject ui(string name, GameObject parent, bool active) {
		GameObject g = make(name, parent, 0, 0, 0);
		g.SetActive(active);
		return g;
	}

	static T with<T>(GameObject g) where T : Component, new() {
		return g.AddComponent<T>();
	}

	static BoxCollider2D box(GameObject g, float width, float height, float offsetX, float offsetY) {
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(width, height);
		b.offset = new Vector2(offsetX, offsetY);
		return b;
	}

	static void boot() {
		GameObject game = make("Game", null, 0, 0, 0);
		with<PersistenceCreator>(game);
		GameObject managers = make("Managers", game, 0, 0, 0);

		//Player, camera and the MovementCatcher's eight direction zones around the player
		GameObject player = make("Player", game, 0, -3, 0.5f);
		player.tag = "Player";
		Animator animator = with<Animator>(player);
		List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
		// These nine names are the Animator's whole parameter list. show prints the first one
		// whose bool is set, so every name given to Movement below must be among them, or show
		// reports none.
		foreach (string p in new[] { "idle", "walkNorth", "walkSouth", "walkEast", "walkWest", "walkNorthEast", "walkNorthWest", "walkSouthEast", "walkSouthWest" }) {
			parameters.Add(new AnimatorControllerParameter { name = p });
		}
		animator.parameters = parameters.ToArray();
		with<CircleCollider2D>(player).enabled = false;
		make("PlayerTextPoint", player, 0, 1.5f, 0).tag = "playerTextPoint";

		GameObject camera = make("Main Camera", game, 0, 0, 0);
		camera.tag = "MainCamera";
		with<Camera>(camera);

		GameObject catcher = make("MovementCatcher", game, 0, 0, -10);
		catcher.tag = "MovementCatcher";
		catcher.layer = LayerMask.NameToLayer("MovementCatcher");
		string[] directions = { "n", "s", "e", "w", "ne", "nw", "se", "sw" };
		float[,] zones = { { 0, 1 }, { 0, -1 }, { 1, 0 }, { -1, 0 }, { 1, 1 }, { -1, 1 }, { 1, -1 }, { -1, -1 } };
		for (int i = 0; i < directions.Length; i++) {
			GameObject zone = make("Zone " + directions[i], catcher, 0, 0, 0);
			zone.layer = catcher.layer;
			// Worked example: "e" is (1, 0), giving a 1000 by 1 box offset to (500.5, 0), which
			// spans x 0.5 to 1000.5 and y -0.5 to 0.5. "ne" gives 1000 by 1000 at (500.5, 500.5).
			// The eight boxes leave only the 1 by 1 square around the catcher's centre uncovered.
			box(zone, zones[i, 0] == 0 ? 1 : 1000, zones[i, 1] == 0 ? 1 : 1000, zones[i, 0] * 500.5f, zones[i, 1] * 500.5f);
			with<animationDirector>(zone).direction = directions[i];
		}

		//UI, on a canvas that moves with the camera
		GameObject canvas = make("Canvas", camera, 0, 0, -5);
		GameObject entityLabel = ui("EntityLabel", canvas, false);
		with<Text>(entityLabel);
		GameObject fadeScreen = ui("FadeScreen", canvas, false);
		with<Image>(fadeScreen).color = new Color(0, 0, 0, 0);
		GameObject locationName = ui("LocationName", canvas, false);
		with<Text>(locationName);
		GameObject popUp = make("PopUp", canvas, 1235, 3, 0);
		with<Text>(make("PopUpText", popUp, 0, 0, 0));
		GameObject clickCatcher = ui("ClickCatcher", canvas, false);
		with<Button>(clickCatcher);
		GameObject clickBlocker = make("ClickBlocker", canvas, 0, 0, 1);
		box(clickBlocker, 1000, 1000, 0, 0);
		clickBlocker.SetActive(false);
		GameObject optionObject = ui("OptionObject", canvas, false);
		GameObject optionPoints = ui("OptionSpawnPoints", optionObject, true);
		// Three spawn points one unit apart, at local y -2, -3 and -4.
		for (int i = 0; i < 3; i++) {
			make("OptionPoint" + i, optionPoints, 0, -2 - i, 0);
		}
		ui("SpeechHolder", canvas, true).tag = "speechHolder";

		// Inventory starts off while its content and tools follow their own flags, so
		// InventoryContent becomes live as soon as Inventory is switched on, but the tools also
		// need their own activation.
		GameObject inventory = ui("Inventory", canvas, false);
		GameObject inventoryContent = ui("InventoryContent", inventory, true);
		GameObject inventoryTools = ui("InventoryTools", inventory, false);
		foreach (string tool in new[] { "Use", "Examine", "Combine" }) {
			with<Button>(ui(tool, inventoryTools, true));
		}
		GameObject examineArea = ui("ExamineArea", canvas, false);
		GameObject examineText = ui("ExamineText", examineArea, true);
		with<Text>(examineText);
		with<Button>(examineText);

		GameObject questWindow = ui("QuestWindow", canvas, false);
		GameObject questContent = ui("QuestContent", questWindow, true);
		GameObject questInspector = ui("QuestInspector", questWindow, false);
		GameObject questLabel = ui("QuestLabel", questInspector, true);
		with<Text>(questLabel);
		GameObject questDescription = ui("QuestDescription", questInspector, true);
		with<Text>(questDescription);
		GameObject journalWindow = ui("JournalWindow", canvas, false);
		GameObject journalText = ui("JournalText", journalWindow, true);
		with<Text>(journalText);
		GameObject audioHolder = make("AudioHolder", game, 0, 0, 0);

		//Prefabs, kept under one inactive object
		GameObject prefabs = ui("Prefabs", game, false);
		// The prefab roots are active themselves but sit under the inactive Prefabs object, so
		// none of them ever starts or updates. Host's copy keeps activeSelf, so a clone placed
		// under an active parent is live, while its Selected child stays off.
		GameObject itemSlot = ui("ItemSlot", prefabs, true);
		with<Image>(itemSlot);
		with<Button>(itemSlot);
		ui("Frame", itemSlot, true);
		with<Text>(ui("Quantity", itemSlot, true));
		with<Image>(ui("Selected", itemSlot, false));
		GameObject questRow = ui("QuestRow", prefabs, true);
		with<Image>(questRow);
		with<Button>(questRow);
		with<Text>(ui("QuestName", questRow, true));
		GameObject option = ui("Option", prefabs, true);
		with<Button>(option);
		box(option, 6, 0.8f, 0, 0);
		with<Text>(ui("OptionText", option, true));
		GameObject speechBubble = ui("SpeechBubble", prefabs, true);
		with<Text>(speechBubble);

		//The scripts, on one object
		fillDatabase(with<Database>(managers));
		// Managers' scripts are added in this order. Among scripts of equal execution order, the
		// stable sort in Host.frame keeps the order in which they were gathered, so reordering
		// these calls can change which Start or Update runs first.
		with<SupportFunctions>(managers).entityLabel = entityLabel;
		// Hands ReferenceHolder the UI objects made above. Several of them are inactive at this
		// point, so these fields are the way to reach them.
		ReferenceHolder r = with<ReferenceHolder>(managers);
		r.OptionSpawnPointParent = optionPoints;
		r.OptionPrefab = option;
		r.OptionObject = optionObject;
		r.ClickCatcher = clickCatcher;
		r.InventoryScrollViewContent = inventoryContent;
		r.InventoryToolsObject = inventoryTools;
		r.Inventory = inventory;
		r.ExamineArea = examineArea;
		r.QuestScrollViewContent = questContent;
		r.QuestInspectorWindow = questInspector;
		r.QuestInspectorLabel = questLabel;
		r.QuestInspectorDescription = questDescription;
		r.JournalText = journalText;
		r.JournalWindow = journalWindow;
		r.ClickBlocker = clickBlocker;
		r.PopUp = popUp;
		r.FadeScreen = fadeScreen;
		r.locationName = locationName;
		r.AudioHolder = audioHolder;
		with<LevelLoader>(managers);
		with<Speech>(managers).speechBubble = speechBubble;
		with<ItemActions>(managers);
		with<EntityCustomEvents>(managers);
		with<PlayerManager>(managers).movementSpeed = 5;
		Movement movement = with<Movement>(managers);
		movement.movementRefreshSpeed = 0.01f;
		movement.playStepSound = true;
		movement.stepClipSpeed = 0.4f;
		movement.matp = new movementAnimations { north = "walkNorth", south = "walkSouth", east = "walkEast", west = "walkWest", northEast = "walkNorthEast", northWest = "walkNorthWest", southEast = "walkSouthEast", southWest = "walkSouthWest", idle = "idle" };
		with<ClickManager>(managers);
		CursorChanger cursors = with<CursorChanger>(managers);
		// The ids here are the ones that normalCursorId and highlightCursorId refer to. show
		// prints the name of the texture last set, cursor_normal or cursor_highlight, or default
		// before any is set.
		cursors.cursors.Add(new cursorState { cursorId = 0, cursorTexture = new Texture2D("cursor_normal") });
		cursors.cursors.Add(new cursorState { cursorId = 1, cursorTexture = new Texture2D("cursor_highlight") });
		cursors.normalCursorId = 0;
		cursors.highlightCursorId = 1;
		with<CursorUIDetector>(managers);
		with<EntityInteractionManager>(managers);
		with<ItemInteractionManager>(managers);
		CameraPositionMonitor bounds = with<CameraPositionMonitor>(managers);
		bounds.minCameraX = -10;
		bounds.maxCameraX = 10;
		bounds.minCameraY = -5;
		bounds.maxCameraY = 5;
		with<InventoryGenerator>(managers).itemPrefab = itemSlot;
		with<QuestGenerator>(managers).questPrefab = questRow;
		with<JournalGenerator>(managers);
		with<SaveLoad>(managers);
		with<BackgroundBlocker>(managers).ui = new List<GameObject> { inventory, questWindow, journalWindow };
		with<mcPositionMonitor>(managers);

		// Initiate is a root of its own rather than a child of Game. It names level 1, the
		// location whose buildSettingsIndex is 1, and the spawn point (0, 0).
		Initiate initiate = with<Initiate>(make("Initiate", null, 0, 0, 0));
		initiate.playerSpawnCoordinates = new Vector2(0, 0);
		initiate.loadLevelId = 1;
	}

	static void fillDatabase(Database d) {
		string[] names = { "Coin", "Stick", "String", "Fishing Rod", "Gem", "Statue", "Lamp", "Map" };
		// Item ids are i + 1, so items[k] holds id k + 1. The later lines index by that rule:
		// items[0] is Coin (id 1) and items[1] is Stick (id 2).
		for (int i = 0; i < names.Length; i++) {
			d.items.Add(new items { id = i + 1, name = names[i], useFunction = "" });
			// Only the first five items, Coin to Gem, get an itemsMeta entry. The icon name is
			// lower-cased with spaces made underscores, so Fishing Rod gives fishing_rod_icon.
			if (i < 5) {
				d.itemsMeta.Add(new itemsMeta { existingItemId = i + 1, icon = new Sprite(names[i].ToLower().Replace(' ', '_') + "_icon") });
			}
		}
		d.items[0].examineText.AddRange(new[] { "A gold coin.", "It is stamped with a crown." });
		d.items[0].useFunction = "sampleAction";
		// Stick combined with String (id 3) gives Fishing Rod (id 4), and both inputs are flagged
		// for destruction.
		d.items[1].combinations.Add(new combinations { itemId = 3, productId = 4, destroyPrimaryOnSuccess = true, destroySecondaryOnSuccess = true });
		d.entities.Add(new entities { entityId = 1, entityStageId = 0, entityName = "Guard" });
		d.quests.Add(new quests { questId = 1, questName = "The Lost Gem", questDescription = "Find the guard's gem." });
		d.quests.Add(new quests { questId = 2, questName = "The Cellar", questDescription = "Go down to the cellar." });
		// buildSettingsIndex 1 and 2 match the scene indices registered in start.
		d.locations.Add(new locations { id = 1, name = "Village", buildSettingsIndex = 1 });
		d.locations.Add(new locations { id = 2, name = "Cellar", buildSettingsIndex = 2 });
		d.stepSounds.Add(new stepSound { id = 1, clip = new AudioClip("step_grass", 0.5f) });
		d.stepSounds.Add(new stepSound { id = 2, clip = new AudioClip("step_stone", 0.5f) });
		d.music.Add(new backgroundMusic { id = 1, clip = new AudioClip("village_theme", 60) });
		d.music.Add(new backgroundMusic { id = 2, clip = new AudioClip("cellar_theme", 60) });
		d.ambience.Add(new backgroundAmbience { id = 1, clip = new AudioClip("birds", 20) });
		d.ambience.Add(new backgroundAmbience { id = 2, clip = new AudioClip("drips", 20) });
	}

	/// <summary>
	/// One id serves all three sound lists. Level 1 therefore gets step_grass, village_theme and
	/// birds, and level 2 gets step_stone, cellar_theme and drips.
	/// </summary>
	static void levelManager(int id) {
		GameObject g = make("LevelManager", null, 0, 0, 0);
		g.tag = "levelManager";
		LevelManager m = with<LevelManager>(g);
		m.stepSoundId = id;
		m.backgroundMusicId = id;
		m.backgroundAmbienceId = id;
		m.playBackgroundMusic = true;
		m.playAmbience = true;
	}

	static void ground(float width, float height) {
		GameObject g = make("Ground", null, 0, 0, 1);
		g.tag = "Ground";
		box(g, width, height, 0, 0);
	}

	/// <summary>
	/// id picks the database entry, while instanceId is a separate number. It runs 1 to 5 in level
	/// 1 and 6 in level 2, so no two placed items share one.
	/// </summary>
	static void item(string name, int id, int instanceId, float x, float y, bool canBePickedUp) {
		GameObject g = make(name, null, x, y, 0);
		g.tag = "Item";
		box(g, 1, 1, 0, 0);
		Item i = with<Item>(g);
		i.id = id;
		i.instanceId = instanceId;
		i.canBePickedUp = canBePickedUp;
	}

	static void level1() {
		levelManager(1);
		ground(40, 20);
		GameObject wall = make("Wall", null, 6, -4, 0);
		wall.layer = LayerMask.NameToLayer("CollisionLayer");
		box(wall, 1, 4, 0, 0);
		item("Coin", 1, 1, 3, 1, true);
		item("Stick", 2, 2, -3, -2, true);
		// At x 14, String lies inside the 40-wide ground (x -20 to 20) but beyond maxCameraX 10.
		item("String", 3, 3, 14, 2, true);
		item("Statue", 6, 4, -4, 2, false);
		item("Gem", 5, 5, 2, -3, true);

		GameObject guard = make("Guard", null, 0, 4, 0);
		guard.tag = "Entity";
		box(guard, 1, 2, 0, 0);
		GameObject mouth = make("GuardMouth", guard, 0, 1.5f, 0);
		Entity e = with<Entity>(guard);
		e.entityId = 1;
		e.canBeInteractedWith = true;
		e.XMLExportPath = e.XMLImportPath = "dialogue";
		e.XMLExportFileName = e.XMLImportFileName = "Guard";
		// Stage 0 opens at node 0 and stage 1 at node 20; node 10 sets the guard to stage 1.
		e.stages.Add(new stages { stageId = 0, startingNodeId = 0 });
		e.stages.Add(new stages { stageId = 1, startingNodeId = 20 });
		e.options.Add(new options { optionId = 1, optionText = "Any work for me?", goToNodeOnClick = true, goToNodeId = 3 });
		e.options.Add(new options { optionId = 2, optionText = "I found your gem.", goToNodeOnClick = true, goToNodeId = 10 });
		e.options.Add(new options { optionId = 3, optionText = "Goodbye.", goToNodeOnClick = true, goToNodeId = 30 });

		// Node 0 shows for 2 s and moves to node 1. Node 1 is the player's line with a 1.5 s clip;
		// it waits for a click, then goes to node 2, which offers options 1 to 3, leading to nodes
		// 3, 10 and 30.
		e.nodes.Add(line(0, mouth, "Halt! Who goes there?", 2, 1));
		nodes n1 = line(1, null, "Just a traveller.", 0, 2);
		n1.playAudioWithText = true;
		n1.audio = new AudioClip("traveller_line", 1.5f);
		e.nodes.Add(n1);
		nodes n2 = line(2, mouth, "What do you want?", 0, -1);
		n2.displayOptions = true;
		n2.optionsIds.AddRange(new[] { 1, 2, 3 });
		e.nodes.Add(n2);
		nodes n3 = line(3, mouth, "Did you find my gem yet?", 0, 2);
		// Node 3 checks that quest 1 exists and names node 4 as its redirect. Node 4 hands over
		// the Map (id 8) and quest 1; both nodes lead back to node 2.
		n3.conditionsToCheck.Add(new condition { checkQuestExists = true, questExistsId = 1, redirectNodeIfExistsFails = 4 });
		e.nodes.Add(n3);
		nodes n4 = line(4, mouth, "I lost my gem. Take this map of where I walked.", 0, 2);
		n4.itemsToAdd.Add(new addItems { itemId = 8 });
		n4.questsToGet.Add(1);
		e.nodes.Add(n4);
		nodes n10 = line(10, mouth, "My gem! Take these coins, and the cellar is yours.", 0, -1);
		// Node 10 checks for at least one Gem (id 5) and for quest 1, and names node 11 as the
		// redirect for each. Its lists remove one Gem and all Maps, add two Coins, complete quest
		// 1, grant quest 2, move to stage 1, fire sampleEvent and end the dialogue.
		n10.conditionsToCheck.Add(new condition { checkItemAcquired = true, acquiredItemId = 5, redirectNodeIfAcquiredFails = 11, checkItemQuantity = true, quantityItemId = 5, requiredQuantity = 1, redirectNodeIfQuantityFails = 11 });
		n10.conditionsToCheck.Add(new condition { checkQuestExists = true, questExistsId = 1, redirectNodeIfExistsFails = 11 });
		n10.itemsToRemove.Add(new removeItems { itemId = 5, removeQuantity = true, quantityToRemove = 1 });
		n10.itemsToRemove.Add(new removeItems { itemId = 8, removeAll = true });
		n10.itemsToAdd.Add(new addItems { itemId = 1, quantityToAdd = 2 });
		n10.questsToComplete.Add(1);
		n10.questsToGet.Add(2);
		n10.setNewStageId = true;
		n10.newStageId = 1;
		n10.invokeCustomEvents = true;
		n10.eventsToBeInvoked.Add("sampleEvent");
		n10.endDialogueOnClick = true;
		e.nodes.Add(n10);
		e.nodes.Add(line(11, mouth, "You don't have it.", 0, 2));
		nodes n30 = line(30, null, "Goodbye.", 0, -1);
		n30.endDialogueOnClick = true;
		e.nodes.Add(n30);
		nodes n20 = line(20, mouth, "The cellar is open to you. Off you go!", 2, 21);
		// Node 20 checks that quest 1 is completed, else redirects to node 30. After 2 s it moves
		// on to node 21.
		n20.conditionsToCheck.Add(new condition { checkQuestCompleted = true, questCompletedId = 1, redirectNodeIfCompletedFails = 30 });
		e.nodes.Add(n20);
		// This node is built directly rather than with line, so it shows no text. It loads build
		// index 2 at spawn (0, 0) and ends the dialogue.
		e.nodes.Add(new nodes { ElementName = "To the cellar", nodeId = 21, loadLevel = true, loadLevelId = 2, loadSpawnX = 0, loadSpawnY = 0, endDialogueOnClick = true });

		GameObject banner = make("Banner", null, -8, 6, 0);
		with<PersistenceCreator>(banner);
		with<ObjectDestroyer>(banner).existingSceneId = 1;
	}

	//A text node: the guard speaks at target, or the player when target is null. A duration above
	//zero moves on after it; otherwise a click does. next -1 goes nowhere.
	static nodes line(int id, GameObject target, string text, float duration, int next) {
		// Worked example: line(0, mouth, "Halt! ...", 2, 1) gives textDuration 2, waitForClick
		// false, playerIsTalking false and goToNodeOnClick true to node 1. Every node made here
		// speaks as entity 1.
		return new nodes {
			ElementName = "Node " + id, nodeId = id, displayText = true, textTarget = target, text = text,
			textDuration = duration, waitForClick = duration == 0, playerIsTalking = target == null, talkingEntityId = 1,
			goToNodeOnClick = next != -1, goToNodeId = next
		};
	}

	/// <summary>
	/// Lamp is item id 7 with instanceId 6, the one item placed in this scene.
	/// </summary>
	static void level2() {
		levelManager(2);
		ground(20, 20);
		item("Lamp", 7, 6, 2, 0, true);
	}
}
