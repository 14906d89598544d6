// The host's part, which Unity plays in the game: it registers the scenes, loads scene 0, runs
// frames and takes one command a line from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host {

	/// <summary>
	/// Runs Start, then one command per input line until input ends or Application.Quit sets
	/// Engine.quit.
	/// </summary>
	public static void Main () {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Start () {
		// Scenes must be registered before LoadLevel(0), which rejects an index not below the
		// scene count. LoadLevel only sets Engine.next, so it is the Frame call that builds the
		// menu.
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public static void Run (string line) {
		// Arguments are taken by position after the command word, and a blank line does nothing.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0]) {
			case "frames":
				// For example "frames 50" runs up to 50 frames, one simulated second at 0.02 s
				// each when timeScale is 1.
				for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			// down is cleared at the end of each frame, so a pressed key lasts one frame. A held
			// key stays until release.
			case "press": Input.down.Add(Enum.Parse<KeyCode>(words[1])); break;
			case "hold": Input.held.Add(Enum.Parse<KeyCode>(words[1])); break;
			case "release": Input.held.Remove(Enum.Parse<KeyCode>(words[1])); break;
			case "click":
				var button = Find(words[1])?.GetComponent<Button>();
				if (button != null) button.onClick.Invoke();
				else Console.WriteLine("No button " + words[1]);
				break;
			case "axis":
				CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(words[1]));
				CrossPlatformInputManager.SetAxis("Vertical", float.Parse(words[2]));
				break;
			case "touch":
				// Replaces any touch with one that begins here. Frame turns it into Moved
				// afterwards.
				Input.touches.Clear();
				Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
				break;
			case "untouch": Input.touches.Clear(); break;
			case "screen":
				Screen.width = int.Parse(words[1]);
				Screen.height = int.Parse(words[2]);
				break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "show":
				foreach (var go in Engine.roots.ToList()) Show(go, "");
				break;
			default: Console.WriteLine("Unknown command " + words[0]); break;
		}
	}

	// The first active object of that name.
	public static GameObject Find (string name) {
		// Scene lists parents first in root order, so with both panels active "click Play" hits
		// MainPanel's Play before TutorialPanel's.
		return Engine.Scene().FirstOrDefault(go => go.name == name);
	}

	static void Show (GameObject go, string indent) {
		if (!go.activeSelf) return;
		var text = go.GetComponent<Text>();
		var image = go.GetComponent<Image>();
		Console.WriteLine(indent + go.name
			+ (text != null && text.enabled ? " \"" + text.text + "\"" : "")
			+ (image != null && image.enabled && image.sprite != null ? " [" + image.sprite.name + "]" : "")
			+ " " + go.transform.position);
		foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
	}
}
