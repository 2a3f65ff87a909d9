/*
 * Closes the focus-object popup opened by ShowFocusObjectCommand and turns off the main camera's
 * blur. If no popup is open, it logs an error instead, and it continues in both cases.
 */
using Fungus;
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[BELRENEXExtensionParseCall("removeFocusObject", typeof(CommandVariableBase))]
[CommandInfo("Love Esquire", "Hide Focus Object", "Hide Focus Object")]
public class HideFocusObjectCommand : Command
{

    public override void OnEnter()
    {
        if (FocusObjectCanvasScript.Instance != null)
        {
            FocusObjectCanvasScript.Instance.Hide();
            Camera.main.GetComponent<BlurOptimized>().enabled = false;
        }
        else
        {
            UnityEngine.Debug.LogError("Closing a nnon existent FocusObjectWindow");
        }
        Continue();
    }
}
