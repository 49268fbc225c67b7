/*
 * Fades and slides on-screen control panels in and out according to recent input. Each Update
 * measures real elapsed time and resets a countdown on any key, touch or mouse movement. It then
 * steps two 0..1 visibility values toward shown or hidden, and DoTransitions maps them onto panel
 * positions and alphas. One value drives the flaps bar, the rudder bar and the top panel. The
 * other drives the throttle bar and also needs the engine ignition to be on. Pause, map view or
 * paused physics zero the countdown, so the panels fade out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUITransitions : MonoBehaviour
{
	public PlaneBody pb;

	/// <summary>
	/// Seconds left before the panels start fading out; it is set back to howManySecondsToShowUI on
	/// each input.
	/// </summary>
	private float timer;

	/// <summary>
	/// Visibility of the flaps bar, the rudder bar and the top panel, clamped to 0..1 every frame.
	/// </summary>
	private float fade;

	/// <summary>
	/// Visibility of the throttle bar; it rises only while the ignition is on and the countdown is
	/// running.
	/// </summary>
	private float throttleFade;

	public float fadeSpeed;

	public float howManySecondsToShowUI;

	private Vector2 oldMousePos;

	public bool movingTheMouseActivatesUI;

	public RectTransform flapsScrollbar;

	public Image flapsScrollbarImage;

	public Image flapsScrollbarThumb;

	public Text flapsScrollbarText;

	public RectTransform throttleScrollbar;

	public Image throttleScrollbarImage;

	public Image throttleScrollbarThumb;

	public Text throttleScrollbarText;

	public RectTransform rudderScrollbar;

	public Image rudderScrollbarImage;

	public Image rudderScrollbarThumb;

	public Text rudderScrollbarText;

	public RectTransform topPanel;

	public GameObject bottomPanel;

	public GameObject eventsPanel;

	private float localLastTime;

	private float localDeltaTime;

	/// <summary>
	/// These defaults apply to new components; values serialized in the Inspector replace them.
	/// </summary>
	public GUITransitions()
	{
		fadeSpeed = 1f;
		howManySecondsToShowUI = 5f;
		oldMousePos = Vector2.zero;
		movingTheMouseActivatesUI = true;
	}

	public virtual void Start()
	{
		oldMousePos = Input.mousePosition;
		if ((PlaneBody)FindObjectOfType(typeof(PlaneBody)) != null)
		{
			pb = (PlaneBody)FindObjectOfType(typeof(PlaneBody));
		}
	}

	public virtual void Update()
	{
		// Real time is used instead of Time.deltaTime, so fades keep advancing when the time scale
		// is zero. On the first frame the delta is the whole time since startup, because
		// localLastTime starts at 0.
		localDeltaTime = Time.realtimeSinceStartup - localLastTime;
		localLastTime = Time.realtimeSinceStartup;
		if (InputGUI.paused || InputGUI.showingMap || Mission.physicsPaused)
		{
			timer = 0f;
		}
		else if (!InputGUI.paused)
		{
			// Mouse movement is detected by comparing with the position stored at the end of the
			// previous Update.
			if (Input.anyKeyDown || Input.touchCount > 0 || (movingTheMouseActivatesUI && oldMousePos != (Vector2)Input.mousePosition))
			{
				timer = howManySecondsToShowUI;
			}
		}
		if (timer > 0f)
		{
			timer -= localDeltaTime;
		}
		// With fadeSpeed 1 a full fade-in takes about one second; the clamp further down absorbs
		// any overshoot past 1.
		if (timer > 0f && fade < 1f)
		{
			fade += localDeltaTime * fadeSpeed;
		}
		else if (!(timer > 0f) && !(fade <= 0f) && !eventsPanel.activeSelf)
		{
			fade -= localDeltaTime * fadeSpeed;
			if (eventsPanel.activeSelf)
			{
				eventsPanel.SetActive(false);
			}
		}
		if (pb != null)
		{
			if (pb.engine.ignitionOn && timer > 0f && throttleFade < 1f)
			{
				throttleFade += localDeltaTime * fadeSpeed;
			}
			else if ((!pb.engine.ignitionOn || !(timer > 0f)) && throttleFade > 0f)
			{
				throttleFade -= localDeltaTime * fadeSpeed;
			}
		}
		fade = Mathf.Clamp01(fade);
		throttleFade = Mathf.Clamp01(throttleFade);
		oldMousePos = Input.mousePosition;
		DoTransitions();
	}

	public virtual void DoTransitions()
	{
		// The bottom panel is visible only when the game is not paused and the dialog has ended.
		if (InputGUI.paused || !DialogUI.ended)
		{
			if (bottomPanel != null && bottomPanel.activeSelf)
			{
				bottomPanel.SetActive(false);
			}
		}
		if (!InputGUI.paused && DialogUI.ended && bottomPanel != null && !bottomPanel.activeSelf)
		{
			bottomPanel.SetActive(true);
		}
		if (flapsScrollbar != null && flapsScrollbarThumb != null && flapsScrollbarText != null && flapsScrollbarImage != null)
		{
			// x = 64 - 64*(1 - fade), so fade 0 gives x 0, fade 0.5 gives 32 and fade 1 gives 64.
			flapsScrollbar.anchoredPosition = new Vector2(64f - 64f * Inverse(fade), -16.5f);
			Color imageColor = flapsScrollbarImage.color;
			imageColor.a = 0.8f * fade;
			flapsScrollbarImage.color = imageColor;
			Color thumbColor = flapsScrollbarThumb.color;
			thumbColor.a = 1f * fade;
			flapsScrollbarThumb.color = thumbColor;
			Color textColor = flapsScrollbarText.color;
			textColor.a = 1f * fade;
			flapsScrollbarText.color = textColor;
		}
		if (throttleScrollbar != null && throttleScrollbarThumb != null && throttleScrollbarText != null && throttleScrollbarImage != null)
		{
			// This mirrors the flaps bar: x runs from 0 when hidden to -64 when fully shown.
			throttleScrollbar.anchoredPosition = new Vector2(-64f + 64f * Inverse(throttleFade), -16.5f);
			Color imageColor = throttleScrollbarImage.color;
			imageColor.a = 0.8f * throttleFade;
			throttleScrollbarImage.color = imageColor;
			Color thumbColor = throttleScrollbarThumb.color;
			thumbColor.a = 1f * throttleFade;
			throttleScrollbarThumb.color = thumbColor;
			Color textColor = throttleScrollbarText.color;
			textColor.a = 1f * throttleFade;
			throttleScrollbarText.color = textColor;
		}
		if (rudderScrollbar != null && rudderScrollbarThumb != null && rudderScrollbarText != null && rudderScrollbarImage != null)
		{
			// The rudder bar only fades; its position is left unchanged.
			Color imageColor = rudderScrollbarImage.color;
			imageColor.a = 0.8f * fade;
			rudderScrollbarImage.color = imageColor;
			Color thumbColor = rudderScrollbarThumb.color;
			thumbColor.a = 1f * fade;
			rudderScrollbarThumb.color = thumbColor;
			Color textColor = rudderScrollbarText.color;
			textColor.a = 1f * fade;
			rudderScrollbarText.color = textColor;
		}
		if (topPanel != null)
		{
			// The panel slides from y 32 when hidden to y -32 when fully shown; fade 0.5 gives y
			// 0.
			topPanel.anchoredPosition = new Vector2(0f, -32f + 64f * Inverse(fade));
			Color panelColor = ((Image)topPanel.GetComponent(typeof(Image))).color;
			panelColor.a = 0.75f * fade;
			((Image)topPanel.GetComponent(typeof(Image))).color = panelColor;
		}
	}

	/// <summary>
	/// Turns a visibility value into how far hidden a panel is, e.g. 0.25 gives 0.75.
	/// </summary>
	public virtual float Inverse(float f)
	{
		return 1f - f;
	}
}
