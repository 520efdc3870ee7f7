/*
 * Plays each job of the game from start to end through the command strings that Play.run passes
 * in, then checks the scene, the player position, UI texts, database records and the captured log.
 * Every test but the first calls enter to let level one fade in before it acts, so the waits that
 * follow count from that point. Within a test, the order of run lines is the order of events, and
 * the wait commands let game time pass between them.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//One test a job of the design, played through the example's scene
public class JobTests : Play {

	[Fact]
	public void startFadesInLoadsLevelOneAndShowsItsName() {
		// One second in, scene 0 is still active with the fade screen half opaque; 1.1 s later
		// (2.1 s in total) scene 1 is active, the player stands at the origin on depth 0.5 and
		// Initiate is gone.
		run("wait 1");
		Assert.Equal(0, scene);
		Assert.InRange(find("FadeScreen").GetComponent<Image>().color.a, 0.3f, 0.7f);
		run("wait 1.1");
		Assert.Equal(1, scene);
		Assert.Equal(new Vector3(0, 0, 0.5f), player);
		Assert.Null(find("Initiate"));
		// The next waits check the order of steps: the fade screen goes off first, the location
		// banner then shows the level's name, and 5 s later it hides again.
		run("wait 2.1");
		Assert.False(find("FadeScreen").activeSelf);
		run("wait 2");
		Assert.True(find("LocationName").activeSelf);
		Assert.Equal("Village", text("LocationName"));
		run("wait 5");
		Assert.False(find("LocationName").activeSelf);

		// Level id 9 is expected to be refused: the log names the invalid id, scene 1 stays, and
		// no fade screen is left on.
		LevelLoader.core.load(9, false, null);
		run("wait 3");
		Assert.Contains("Invalid level id", log.ToString());
		Assert.Equal(1, scene);
		Assert.False(find("FadeScreen").activeSelf);
	}

	[Fact]
	public void walkGoesToTheClickFacingItsZoneWithStepsAndAWallStopsIt() {
		Animator animator = GameObject.FindWithTag("Player").GetComponent<Animator>();
		enter();
		// Point (3,-1) lies down and right of the player at (0,0), so 0.2 s into the walk the
		// south-east flag is on and the grass step sound plays; one second later the player is
		// exactly on the point, idle and silent.
		run("click 3 -1", "wait 0.2");
		Assert.True(animator.GetBool("walkSouthEast"));
		Assert.Contains("step_grass", run("show"));
		run("wait 1");
		Assert.Equal(new Vector3(3, -1, 0.5f), player);
		Assert.True(animator.GetBool("idle"));
		Assert.False(animator.GetBool("walkSouthEast"));
		Assert.DoesNotContain("step_grass", run("show"));

		// From (3,-4) the click at (12,-4) runs along y = -4, yet after 2 s the player is idle
		// with x between 4.5 and 5.5, so something near x = 5 stops the walk short of its target.
		run("click 3 -4", "wait 1", "click 12 -4", "wait 2");
		Assert.Equal(-4, player.y);
		Assert.InRange(player.x, 4.5f, 5.5f);
		Assert.True(animator.GetBool("idle"));
	}

	[Fact]
	public void cameraFollowsThePlayerInsideItsBoundsAndIsPinnedOutside() {
		enter();
		// At (5,2) the camera is centred on the player; at (14,0) it reads 10 0, so x is held at
		// 10 while y still follows.
		run("click 5 2", "wait 1.5");
		Assert.Contains("camera: 5 2", run("show"));
		run("click 14 0", "wait 2");
		Assert.Equal(new Vector3(14, 0, 0.5f), player);
		Assert.Contains("camera: 10 0", run("show"));
	}

	[Fact]
	public void hoverShowsNamesAndTheHighlightCursorAndLeavingRestoresThem() {
		// Hovering the coin at (3,1) shows its label and the highlight cursor; hovering the empty
		// point (-8,-8) hides the label and brings back the normal cursor.
		enter();
		run("hover 3 1");
		Assert.Equal("Coin", text("EntityLabel"));
		Assert.True(find("EntityLabel").activeSelf);
		Assert.Equal("cursor_highlight", Host.cursor.name);
		run("hover -8 -8");
		Assert.False(find("EntityLabel").activeSelf);
		Assert.Equal("cursor_normal", Host.cursor.name);
		run("hover 0 4");
		Assert.Equal("Guard", text("EntityLabel"));

		// Opens the guard's dialogue and presses the click catcher twice before hovering, so that
		// hovering and the cursor are shown to work again after a dialogue.
		run("click 0 4", "press ClickCatcher", "press ClickCatcher", "hover 0 -2");
		Assert.Equal("cursor_highlight", Host.cursor.name);
		run("hover -8 -8");
		Assert.Equal("cursor_normal", Host.cursor.name);
	}

	[Fact]
	public void pickUpInRangeCountsTheItemRemovesItAndSlidesThePopUp() {
		enter();
		// No wait follows the click, so the coin at (3,1) is picked up from the start point
		// without walking.
		run("click 3 1");
		Assert.True(item(1).acquired);
		Assert.Equal(1, item(1).quantity);
		Assert.Null(find("Coin"));
		Assert.Equal("Picked up \"Coin\"", text("PopUpText"));
		// The pop-up slides in local x between 1235 and 685: 1 s in it is moving, at 3 s it rests
		// at 685, and by 7 s it is back at 1235.
		run("wait 1");
		Assert.InRange(find("PopUp").transform.localPosition.x, 686, 1234);
		run("wait 2");
		Assert.Equal(685, find("PopUp").transform.localPosition.x);
		run("wait 4");
		Assert.Equal(1235, find("PopUp").transform.localPosition.x);

		// Clicks at (14,2) and (-4,2) are out of range from here, so items 3 and 6 stay at zero
		// and the Statue remains.
		run("click 14 2", "click -4 2");
		Assert.Equal(0, item(3).quantity);
		Assert.Equal(0, item(6).quantity);
		Assert.NotNull(find("Statue"));

		// After a trip to level 2 and back, the Coin is rebuilt but inactive because it was picked
		// up, while the untouched Stick is active.
		LevelLoader.core.load(2, false, null);
		run("wait 2.5");
		LevelLoader.core.load(1, false, null);
		run("wait 2.5");
		Assert.Equal(1, scene);
		Assert.False(find("Coin").activeSelf);
		Assert.True(find("Stick").activeSelf);
	}

	[Fact]
	public void dialogueRunsTheGuardsNodesAndGivesControlBack() {
		enter();
		// Clicking the guard at (0,4) shows his first line and takes movement from the player;
		// after 2.1 s the player's reply replaces it, and a click-catcher press brings the guard's
		// question with three options.
		run("click 0 4");
		Assert.Equal("Halt! Who goes there?", said("GuardMouth"));
		Assert.False(Movement.core.playerCanMove);
		run("wait 2.1");
		Assert.Equal("Just a traveller.", said("PlayerTextPoint"));
		Assert.Null(said("GuardMouth"));
		run("press ClickCatcher");
		Assert.Equal("What do you want?", said("GuardMouth"));
		Assert.Equal(new[] { "Any work for me?", "I found your gem.", "Goodbye." }, shown("OptionText"));
		run("press Option(Clone) 0");
		Assert.Equal("I lost my gem. Take this map of where I walked.", said("GuardMouth"));
		Assert.True(quest(1).questAcquired);
		Assert.Equal(1, item(8).quantity);
		run("press ClickCatcher", "press Option(Clone) 1");
		Assert.Equal("You don't have it.", said("GuardMouth"));

		// Setting item 5 by hand meets the gem condition, so option 1 now takes the reward branch:
		// quest 1 completes, quest 2 starts, items 5 and 8 are taken, item 1 goes from 0 to 2, and
		// entity 0 moves to stage 1.
		item(5).acquired = true;
		item(5).quantity = 1;
		run("press ClickCatcher", "press Option(Clone) 1");
		Assert.Equal("My gem! Take these coins, and the cellar is yours.", said("GuardMouth"));
		Assert.Contains("Hello!", log.ToString());
		Assert.True(quest(1).questCompleted);
		Assert.True(quest(2).questAcquired);
		Assert.Equal(0, item(5).quantity);
		Assert.False(item(5).acquired);
		Assert.False(item(8).acquired);
		Assert.Equal(2, item(1).quantity);
		Assert.Equal(1, Database.core.entities[0].entityStageId);
		// Closing the last line gives movement and interaction back and hides the click catcher;
		// the journal holds 8 lines by then.
		run("press ClickCatcher");
		Assert.True(Movement.core.playerCanMove);
		Assert.True(ItemInteractionManager.core.playerCanInteract);
		Assert.False(find("ClickCatcher").activeSelf);
		Assert.Equal(8, Database.core.journal.Count);

		// With entity 0 at stage 1 the guard opens with the cellar line, and 4.3 s later scene 2
		// is active with the player free to move.
		run("click 0 4");
		Assert.Equal("The cellar is open to you. Off you go!", said("GuardMouth"));
		run("wait 4.3");
		Assert.Equal(2, scene);
		Assert.True(Movement.core.playerCanMove);
	}

	[Fact]
	public void inventoryListsUsesExaminesAndCombinesItems() {
		enter();
		// Picks up the coin, clicks (-3,-2), walks to (12,2) and then takes the item at (14,2),
		// now in range, so three items are held before the inventory is opened and built.
		run("click 3 1", "click -3 -2", "click 12 2", "wait 3", "click 14 2");
		run("call Managers SupportFunctions.toggle Inventory", "call Managers InventoryGenerator.gen");
		string screen = run("show");
		Assert.Contains("ItemSlot(Clone): colour 1 1 1 1, sprite coin_icon", screen);
		Assert.Contains("ItemSlot(Clone): colour 1 1 1 1, sprite string_icon", screen);
		Assert.Equal(new[] { "x1", "x1", "x1" }, shown("Quantity"));

		string logged = log.ToString();
		// Use on the item in slot 1 leaves the log text unchanged, while selecting slot 0 shows
		// the tools with exactly one active Selected marker, and its Use logs Hello!.
		run("press ItemSlot(Clone) 1", "press Use", "wait 0.1");
		Assert.Equal(logged, log.ToString());
		run("press ItemSlot(Clone) 0");
		Assert.True(find("InventoryTools").activeSelf);
		Assert.Equal(1, Host.all.Count(g => g.name == "Selected" && g.activeInHierarchy));
		run("press Use");
		Assert.Contains("Hello!", log.ToString());
		// Examine pages the text: each press on ExamineText shows the next part, and after the
		// last part the area closes and movement, blocked meanwhile, comes back.
		run("press Examine");
		Assert.Equal("A gold coin.", text("ExamineText"));
		Assert.False(Movement.core.playerCanMove);
		run("press ExamineText");
		Assert.Equal("It is stamped with a crown.", text("ExamineText"));
		run("press ExamineText");
		Assert.False(find("ExamineArea").activeSelf);
		Assert.True(Movement.core.playerCanMove);

		// Slot 1 with slot 0 has no result; slot 1 with slot 2 makes item 4 and removes items 2
		// and 3, leaving two slots.
		run("press ItemSlot(Clone) 1", "press Combine", "press ItemSlot(Clone) 0");
		Assert.Equal("No result", text("ExamineText"));
		run("press ExamineText", "press ItemSlot(Clone) 1", "press Combine", "press ItemSlot(Clone) 2");
		Assert.Equal("You made \"Fishing Rod\"", text("ExamineText"));
		Assert.Equal(1, item(4).quantity);
		Assert.False(item(2).acquired);
		Assert.False(item(3).acquired);
		Assert.Equal(new[] { "x1", "x1" }, shown("Quantity"));

		// A combine that is started and then cut off by closing the inventory must not carry over:
		// after reopening, a slot press selects the slot and shows the tools.
		run("press ExamineText", "press ItemSlot(Clone) 0", "press Combine", "call Managers SupportFunctions.close Inventory");
		run("call Managers SupportFunctions.toggle Inventory", "press ItemSlot(Clone) 1");
		Assert.False(find("ExamineArea").activeSelf);
		Assert.True(find("InventoryTools").activeSelf);
	}

	[Fact]
	public void questListsShowAllActiveAndCompletedAndARowOpensTheInspector() {
		enter();
		// Quest 1 is acquired and completed and quest 2 only acquired, so the full list shows
		// both, the active list only The Cellar and the completed list only The Lost Gem;
		// rebuilding a list also closes the inspector.
		quest(1).questAcquired = quest(1).questCompleted = true;
		quest(2).questAcquired = true;
		run("call Managers SupportFunctions.toggle QuestWindow", "call Managers QuestGenerator.genAll");
		Assert.Equal(new[] { "The Lost Gem", "The Cellar" }, shown("QuestName"));
		Assert.Contains("QuestRow(Clone): colour 0.61 0.91 0.62 1", run("show"));
		run("press QuestRow(Clone) 0");
		Assert.True(find("QuestInspector").activeSelf);
		Assert.Equal("The Lost Gem", text("QuestLabel"));
		Assert.Equal("Find the guard's gem.", text("QuestDescription"));
		run("call Managers QuestGenerator.genActive");
		Assert.Equal(new[] { "The Cellar" }, shown("QuestName"));
		Assert.False(find("QuestInspector").activeSelf);
		run("call Managers QuestGenerator.genCompleted");
		Assert.Equal(new[] { "The Lost Gem" }, shown("QuestName"));
	}

	[Fact]
	public void journalHasOneLineADialogueLine() {
		enter();
		// Goes through the guard's opening, picks Goodbye (option 2) and closes the dialogue, so
		// the journal joins four lines, each written as speaker, " : ", line and a newline.
		run("click 0 4", "press ClickCatcher", "press ClickCatcher", "press Option(Clone) 2", "press ClickCatcher");
		run("call Managers SupportFunctions.toggle JournalWindow", "call Managers JournalGenerator.gen");
		Assert.Equal("Guard : Halt! Who goes there?\nSteve : Just a traveller.\nGuard : What do you want?\nSteve : Goodbye.\n", text("JournalText"));
	}

	[Fact]
	public void saveWritesTheGameAndLoadRestoresItButRefusesOtherTypes() {
		enter();
		// Saves after the coin pickup and a walk to (2,-1), then moves the player, sets item 1 to
		// 5 and loads level 2, so each saved value differs from the live one.
		run("click 3 1", "click 2 -1", "wait 1", "call Managers SaveLoad.Save slot1");
		Assert.True(File.Exists(Path.Combine(dir, "slot1")));
		run("click -5 -1", "wait 2");
		item(1).quantity = 5;
		LevelLoader.core.load(2, false, null);
		run("wait 4.2");

		// Loading a slot with no file changes nothing: scene 2 stays and no fade starts.
		run("call Managers SaveLoad.Load missing", "wait 1");
		Assert.Equal(2, scene);
		Assert.False(find("FadeScreen").activeSelf);

		// Item 1 returns to 1 at once; the scene, position and inactive coin are in place after
		// 2.5 s.
		run("call Managers SaveLoad.Load slot1");
		Assert.Equal(1, item(1).quantity);
		run("wait 2.5");
		Assert.Equal(1, scene);
		Assert.Equal(new Vector3(2, -1, 0.5f), player);
		Assert.False(find("Coin").activeSelf);

		// A file holding a serialized Hashtable instead of the saved type makes Load throw
		// SerializationException.
		using (FileStream file = File.Create(Path.Combine(dir, "bad"))) {
			new BinaryFormatter().Serialize(file, new Hashtable());
		}
		Assert.Throws<SerializationException>(() => find("Managers").GetComponent<SaveLoad>().Load("bad"));
	}

	[Fact]
	public void levelMusicAndAmbienceLoop() {
		enter();
		// The level manager's two sources, the music and then the ambience, must both loop and
		// still be playing after 100 s.
		AudioSource[] sources = GameObject.FindWithTag("levelManager").GetComponents<AudioSource>();
		Assert.Equal(new[] { "village_theme", "birds" }, sources.Select(s => s.clip.name));
		Assert.All(sources, s => Assert.True(s.loop && s.isPlaying));
		run("wait 100");
		Assert.All(sources, s => Assert.True(s.isPlaying));
	}

	[Fact]
	public void windowsToggleAndCloseAndBlockWorldClicksWhileOpen() {
		enter();
		// While the inventory is open the click blocker is on and a click at (3,-1) leaves the
		// player at the origin; once the inventory is toggled shut and the journal window is
		// closed, the same click moves the player.
		run("call Managers SupportFunctions.toggle Inventory");
		Assert.True(find("Inventory").activeSelf);
		Assert.True(find("ClickBlocker").activeSelf);
		run("click 3 -1", "wait 1");
		Assert.Equal(new Vector3(0, 0, 0.5f), player);
		run("call Managers SupportFunctions.toggle Inventory", "call Managers SupportFunctions.close JournalWindow");
		Assert.False(find("Inventory").activeSelf);
		Assert.False(find("JournalWindow").activeSelf);
		Assert.False(find("ClickBlocker").activeSelf);
		run("click 3 -1", "wait 1");
		Assert.Equal(new Vector3(3, -1, 0.5f), player);
	}

	[Fact]
	public void keptObjectsSurviveLoadsAndTheBannerLeavesItsLevel() {
		enter();
		// The checks use Object's == operator, where a destroyed object equals null, because
		// Assert.Null on the old references would see live C# objects; Game survives the load
		// while Ground and Banner do not.
		GameObject game = find("Game"), ground = find("Ground"), banner = find("Banner");
		LevelLoader.core.load(2, false, null);
		run("wait 2.5");
		Assert.Equal(2, scene);
		Assert.True(game != null);
		Assert.True(ground == null);
		Assert.True(banner == null);
		Assert.NotNull(find("Lamp"));
	}

	[Fact]
	public void dialogueNodesExportToXmlAndImportBack() {
		enter();
		Entity guard = find("Guard").GetComponent<Entity>();
		// A round trip through XML restores the changed text and keeps all 10 nodes; importing a
		// missing file logs the error and keeps the same list object.
		guard.export(dir, "Guard");
		guard.nodes[0].text = "changed";
		guard.import(dir, "Guard");
		Assert.Equal("Halt! Who goes there?", guard.nodes[0].text);
		Assert.Equal(10, guard.nodes.Count);

		var nodes = guard.nodes;
		guard.import(dir, "missing");
		Assert.Contains("Oops, it seems that something went wrong.", log.ToString());
		Assert.Same(nodes, guard.nodes);
	}
}
