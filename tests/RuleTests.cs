/*
 * Checks single rules of the game by starting the guard's dialogue at a chosen node and reading
 * the last journal line, instead of clicking through a whole conversation. The constructor runs
 * enter and finds the guard once per test, and each test sets quest and item flags by hand before
 * it calls reach.
 */
using System.Linq;
using UnityEngine;
using Xunit;

//The rules that the jobs rest on: dialogue conditions, item removal, quests, camera bounds
public class RuleTests : Play {
	private Entity guard;

	public RuleTests() {
		enter();
		guard = find("Guard").GetComponent<Entity>();
	}

	//Runs the guard's dialogue from a node; the line it ends on, as the journal has it
	private string reach(int nodeId) {
		// The 0.02 s wait lets the dialogue settle on its line before the journal's last entry is
		// read.
		guard.dialogueEngine(1, 0, -1, nodeId);
		run("wait 0.02");
		return Database.core.journal.Last().entry;
	}

	[Fact]
	public void eachFailingConditionRedirectsAndSkipsTheNode() {
		// Node 10 needs quest 1 acquired, item 5 acquired and a quantity above zero; each state
		// that lacks one of these ends on the refusal, takes nothing and leaves stage 0.
		quest(1).questAcquired = true;
		Assert.Equal("You don't have it.", reach(10));
		item(5).acquired = true;
		Assert.Equal("You don't have it.", reach(10));
		item(5).quantity = 1;
		quest(1).questAcquired = false;
		Assert.Equal("You don't have it.", reach(10));
		Assert.Equal(1, item(5).quantity);
		Assert.Equal(0, Database.core.entities[0].entityStageId);
		quest(1).questAcquired = true;
		Assert.Equal("My gem! Take these coins, and the cellar is yours.", reach(10));

		// Node 20 needs quest 1 both acquired and completed, or it ends on Goodbye.
		quest(1).questAcquired = false;
		Assert.Equal("Goodbye.", reach(20));
		quest(1).questAcquired = true;
		quest(1).questCompleted = false;
		Assert.Equal("Goodbye.", reach(20));
		quest(1).questCompleted = true;
		Assert.Equal("The cellar is open to you. Off you go!", reach(20));
	}

	[Fact]
	public void removalTakesAllOrAQuantityAndBelowZeroEmptiesTheItem() {
		// With the first removal of node 10 set to 3, item 5 goes 5 → 2 and stays acquired, while
		// item 8 goes 3 → 0 and loses acquired; the second pass asks 3 of 2 and ends at 0 and not
		// acquired.
		quest(1).questAcquired = true;
		item(5).acquired = item(8).acquired = true;
		item(5).quantity = 5;
		item(8).quantity = 3;
		guard.nodes.First(n => n.nodeId == 10).itemsToRemove[0].quantityToRemove = 3;
		reach(10);
		Assert.Equal(2, item(5).quantity);
		Assert.True(item(5).acquired);
		Assert.Equal(0, item(8).quantity);
		Assert.False(item(8).acquired);
		reach(10);
		Assert.Equal(0, item(5).quantity);
		Assert.False(item(5).acquired);
	}

	[Fact]
	public void aCompletedQuestIsNotGivenAgain() {
		quest(1).questCompleted = true;
		reach(4);
		Assert.False(quest(1).questAcquired);
		Assert.Equal(1, item(8).quantity);
	}

	[Fact]
	public void cameraIsPinnedToEachBound() {
		Transform player = GameObject.FindWithTag("Player").transform;
		// Each tuple moves the player and expects the camera held within x -10..10 and y -5..5:
		// (15,8) gives 10 5, while points on a bound, such as (10,1), pass unchanged.
		foreach ((float x, float y, string camera) in new[] { (15f, 1f, "camera: 10 1"), (-15f, 1f, "camera: -10 1"), (2f, 8f, "camera: 2 5"), (2f, -8f, "camera: 2 -5"), (15f, 8f, "camera: 10 5"), (10f, 1f, "camera: 10 1"), (2f, 5f, "camera: 2 5") }) {
			player.position = new Vector3(x, y, 0.5f);
			Assert.Contains(camera, run("wait 0.02", "show"));
		}
	}
}
