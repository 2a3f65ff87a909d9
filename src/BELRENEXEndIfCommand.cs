/*
 * Marks the end of a conditional block. It just continues, and its CloseBlock result is what Else
 * commands search for.
 */
using UnityEngine;
using Fungus;

[CommandInfo("VN Manager/Conditions",
             "End If",
             "Signals the end of a conditional block")]
[AddComponentMenu("")]
public class BELRENEXEndIfCommand : Command
{
    public override void OnEnter()
    {
        Continue();
    }

    public override bool CloseBlock()
    {
        return true;
    }

    public override Color GetButtonColor()
    {
        return new Color32(253, 253, 150, 255);
    }


}
