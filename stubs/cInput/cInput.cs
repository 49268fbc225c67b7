// Replacement for the cInput input-manager asset (cInput, cGUI), written from the scripts' calls:
// actions bound to one or two key names, axes built from two actions, rebinding and reset.
// A key name that is a KeyCode reads the engine stand-in's Input, a mouse name ("Mouse Left/Right/Up/Down",
// "Mouse Wheel Up/Down") its mouse movement and wheel; joystick axes read nothing here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class cInput
{
	class Axis { public string negative, positive; public float sensitivity, gravity, deadzone, value, mouse; }

	static Dictionary<string, string[]> keys = new Dictionary<string, string[]>(), defaults = new Dictionary<string, string[]>();
	static Dictionary<string, Axis> axes = new Dictionary<string, Axis>();
	static Dictionary<string, float> defaultSensitivity = new Dictionary<string, float>();
	static string waitingAction;
	static int waitingSlot, tickFrame = -1;
	static float lastTick;

	internal static void Clear()
	{
		keys.Clear(); defaults.Clear(); axes.Clear(); defaultSensitivity.Clear();
		waitingAction = null; tickFrame = -1; lastTick = 0;
	}

	/// <summary>The action's default binding; a binding the player chose stays until ResetInputs.</summary>
	public static void SetKey(string action, string primary, string secondary = "")
	{
		defaults[action] = new[] { primary, secondary };
		if (!keys.ContainsKey(action)) keys[action] = new[] { primary, secondary };
	}
	public static void SetAxis(string axis, string negative, string positive, float sensitivity, float gravity, float deadzone)
	{
		axes[axis] = new Axis { negative = negative, positive = positive, sensitivity = sensitivity, gravity = gravity, deadzone = deadzone };
		if (!defaultSensitivity.ContainsKey(axis)) defaultSensitivity[axis] = sensitivity;
	}
	public static void SetAxisSensitivity(string axis, float sensitivity)
	{
		if (axes.TryGetValue(axis, out Axis a)) a.sensitivity = sensitivity;
	}

	static bool Key(string name, Func<KeyCode, bool> test) =>
		!string.IsNullOrEmpty(name) && Enum.TryParse(name, out KeyCode k) && Enum.IsDefined(typeof(KeyCode), k) && test(k);
	static bool Held(string action) => keys.TryGetValue(action ?? "", out var k) && k.Any(n => Key(n, Input.GetKey));
	static float Mouse(string name) => Math.Max(0, name switch
	{
		"Mouse Left" => -Input.GetAxis("Mouse X"), "Mouse Right" => Input.GetAxis("Mouse X"),
		"Mouse Up" => Input.GetAxis("Mouse Y"), "Mouse Down" => -Input.GetAxis("Mouse Y"),
		"Mouse Wheel Up" => Input.GetAxis("Mouse ScrollWheel"), "Mouse Wheel Down" => -Input.GetAxis("Mouse ScrollWheel"),
		_ => 0,
	});
	static float MouseHeld(string action) => keys.TryGetValue(action ?? "", out var k) ? k.Sum(Mouse) : 0;

	public static bool GetButton(string action) { Tick(); return Held(action); }
	public static bool GetButtonUp(string action) { Tick(); return keys.TryGetValue(action, out var k) && k.Any(n => Key(n, Input.GetKeyUp)); }
	public static float GetAxis(string axis)
	{
		Tick();
		return axes.TryGetValue(axis, out Axis a) && Mathf.Abs(a.value + a.mouse) >= a.deadzone ? a.value + a.mouse : 0;
	}

	/// <summary>Once a frame: takes a pending rebind, and moves each axis towards its held direction or back to 0;
	/// the mouse adds this frame's movement, times the axis' sensitivity.</summary>
	static void Tick()
	{
		if (Time.frameCount == tickFrame) return;
		float dt = Time.realtimeSinceStartup - lastTick;
		tickFrame = Time.frameCount; lastTick = Time.realtimeSinceStartup;
		if (waitingAction != null && Input.KeysDown.Any())
		{
			keys[waitingAction][waitingSlot - 1] = Input.KeysDown.First().ToString();
			waitingAction = null;
		}
		foreach (Axis a in axes.Values)
		{
			float target = (Held(a.positive) ? 1 : 0) - (Held(a.negative) ? 1 : 0);
			a.value = Mathf.MoveTowards(a.value, target, (target != 0 ? a.sensitivity : a.gravity) * dt);
			a.mouse = (MouseHeld(a.positive) - MouseHeld(a.negative)) * a.sensitivity;
		}
	}

	public static void ChangeKey(string action, int slot)
	{
		if (!keys.ContainsKey(action)) keys[action] = new[] { "", "" };
		waitingAction = action; waitingSlot = slot;
		tickFrame = Time.frameCount;
	}
	public static string GetText(string action, int slot)
	{
		Tick();
		if (action == waitingAction && slot == waitingSlot) return "...";
		return keys.TryGetValue(action, out var k) ? k[slot - 1] : "";
	}
	public static void ResetInputs()
	{
		keys = defaults.ToDictionary(p => p.Key, p => (string[])p.Value.Clone());
		foreach (var p in defaultSensitivity) if (axes.TryGetValue(p.Key, out Axis a)) a.sensitivity = p.Value;
		waitingAction = null;
	}
}

public static class cGUI
{
	public static GUISkin cSkin;
}
