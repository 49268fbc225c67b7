/*
 * On each enable, in the editor or with a joystick present and after the level load time has
 * advanced, it waits one frame and then selects the set button.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GiveFocusToButtonOnEnable : MonoBehaviour
{
	public Button giveFocusToButton;

	public virtual void OnEnable()
	{
		StartCoroutine(GiveFocus());
	}

	public virtual IEnumerator GiveFocus()
	{
		Debug.Log(gameObject.name + " OnEnable()!");
		bool hasJoystick = Input.GetJoystickNames() != null && Input.GetJoystickNames().Length > 0;
		if ((Application.isEditor || hasJoystick) && giveFocusToButton != null && Time.timeSinceLevelLoad > 0f)
		{
			yield return null;
			giveFocusToButton.Select();
		}
	}
}
