/*
 * Lets a UI row start rebinding the primary or secondary key of one named cInput action and show
 * both bindings on its labels.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

[Serializable]
public class cInputKeySetupUI : MonoBehaviour {

    public Text primaryButtonLabel;
    public Text secondaryButtonLabel;

    public string cInputKeyName = string.Empty;

    public virtual void ChangePrimaryKey () {

        Debug.Log("CINPUT KEY SETUP UI: Change Primary Key For: " + cInputKeyName);

        // Slot 1 is the primary binding and slot 2 the secondary, matching the slots used in
        // UpdateButtonLabels.
        cInput.ChangeKey(cInputKeyName, 1);
    }

    public virtual void ChangeSecondaryKey () {

        Debug.Log("CINPUT KEY SETUP UI: Change Secondary Key For: " + cInputKeyName);

        cInput.ChangeKey(cInputKeyName, 2);
    }

    public virtual void UpdateButtonLabels() {

        // Each label is optional.
        if(primaryButtonLabel != null)
            primaryButtonLabel.text = cInput.GetText(cInputKeyName, 1);
        if(secondaryButtonLabel != null)
            secondaryButtonLabel.text = cInput.GetText(cInputKeyName, 2);
    }
}
