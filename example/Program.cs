// The start: plays the Unity player's part on an Android phone. Loads OPENING (or the scene named on the command line)
// and steps frames until Application.Quit or the frame limit. Between frames it reads lines from standard input:
//   click PATH      press the Button or pointer handler on that object (or the button labelled PATH); PATH#N: the N-th
//                   shown object of that path (1: the first), e.g. the third dish button FooterMenu/buttonArea/FoodsButton(Clone)#3
//   tap X Y         a touch at screen pixel X, Y
//   press PATH X Y [X2 Y2]  a finger on that object at X, Y (moved to X2, Y2), as its EventTrigger gets it
//   type PATH TEXT  fill the InputField on that object
//   hold PATH N     a finger held on that object for N frames (its pointer-down, then pointer-up handlers)
//   drag X1 Y1 X2 Y2 [STEPS] [PATH]  a finger drawn across the screen in STEPS frames (default 10), pressed down
//                   first on the UI object at PATH if given (a seed button, then over the plots)
//   wait N          step N frames
//   key K           press the key K (a KeyCode name) for a few frames
//   screen          print the active scene, the open popups and their images, the texts shown, the ads on screen, the notifications set,
//                   the URL last opened, the music playing (or none) and the shown world objects that take taps (their pixel)
//   pause / resume  the home button and the return to the game; quit: the game is closed (then screen)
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
				case "drag":
					var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
					int at = a.Length > 5 && int.TryParse(a[5], out _) ? 6 : 5, steps = at == 6 ? int.Parse(a[5]) : 10;
					string pressed = a.Length > at ? a[at] : null;
					EngineHost.Drag(new Vector2(float.Parse(a[1]), float.Parse(a[2])), new Vector2(float.Parse(a[3]), float.Parse(a[4])), steps, pressed == null ? null : EngineHost.Find(pressed));
					break;
				case "press":
					var p = parts[2].Split(' ').Select(float.Parse).ToArray();
					Console.WriteLine(PlayerHost.Press(parts[1], new Vector2(p[0], p[1]), p.Length > 3 ? new Vector2(p[2], p[3]) : new Vector2(p[0], p[1])) ? "> pressed" : "> nothing to press at " + parts[1]);
					break;
				case "type":
					var field = GameObject.Find(parts[1])?.GetComponent<InputField>();
					if (field != null) { field.text = parts.Length > 2 ? parts[2] : ""; field.onEndEdit.Invoke(field.text); }
					Console.WriteLine(field != null ? "> typed" : "> no input field at " + parts[1]);
					EngineHost.Step();
					break;
				case "hold":
					Console.WriteLine(PlayerHost.Press(parts[1], true) ? "> holding " + parts[1] : "> nothing to hold at " + parts[1]);
					EngineHost.Step(parts.Length > 2 ? int.Parse(parts[2]) : 30);
					PlayerHost.Press(parts[1], false);
					EngineHost.Step();
					break;
				case "wait": EngineHost.Step(int.Parse(parts[1])); break;
				case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), parts[1])); EngineHost.Step(5); break;
				case "screen": PrintScreen(); break;
				case "pause": EngineHost.Pause(true); break;
				case "resume": EngineHost.Pause(false); EngineHost.Step(); break;
				case "quit": EngineHost.Quit(); PrintScreen(); break;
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
		{
			Console.WriteLine("> popup: " + PathOf(g.transform));
			foreach (var i in g.GetComponentsInChildren<Image>().Where(i => i.gameObject.activeInHierarchy)) Console.WriteLine("> image: " + PathOf(i.transform) + (i.sprite != null ? " = " + i.sprite.name : ""));
		}
		foreach (var g in EngineHost.Objects.Where(g => g.activeInHierarchy))
		{
			var text = g.GetComponents<Text>().FirstOrDefault()?.text ?? g.GetComponents<TextMesh>().FirstOrDefault()?.text;
			if (!string.IsNullOrEmpty(text)) Console.WriteLine("> text: " + PathOf(g.transform) + " = " + text.Replace("\n", " / "));
		}
		foreach (var v in IMobileSDK.Native.AOT.IMobileSdkAdsUnityPlugin.Views.Where(v => v.visible)) Console.WriteLine($"> ad: {v.spotId} at {v.left},{v.top} dp");
		foreach (var n in jp.co.sysator.notification.TestClass.Scheduled) Console.WriteLine($"> notification at {n.fireAt:HH:mm:ss}: {n.title} / {n.text}");
		if (EngineHost.OpenedUrls.Count > 0) Console.WriteLine("> url: " + EngineHost.OpenedUrls.Last());
		var music = UnityEngine.Object.FindObjectsOfType<BGMManager>().Select(b => b.audioSource).FirstOrDefault(a => a != null && a.isPlaying);
		Console.WriteLine("> music: " + (music != null ? music.clip.name : "none"));
		var cam = Camera.main;
		foreach (var f in EngineHost.Objects.Where(g => g.activeInHierarchy && g.transform.parent == null && g.name.StartsWith("Finger") && cam != null))
		{
			var p = cam.WorldToScreenPoint((f.name.StartsWith("Finger_UIVersion") ? f.transform.Find("FingerPanel") : f.transform).position);
			Console.WriteLine($"> finger: {PathOf(f.transform)} at {p.x:0},{p.y:0}");	// the tutorial's pointer
		}
		foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && cam != null))
		{
			var up = c.transform.parent?.GetComponents<Collider2D>().FirstOrDefault(u => u.enabled);
			if (up != null && up.bounds.center == c.bounds.center) continue;	// a part of the target above it
			var p = cam.WorldToScreenPoint(c.bounds.center);
			if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) Console.WriteLine($"> tap target: {PathOf(c.transform)} at {p.x:0},{p.y:0}");
		}
	}
}
