/*
 * Scales the sibling Text's font size with screen width and rechecks it once a second; without a
 * Text it removes itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

[Serializable]
public class ScaleUIText : MonoBehaviour
{

    public float originalFontSize = 14f;
    public int currentFontSize = 14;

    private Text uiText;

    // Use this for initialization
    public virtual void Start()
    {
        if (GetComponent(typeof (Text)) != null)
        {
            uiText = (Text) GetComponent(typeof (Text));

            InvokeRepeating("UpdateFont", 0, 1f);
        }
        else
        {
            Destroy(this);
        }
    }

    public virtual void UpdateFont()
    {
        // A width of 1920 with size 14 gives 14*2-1 = 27, and the cast truncates toward zero.
        currentFontSize = (int) (originalFontSize*(Screen.width/960f) - 1);
        uiText.fontSize = currentFontSize;
    }
}
