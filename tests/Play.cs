using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes for each test and plays them through the example's commands; the
/// Debug.Log lines are kept in log and saves go to a folder of the test's own.
/// </summary>
public abstract class Play : IDisposable {
	protected StringWriter log = new StringWriter();
	protected string dir = Directory.CreateTempSubdirectory().FullName;
	private TextWriter console = Console.Out;

	protected Play() {
		Console.SetOut(log);
		Scenes.start();
		Host.dataPath(dir);
	}

	public void Dispose() {
		Console.SetOut(console);
		Directory.Delete(dir, true);
	}

	protected static string run(params string[] lines) {
		StringWriter output = new StringWriter();
		foreach (string line in lines) {
			Commands.run(line, output);
		}
		return output.ToString();
	}

	//Level 1 faded in
	protected static void enter() {
		run("wait 4.2");
	}

	protected static GameObject find(string name) {
		return Host.all.FirstOrDefault(g => g.name == name);
	}

	protected static string text(string name) {
		return find(name).GetComponent<Text>().text;
	}

	//What the speaker's bubble says, or null
	protected static string said(string speaker) {
		GameObject bubble = Host.all.FirstOrDefault(g => g.name == speaker && g.transform.parent == find("SpeechHolder").transform);
		return bubble == null ? null : bubble.GetComponent<Text>().text;
	}

	protected static string[] shown(string name) {
		return Host.all.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Text>().text).ToArray();
	}

	protected static items item(int id) {
		return Database.core.items.First(i => i.id == id);
	}

	protected static quests quest(int id) {
		return Database.core.quests.First(q => q.questId == id);
	}

	protected static Vector3 player {
		get { return GameObject.FindWithTag("Player").transform.position; }
	}

	protected static int scene {
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; }
	}
}
