/*
 * Applies a list of PartConfig entries to a split character. It packs them into a
 * ChangeBodyPartParam, hands that to the SplitCharacterController found in the scene, and
 * continues at once. The class has no BELRENEXExtensionParseCallAttribute, so the command scan in
 * the parse helper does not list it.
 */
using UnityEngine;
using Fungus;
using System.Collections.Generic;

public class ChangeBodyPartParam
{
    public SplitCharacter TargetCharacter;

    public PartConfig[] Config;
}

[CommandInfo("Narrative", 
             "Change Part Config",
             "Just Change the emotes of a given character")]
public class ChangeBodyPartCommand : Command 
{
    [Tooltip("Character to Display")]
    [SerializeField] protected SplitCharacter character;
    
    public SplitCharacter TargetSplitCharacter{
        get{
            return character;
        }
    }
    
    [Tooltip("Config to use")]
    [SerializeField] 
    protected List<PartConfig> config = new List<PartConfig>();
    
    public List<PartConfig> Config{
        get{
            return config;
        }
    }
    
    public override void OnEnter()
    {
        // The controller is searched for on every entry, and a controller must be present in the
        // scene.
        SplitCharacterController targetController = GameObject.FindObjectOfType<SplitCharacterController>();
        
        ChangeBodyPartParam args = FormatParams();
        
        targetController.ChangeCharacterSpriteConfig(args);
        
        Continue();
    }
    
    private ChangeBodyPartParam FormatParams()
    {
        // ToArray copies the list, so later edits to the command's list do not change params
        // already sent.
        return new ChangeBodyPartParam {
            TargetCharacter = TargetSplitCharacter,
            Config = Config.ToArray()
        };
    }

    public override void SetConfig(CommandVariableBase c)
    {
        SetConfig (c as ChangeBodyPartVariables);
    }

    public void SetConfig(ChangeBodyPartVariables c)
    {
        // The as cast gives null when the configured target is not a SplitCharacter.
        character = c.Target as SplitCharacter;
        // Keeps the config's own list rather than a copy.
        config = c.Config;
    }
}
