/*
 * Command that shows an image in the focus-object canvas. With no open canvas, it asks the popup
 * service to open one and enables the main camera's blur; otherwise it loads the new image into
 * the existing canvas. It then sets the canvas sorting order to -5 whenever an instance exists,
 * and continues.
 */
using Fungus;
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[BELRENEXExtensionParseCall("addFocusObject", typeof(ShowFocusObjectVariables))]
[CommandInfo("Love Esquire", "Show Focus Object", "Show Focus Object")]
public class ShowFocusObjectCommand : Command
{
    public string ObjToLoad;


    public override void OnEnter()
    {
        base.OnEnter();
        if (FocusObjectCanvasScript.Instance == null)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowFocusObjectPopup(ObjToLoad, null, false, false);
            Camera.main.GetComponent<BlurOptimized>().enabled = true;
        }
        else
        {
            // Reusing the open canvas leaves the blur as it was.
            FocusObjectCanvasScript.Instance.LoadItem(ObjToLoad);
        }

        //sets the canvas behind the nav elements?
        if (FocusObjectCanvasScript.Instance != null)
        {
            FocusObjectCanvasScript.Instance.gameObject.GetComponent<Canvas>().sortingOrder = -5;
        }
        Continue();
    }


    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as ShowFocusObjectVariables);
    }

    public void SetConfig(ShowFocusObjectVariables config)
    {
        //grabs fungus type
        this.ObjToLoad = config.FileToLoad;
    }
}
