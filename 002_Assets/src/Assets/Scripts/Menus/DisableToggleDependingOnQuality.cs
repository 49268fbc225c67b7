/*
 * On start, if the current quality level is at or below a set threshold, this object's Toggle is
 * made non-interactable and its Text is dimmed to 0.25 alpha. Each part is skipped if its
 * component is absent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DisableToggleDependingOnQuality : MonoBehaviour
{
	/// <summary>
	/// The comparison is inclusive, so a threshold of 1 also disables the toggle at quality level
	/// 1.
	/// </summary>
	public int disableToggleIfQualityIsEqualOrLessThan;

	private Toggle toggle;

	private Text text;

	public virtual void Start()
	{
		if ((Toggle)GetComponent(typeof(Toggle)) != null)
		{
			toggle = (Toggle)GetComponent(typeof(Toggle));
			if (toggle != null && QualitySettings.GetQualityLevel() <= disableToggleIfQualityIsEqualOrLessThan)
			{
				toggle.interactable = false;
			}
		}
		if ((Text)GetComponent(typeof(Text)) != null)
		{
			text = (Text)GetComponent(typeof(Text));
			if (text != null && QualitySettings.GetQualityLevel() <= disableToggleIfQualityIsEqualOrLessThan)
			{
				Color color = text.color;
				color.a = .25f;
				text.color = color;
			}
		}
	}
}
