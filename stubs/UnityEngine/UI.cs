// Stand-in for Unity's UI: UnityEngine.Events (UnityEvent), UnityEngine.UI (Graphic, Image, Text, Selectable,
// Button, Toggle, Slider, Scrollbar) and IMGUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent).
// Nothing is drawn: what a frame draws with IMGUI is kept in Host.gui for the host to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>A listener set up in the scene, as the editor saves it: target, method name and a fixed argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		public void AddPersistentListener(Object target, string methodName, object argument = null) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		protected void InvokePersistent(object value)
		{
			foreach (PersistentCall p in m_PersistentCalls.ToArray())
				if (p.target) Host.Invoke(p.target, p.methodName, p.argument ?? value, true);
		}
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void Invoke() => InvokePersistent(null);
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) => InvokePersistent(arg0);
	}
}

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>Calls a method by name as a UI event does: the overload taking the argument (parsed from text if need be), or none.</summary>
		public static object Invoke(object target, string method, object arg, bool argumentOptional = false)
		{
			var candidates = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1)).ToList();
			if (candidates.Count == 0 && arg != null && argumentOptional) return Invoke(target, method, null);
			foreach (MethodInfo m in candidates)
			{
				object[] args = null;
				if (arg != null)
				{
					Type type = m.GetParameters()[0].ParameterType;
					try
					{
						object value = type.IsInstanceOfType(arg) ? arg
							: type.IsEnum ? Enum.Parse(type, arg.ToString())
							: Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
						args = new[] { value };
					}
					catch (Exception) { continue; }
				}
				object result = Guard(() => m.Invoke(target, args));
				if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
				return result;
			}
			Debug.LogError("No method " + method + (arg == null ? "()" : "(" + arg + ")") + " on " + target.GetType().Name);
			return null;
		}
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
	public class GUIStyle { public int fontSize; }
	public class GUISkin : Object { }
	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static string tooltip = "";
		internal static float layoutY;
		internal static void BeginFrame() { tooltip = ""; color = Color.white; layoutY = 0; }
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		public static void Label(Rect position, string text) => Host.gui.Add("label " + position + " " + text);
		public static bool Button(Rect position, GUIContent content)
		{
			Host.gui.Add("button " + position + " " + content.text + (content.tooltip != "" ? " (" + content.tooltip + ")" : ""));
			bool over = position.Contains(Mouse);
			if (over) tooltip = content.tooltip;
			return over && Input.clicked;
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
			Host.gui.Add("texture " + position + " " + image?.name + " alpha " + color.a.ToString("F2", CultureInfo.InvariantCulture));
	}
	public static class GUILayout
	{
		public static void Space(float pixels) => GUI.layoutY += pixels;
		public static void Label(string text, GUIStyle style)
		{
			GUI.Label(new Rect(0, GUI.layoutY, Screen.width, 20), text);
			GUI.layoutY += 20;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		/// <summary>Where a cross-fade leaves the canvas colour (the graphic's own colour is left as it is).</summary>
		public Color canvasColor = Color.white;
		/// <summary>
		/// The colour is set at once and the duration, time-scale and alpha flags are ignored,
		/// while Unity fades towards the target over the given duration.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => canvasColor = targetColor;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : MonoBehaviour
	{
		public static Selectable selected;
		public bool interactable = true;
		/// <summary>
		/// Only a static field is set here, with no event system and no select or deselect
		/// callbacks, unlike Unity.
		/// </summary>
		public void Select() => selected = this;
	}
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1;
		[SerializeField] float m_Value;
		public float value { get => m_Value; set { value = Mathf.Clamp(value, minValue, maxValue); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
	}
	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		[SerializeField] float m_Value;
		public float value { get => m_Value; set { value = Mathf.Clamp01(value); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
	}
}
