/*
 * Else command. Execution only reaches it after the preceding branch has run, so it skips its own
 * branch. It jumps to the command after the first End, or block-closing command, at its indent,
 * and stops the block if none follows.
 */
using UnityEngine;
using Fungus;

[CommandInfo("VN Manager/Conditions",
             "Else",
             "IF ALL IFs FAIL :D")]
[AddComponentMenu("")]
public class BELRENEXElseCommand : Command
{
    public override void OnEnter()
    {
        if (ParentBlock == null)
        {
            return;
        }

        // The Else is the last command, so there is nothing left to skip to.
        if (CommandIndex >= ParentBlock.CommandList.Count - 1)
        {
            // Parent block stopped due to not enough commands
            StopParentBlock();
            return;
        }

        int indentLvl = this.indentLevel;

        // Skip past all commands until we find an End command at the same indent level
        for (int i = CommandIndex + 1; i < ParentBlock.CommandList.Count; i++)
        {
            Command command = ParentBlock.CommandList[i];
            // A command that closes without opening a block, such as End If, ends the branch; an
            // Else If both opens and closes, so it is passed over.
            if (command.IndentLevel == indentLvl && (command.GetType() == typeof(End) || (command.CloseBlock() && !command.OpenBlock())))
            {
                // Execution resumes just past the closing command, not on it.
                Continue(command.CommandIndex + 1);
                return;
            }
        }

        StopParentBlock();
    }

    public override bool OpenBlock()
    {
        return true;
    }

    public override bool CloseBlock()
    {
        return true;
    }

    public override Color GetButtonColor()
    {
        return new Color32(253, 253, 0, 255);
    }
}
