// The start: plays the Unity player's part on an Android phone. Loads OPENING (or the scene named on the command line)
// and steps frames until Application.Quit or the frame limit. Between frames it reads lines from standard input:
//   click PATH      press the Button or pointer handler on that object (or the button labelled PATH)
//   tap X Y         a touch at screen pixel X, Y
//   press PATH X Y [X2 Y2]  a finger on that object at X, Y (moved to X2, Y2), as its EventTrigger gets it
//   type PATH TEXT  fill the InputField on that object
//   wait N          step N frames
//   screen          print the active scene, the open popups and the texts shown
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "OPENING";
		int frames = 2000;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[++i]);
			else scene = args[i];
		}
		PlayerHost.Setup(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(Path.GetTempPath(), "player"),
			Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.Step();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) continue;
			switch (parts[0])
			{
				case "click":
					var target = line.Trim().Substring(6);
					Console.WriteLine(PlayerHost.Click(target) ? "> clicked " + target : "> nothing to click at " + target);
					EngineHost.Step();
					break;
				case "tap": EngineHost.Tap(float.Parse(parts[1]), float.Parse(parts[2])); break;
				case "press":
					var a = parts[2].Split(' ').Select(float.Parse).ToArray();
					Console.WriteLine(PlayerHost.Press(parts[1], new Vector2(a[0], a[1]), a.Length > 3 ? new Vector2(a[2], a[3]) : new Vector2(a[0], a[1])) ? "> pressed" : "> nothing to press at " + parts[1]);
					break;
				case "type":
					var field = GameObject.Find(parts[1])?.GetComponent<InputField>();
					if (field != null) { field.text = parts.Length > 2 ? parts[2] : ""; field.onEndEdit.Invoke(field.text); }
					Console.WriteLine(field != null ? "> typed" : "> no input field at " + parts[1]);
					EngineHost.Step();
					break;
				case "wait": EngineHost.Step(int.Parse(parts[1])); break;
				case "screen": PrintScreen(); break;
				default: Console.WriteLine("> unknown command: " + parts[0]); break;
			}
		}
		while (EngineHost.Frame < frames && !EngineHost.QuitRequested) EngineHost.Step();
		return 0;
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	static void PrintScreen()
	{
		Console.WriteLine("> scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (var g in EngineHost.Objects.Where(g => g.activeInHierarchy && g.transform.parent == null && g.name.IndexOf("popup", StringComparison.OrdinalIgnoreCase) >= 0))
			Console.WriteLine("> popup: " + PathOf(g.transform));
		foreach (var g in EngineHost.Objects.Where(g => g.activeInHierarchy))
		{
			var text = g.GetComponents<Text>().FirstOrDefault()?.text ?? g.GetComponents<TextMesh>().FirstOrDefault()?.text;
			if (!string.IsNullOrEmpty(text)) Console.WriteLine("> text: " + PathOf(g.transform) + " = " + text.Replace("\n", " / "));
		}
	}
}
