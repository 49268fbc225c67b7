// The start: plays Unity's part. Registers the game's scenes and prefabs, turns KEY=VALUE arguments into
// PlayerPrefs as the main menu would, instantiates "Load/LoadLevel", then plays frames driven by commands
// read from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// Host.Reset runs first, so a second Boot starts with empty scenes, prefs and log. The prefs
	/// are set before the Instantiate so that scripts woken inside it can already read them.
	/// </summary>
	public static void Boot(params string[] args)
	{
		Host.Reset();
		Content.Register();
		foreach (string arg in args)
		{
			// An argument with no '=' is skipped. The split is at the first '=', so "A=b=c" gives
			// key "A" and value "b=c".
			int eq = arg.IndexOf('=');
			if (eq < 0) continue;
			string key = arg.Substring(0, eq), value = arg.Substring(eq + 1);
			// QUALITY sets Host.qualityLevel and is not stored as a pref; a value that does not
			// parse leaves the level at 3, the value Reset gives it.
			if (key == "QUALITY") { if (int.TryParse(value, out int level)) Host.qualityLevel = level; }
			else PlayerPrefs.SetString(key, value);
		}
		UnityEngine.Object.Instantiate(Resources.Load("Load/LoadLevel"));
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" is read the same in any locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Run(string line)
	{
		// Words are split on spaces with empty entries dropped, so a blank line or one starting
		// with '#' does nothing and returns true.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string rest(int from) => string.Join(" ", w.Skip(from));
		switch (w[0])
		{
			case "run": Host.Step(int.Parse(w[1])); break;
			case "key":
				// The key name is matched ignoring case. "key space 3" holds the key for 3 frames,
				// releases it, then steps 1 more frame so the release is seen: 4 frames in all.
				var key = Enum.Parse<KeyCode>(w[1], true);
				Host.Press(key);
				Host.Step(w.Length > 2 ? int.Parse(w[2]) : 1);
				Host.Release(key);
				Host.Step(1);
				break;
			case "click": Click(rest(1)); break;
			case "send":
				// The type is looked up first in the game's assembly, then in the host's. The
				// method goes to the first active instance, with all later words joined as one
				// argument, or null when there are none.
				Type type = typeof(PlaneBody).Assembly.GetType(w[1]) ?? typeof(Host).Assembly.GetType(w[1]);
				var target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
				if (target == null) Console.WriteLine("no active " + w[1]);
				else Host.Invoke(target, w[2], w.Length > 3 ? rest(3) : null);
				break;
			case "tilt": Host.Tilt(new Vector3(F(w[1]), F(w[2]), F(w[3]))); break;
			case "touch":
				// Each group of four numbers (x y dx dy) makes one moved touch; leftover words are
				// dropped. For example, 9 words give (9-1)/4 = 2 touches.
				Host.Touches(Enumerable.Range(0, (w.Length - 1) / 4).Select(i => new Touch
				{
					phase = TouchPhase.Moved,
					position = new Vector2(F(w[1 + 4 * i]), F(w[2 + 4 * i])),
					deltaPosition = new Vector2(F(w[3 + 4 * i]), F(w[4 + 4 * i])),
				}).ToArray());
				Host.Step(1);
				break;
			case "tap":
				Host.Touches(new Touch { phase = TouchPhase.Began, position = new Vector2(F(w[1]), F(w[2])), tapCount = int.Parse(w[3]) });
				Host.Step(1);
				break;
			case "mouse": Host.Click(F(w[1]), F(w[2])); Host.Step(1); break;
			case "mousemove": Host.MoveMouse(F(w[1]), F(w[2])); Host.Step(1); break;
			case "wheel": Host.Wheel(F(w[1])); Host.Step(1); break;
			// The value is the rest of the line, so it may contain spaces.
			case "pref": PlayerPrefs.SetString(w[1], rest(2)); break;
			case "print": Console.Write(Print()); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}

	/// <summary>The Button's onClick, or a Toggle flipped, on the active object of that name.</summary>
	public static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine("no active object " + name); return; }
		// A Button is tried before a Toggle; a Button that is not interactable falls through to
		// the Toggle test.
		if (go.GetComponent<Button>() is Button b && b.interactable) b.onClick.Invoke();
		else if (go.GetComponent<Toggle>() is Toggle t && t.interactable) t.isOn = !t.isOn;
		else Console.WriteLine(name + " is not an interactable button or toggle");
	}

	public static string Print()
	{
		var s = new System.Text.StringBuilder();
		s.AppendLine(string.Format(CultureInfo.InvariantCulture, "--- frame {0}, time {1:F2}s, timeScale {2}, scene {3}", Time.frameCount, Time.time, Time.timeScale, Host.loadedScene));
		// A Text is listed only if it is not empty and Shown finds no zero-size RectTransform
		// between it and its root. Newlines are flattened, and the alpha is appended below 0.99.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
			if (t.text != "" && Shown(t.transform)) s.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " ") + (t.color.a < 0.99f ? string.Format(CultureInfo.InvariantCulture, " [alpha {0:F2}]", t.color.a) : ""));
		foreach (string g in Host.gui) s.AppendLine("gui " + g);
		s.AppendLine("roots: " + string.Join(", ", Host.Roots().Select(g => g.name)));
		if (PlaneBody.com != null)
		{
			PlaneBody pb = PlaneBody.com;
			// Engine reads "failed" when is_ok is false, whatever the ignition is; brake reads
			// "on" only while an InputGUI exists and is braking.
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "plane: position {0} heading {1:F0} speed {2:F1} mph altitude {3:F0} ft throttle {4:F2} engine {5} brake {6} gear {7} landed {8}",
				pb.transform.position, pb.transform.eulerAngles.y, pb.metrics.mph, pb.metrics.altitude, pb.dynamics.throttle,
				pb.engine.is_ok ? (pb.engine.ignitionOn ? "on" : "off") : "failed", InputGUI.com != null && InputGUI.com.isBraking ? "on" : "off",
				pb.landingGear.landingGearOn ? "down" : "up", pb.dynamics.planeIsLanded));
		}
		if (CameraController.cc != null) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera: {0} fov {1:F1} at {2}", CameraController.cc.cameraMode, CameraController.cc.cam.fieldOfView, CameraController.cc.cam.transform.position));
		return s.ToString();
	}

	/// <summary>Not inside a panel shrunk to nothing (a root is no panel).</summary>
	static bool Shown(Transform t) => t == null || t.parent == null || !(t is RectTransform rt && rt.sizeDelta == Vector2.zero) && Shown(t.parent);

	public static void Main(string[] args)
	{
		// With echo on, Debug.Log lines print as they happen. The loop below ends at end of input
		// or on "quit".
		Host.echo = true;
		Boot(args);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Run(line)) break;
	}
}
