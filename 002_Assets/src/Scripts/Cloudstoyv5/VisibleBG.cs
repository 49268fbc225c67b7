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

    public virtual bool OnMouseDown()
    {
        bool  _myCheck2 = true;
        bool  _isTrue3;
        
        if (myCheck == _myCheck2)
        {
            BG.SetActive(false);
            myCheck = false;
            _isTrue3 = myCheck;
        }
        else
        {
            if (myCheck == false)
            { 
                BG.SetActive(true);
                myCheck = true;
            }
            
            _isTrue3 = myCheck;
        }
        
        return _isTrue3;
    }
}
