// Stand-in for Unity's static services (UnityEngine: Time, Input, PlayerPrefs, Resources, Debug, Application,
// Screen, QualitySettings, RenderSettings; UnityEngine.SceneManagement.SceneManager). In memory, for the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta, fixedAccumulator, levelLoadTime;
		internal static bool inFixedStep;
		public static float time { get; internal set; }
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
		/// <summary>
		/// Unlike Unity, which smooths deltaTime over recent frames, this stub returns deltaTime
		/// unchanged.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static float unscaledTime => realtimeSinceStartup;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static int frameCount { get; internal set; }
		internal static void Reset()
		{
			time = frameDelta = fixedAccumulator = levelLoadTime = realtimeSinceStartup = unscaledDeltaTime = 0;
			timeScale = 1; frameCount = 0; inFixedStep = false;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Comma, Minus, Period, Slash, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Semicolon, Equals, LeftBracket, Backslash, RightBracket, Quote, BackQuote, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];
		static bool click;
		static Vector2 mouseMove;
		public static Vector3 acceleration { get; internal set; }
		public static Vector2 mouseScrollDelta { get; internal set; }
		/// <summary>"Mouse X" / "Mouse Y": this frame's mouse movement, "Mouse ScrollWheel": its wheel turn (0.1 a pixel, 0.1 a notch).</summary>
		public static float GetAxis(string axisName) =>
			axisName == "Mouse X" ? mouseMove.x * 0.1f : axisName == "Mouse Y" ? mouseMove.y * 0.1f : axisName == "Mouse ScrollWheel" ? mouseScrollDelta.y * 0.1f : 0;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
		public static bool anyKeyDown => KeysDown.Any() || click;
		internal static IEnumerable<KeyCode> KeysDown => held.Where(k => !before.Contains(k));
		public static int touchCount => frameTouches.Length;
		public static Touch[] touches => frameTouches.ToArray();
		public static Touch GetTouch(int index) => frameTouches[index];
		/// <summary>
		/// No joystick is ever reported here, while Unity lists the connected controllers.
		/// </summary>
		public static string[] GetJoystickNames() => new string[0];
		internal static bool clicked => click;

		internal static void Reset() { held.Clear(); before.Clear(); frameTouches = new Touch[0]; click = false; acceleration = Vector3.zero; mousePosition = Vector3.zero; mouseMove = mouseScrollDelta = Vector2.zero; }
		internal static void EndFrame() { before = new HashSet<KeyCode>(held); frameTouches = new Touch[0]; click = false; mouseMove = mouseScrollDelta = Vector2.zero; }
		internal static void Press(KeyCode k) => held.Add(k);
		internal static void Release(KeyCode k) => held.Remove(k);
		internal static void SetTouches(Touch[] t) => frameTouches = t;
		internal static void Click(Vector2 screenPoint) { mousePosition = screenPoint; click = true; }
		internal static void MoveMouse(Vector2 delta) { mouseMove = delta; mousePosition += (Vector3)delta; }
		internal static void MouseClickTargets()
		{
			if (!click || Camera.main == null) return;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out RaycastHit hit, Mathf.Infinity, -1))
				hit.collider.gameObject.SendMessage("OnMouseDown");
		}
	}

	public static partial class Host
	{
		public static void Press(KeyCode key) => Input.Press(key);
		public static void Release(KeyCode key) => Input.Release(key);
		public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;
		/// <summary>Touches seen by the next frame only.</summary>
		public static void Touches(params Touch[] touches) => Input.SetTouches(touches);
		/// <summary>A mouse click in the next frame at a GUI point (origin top left, as IMGUI rects).</summary>
		public static void Click(float x, float y) => Input.Click(new Vector2(x, Screen.height - y));
		/// <summary>Mouse movement by (dx, dy) pixels, y up, in the next frame.</summary>
		public static void MoveMouse(float dx, float dy) => Input.MoveMouse(new Vector2(dx, dy));
		/// <summary>A wheel turn of that many notches (up is positive) in the next frame.</summary>
		public static void Wheel(float notches) => Input.mouseScrollDelta = new Vector2(0, notches);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Every value is kept as text in one dictionary for the run, so a key saved with one type
		/// can be read back with another (SetString "5", then GetInt gives 5), whereas Unity keeps
		/// the type and returns the default on a mismatch.
		/// </summary>
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string S(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);
		public static void SetInt(string key, int value) => prefs[key] = S(value);
		public static void SetFloat(string key, float value) => prefs[key] = S(value);
		public static void SetString(string key, string value) => prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) => prefs.Remove(key);
		public static void DeleteAll() => prefs.Clear();
		/// <summary>
		/// Does nothing here, while Unity writes the prefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.Resource(path);
		/// <summary>
		/// The asset is loaded at once and the request is already done on return; in Unity the load
		/// runs in the background over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Host.Resource(path), isDone = true };
		/// <summary>
		/// Nothing is unloaded here and the operation is done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class Debug
	{
		public static void Log(object message) => Write(Convert.ToString(message, CultureInfo.InvariantCulture));
		public static void LogWarning(object message) => Write("Warning: " + message);
		public static void LogError(object message) => Write("Error: " + message);
		static void Write(string s)
		{
			Host.log.Add(s);
			if (Host.echo) Console.WriteLine(s);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always false here, even where Unity would report running in the editor.
		/// </summary>
		public static bool isEditor => false;
		public static int targetFrameRate = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 960 by 540 here, while Unity reports the real window or
		/// display.
		/// </summary>
		public static int width => 960;
		public static int height => 540;
	}

	public static class QualitySettings
	{
		public static int GetQualityLevel() => Host.qualityLevel;
		public static int antiAliasing;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadScene(sceneName);
	}
}
