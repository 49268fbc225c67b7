/*
 * Hides or shows the BG object on each mouse click on this object, using myCheck to track
 * visibility. myCheck starts true.
 */
using System;
using UnityEngine;

[Serializable]
public class VisibleBG : MonoBehaviour
{

    public VisibleBG()
    {
        myCheck = true;
    }

    public bool myCheck;
    public GameObject BG;

    /// <summary>
    /// Flips the state and returns the new value: false right after hiding BG, true right after
    /// showing it.
    /// </summary>
    public virtual bool OnMouseDown()
    {
        if (myCheck)
        {
            BG.SetActive(false);
            myCheck = false;
        }
        else
        {
            if (myCheck == false)
            { 
                BG.SetActive(true);
                myCheck = true;
            }
        }
        
        return myCheck;
    }
}
