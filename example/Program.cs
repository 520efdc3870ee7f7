using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part. It builds the scenes, then reads one command a line
/// from standard input until the input ends. Debug.Log lines print as they come.
/// </summary>
public static class Program {

	public static void Main() {
		Scenes.start();

		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Commands.run(line, Console.Out);
			} catch (Exception e) {
				Console.Error.WriteLine(line + ": " + e.Message);
			}
		}
	}
}

/// <summary>
/// click, hover, wait, press, call and show, as the README lists them. Every command but show ends
/// with one frame of 0.02 s, as input reaches the scripts inside a frame.
/// </summary>
public static class Commands {

	const float frameTime = 0.02f;

	public static void run(string line, TextWriter output) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);

		if (w.Length == 0) {
			return;
		}

		switch (w[0]) {
			case "click":
				Host.pointAt(number(w[1]), number(w[2]));
				Host.press();
				Host.frame(frameTime);
				break;
			case "hover":
				Host.pointAt(number(w[1]), number(w[2]));
				Host.frame(frameTime);
				break;
			case "wait":
				for (int i = (int)Math.Round(number(w[1]) / frameTime); i > 0; i--) {
					Host.frame(frameTime);
				}
				break;
			case "press":
				GameObject pressed = Host.all.Where(g => g.name == w[1] && g.activeInHierarchy).ElementAt(w.Length > 2 ? int.Parse(w[2]) : 0);
				pressed.GetComponent<Button>().onClick.Invoke();
				Host.frame(frameTime);
				break;
			case "call":
				call(w[1], w[2], w.Skip(3).ToArray());
				Host.frame(frameTime);
				break;
			case "show":
				show(output);
				break;
			default:
				Console.Error.WriteLine("Unknown command: " + w[0]);
				break;
		}
	}

	static float number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string number(float f) {
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static GameObject find(string name) {
		return Host.all.First(g => g.name == name);
	}

	//A public method of a component on the named object, active or not, as a button or the inspector
	//calls it; each argument a number, an object's name or a string
	static void call(string objectName, string target, string[] words) {
		string[] parts = target.Split('.');
		Component component = find(objectName).GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
		MethodInfo method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == words.Length);
		object[] arguments = new object[words.Length];

		for (int i = 0; i < words.Length; i++) {
			Type type = method.GetParameters()[i].ParameterType;
			arguments[i] = type == typeof(GameObject) ? find(words[i]) : type == typeof(string) ? words[i] : Convert.ChangeType(words[i], type, CultureInfo.InvariantCulture);
		}

		method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
	}

	//What the screen shows
	static void show(TextWriter output) {
		GameObject player = GameObject.FindWithTag("Player");
		GameObject camera = GameObject.FindWithTag("MainCamera");
		Animator animator = player.GetComponent<Animator>();
		AnimatorControllerParameter on = animator.parameters.FirstOrDefault(p => animator.GetBool(p.name));
		GameObject[] active = Host.all.Where(g => g.activeInHierarchy).ToArray();

		output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		output.WriteLine("player: " + number(player.transform.position.x) + " " + number(player.transform.position.y));
		output.WriteLine("camera: " + number(camera.transform.position.x) + " " + number(camera.transform.position.y));
		output.WriteLine("cursor: " + (Host.cursor == null ? "default" : Host.cursor.name));
		output.WriteLine("animator: " + (on == null ? "none" : on.name));
		output.WriteLine("audio: " + string.Join(", ", active.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name)));

		foreach (GameObject g in active) {
			Text t = g.GetComponent<Text>();
			Image i = g.GetComponent<Image>();

			if (t != null) {
				output.WriteLine(g.name + ": \"" + t.text.TrimEnd('\n').Replace("\n", " | ") + "\"");
			}

			if (i != null) {
				Color c = i.color;
				output.WriteLine(g.name + ": colour " + number(c.r) + " " + number(c.g) + " " + number(c.b) + " " + number(c.a) + ", sprite " + (i.sprite == null ? "none" : i.sprite.name));
			}
		}
	}
}
