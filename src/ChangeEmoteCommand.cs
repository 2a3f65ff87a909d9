/*
 * Changes a split character's emotes from a comma-separated string. FormatParams strips spaces,
 * splits the string into parts and packs them with the character and the mode into
 * ChangeEmoteParams. OnEnter passes that to the SplitCharacterController found in the scene and
 * continues without waiting.
 */
using UnityEngine;
using Fungus;

[System.Serializable]
public class ChangeEmoteParams
{
    public SplitCharacter targetCharacter;
    public string[] emoteConfig;
    public EmoteMode mode;
}

[BELRENEXExtensionParseCallAttribute("emote", typeof(ChangeEmoteVariables))]
[CommandInfo("Narrative", 
             "Change Emote",
             "Just Change the emotes of a given character")]
public class ChangeEmoteCommand : Command 
{
    [Tooltip("Character to Display")]
    [SerializeField] protected SplitCharacter character;
    
    public SplitCharacter TargetSplitCharacter{
        get{
            return character;
        }
    }
    
    [Tooltip("Emote Config String")]
    [SerializeField] protected string emoteConfig = "";
    
    public string EmoteConfig{
        get{
            return emoteConfig;
        }
    }
    
    /// <summary>
    /// Not serialized, and SetConfig does not set it, so it keeps whatever value it has when
    /// FormatParams reads it.
    /// </summary>
    [Tooltip("How should we display the emote")]
    protected EmoteMode mode;
    
    public EmoteMode Mode
    {
        get{
            return mode;
        }
    }
    
    public override void OnEnter()
    {
        SplitCharacterController targetController = GameObject.FindObjectOfType<SplitCharacterController>();
        
        ChangeEmoteParams args = FormatParams();
        
        targetController.ChangeCharacterEmotes(args);
        
        Continue();
    }
    
    public ChangeEmoteParams FormatParams()
    {
        ChangeEmoteParams args = new ChangeEmoteParams();
        
        args.targetCharacter = character;
        // The stripped string is written back to the field. Example: "smile, blush" becomes
        // "smile,blush" and splits into two entries; an empty string gives one empty entry.
        emoteConfig = emoteConfig.Replace (" ", "");
        string[] SplitBodyParts = emoteConfig.Split(new char[]{
            ','
        });
        args.emoteConfig = SplitBodyParts;
        args.mode = mode;
        
        return args;
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig (config as ChangeEmoteVariables);
    }

    public void SetConfig(ChangeEmoteVariables config)
    {
        // The as cast gives null when the configured target is not a SplitCharacter.
        character = config.Target as SplitCharacter;
        emoteConfig = config.Config;
    }
}
