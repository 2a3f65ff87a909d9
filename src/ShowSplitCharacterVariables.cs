/*
 * Parses the tab-separated columns of one scene row into typed settings for individual commands.
 * Each class derives from CommandVariableBase, reads fixed column positions in its SetConfig(ref
 * ConverterInfo, string[]) override and exposes the results through read-only properties.
 * Characters resolve through BELRENEXCommandConverter.GetCharacter, girls and locations through
 * LEStringConvUtils, and flags through BELRENEXCommandConverter.GetBool. Floats are parsed with
 * the invariant culture, so a value such as 0.5 reads the same under any system locale. Integer
 * columns fall back to defaults or log errors in some classes and throw in others.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Fungus;
using System.Globalization;

public class SplitPortraitVariables : CommandVariableBase
{
    /// <summary>
    /// Kept as the raw enum name, and DisplayOptions parses it on every read. Reading it before
    /// SetConfig, or with an unknown name, throws.
    /// </summary>
    private string _displayOptions;
    public DisplayType DisplayOptions
    {
        get
        {
            return (DisplayType)Enum.Parse(typeof(DisplayType), _displayOptions);
        }
    }
    private SplitCharacter character;
    public SplitCharacter Character
    {
        get
        {
            return character;
        }
    }
    private string targetBodyString = "";
    public string TargetBodyString
    {
        get
        {
            return targetBodyString;
        }
    }  
    private string targetExpression;

    public string TargetExpression
    {
        get
        {
            return targetExpression;
        }
    }

    /// <summary>
    /// -1 when the character has no expression with that name.
    /// </summary>
    private int targetExpressionIndex;

    public int TargetExpressionIndex
    {
        get
        {
            return targetExpressionIndex;
        }
    }

    private int  targetBodyIndex;

    public int TargetBodyIndex
    {
        get
        {
            return targetBodyIndex;
        }
    }

    /// <summary>
    /// No column sets this, so it keeps its 0.5 default.
    /// </summary>
    private float fadeDuration = 0.5f;

    public float FadeDuration
    {
        get
        {
            return fadeDuration;
        }
    }

    private string targetPositionName = "";
    public string TargetPositionName
    {
        get
        {
            return targetPositionName;
        }
    }
    
    private bool willMove;
    public bool WillMove
    {
        get
        {
            return willMove;
        }

    }

    private float moveDuration = 0.6f;
    public float MoveDuration
    {
        get
        {
            return moveDuration;
        }
    }

    private string moveTargetPositionName;

    public string MoveTargetPositionName
    {
        get
        {
            return moveTargetPositionName;
        }
    }

    public SplitPortraitVariables() { }

    /// <summary>
    /// Unlike the override, this constructor path skips base.SetConfig, so only the fields assigned
    /// in SetConfig(string[]) are filled.
    /// </summary>
    public SplitPortraitVariables(string[] config)
    {
        SetConfig(config);
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        base.SetConfig(ref conv_config, config);
        SetConfig(config);
    }
    /// <summary>
    /// Needs at least ten columns. Column 1 is the character, 2 is expression[,body], 5 is the
    /// display type, 6 and 8 are positions, 7 is the move flag and 9 is the move duration; columns
    /// 3 and 4 are not read.
    /// </summary>
    public void SetConfig(string[] config)
    {
        // The as cast yields null when the character is not a SplitCharacter, and the next call on
        // it then throws.
        character = BELRENEXCommandConverter.GetCharacter(config[1], true) as SplitCharacter;

        // Column 2 holds "expression" or "expression,body". For example, "Smile,Uniform" gives
        // targetExpression "smile" and body "Uniform", and the body keeps its case.
        string[] expressionArray = config[2].Split(',');
        targetExpression = expressionArray[0].ToLower();

        targetExpressionIndex = character.GetExpressionIndex(expressionArray[0].ToLower(), true);

        _displayOptions = config[5];

        DisplayType option = (DisplayType) Enum.Parse(typeof(DisplayType), _displayOptions);
        
        // A missing expression is only logged, and it is not logged at all when the display type
        // is Hide.
        if (targetExpressionIndex == -1 && option != DisplayType.Hide)
        {
            UnityEngine.Debug.LogError("No expression with name " + expressionArray[0].ToLower() + " for " + character.name);
        }

        if(expressionArray.Length > 1)
        {
            targetBodyString = expressionArray[1];
            targetBodyIndex = character.GetBodyIndex(expressionArray[1]);
        }
        else
        {
            // Used when no body is given; targetBodyString then stays empty.
            targetBodyIndex = -1;
        }
        willMove = BELRENEXCommandConverter.GetBool(config[7]);
        // The move flag swaps the two position columns. With column 6 "Left", column 8 "Right" and
        // the flag on, targetPositionName is "Right" and moveTargetPositionName is "Left"; with
        // the flag off it is the reverse.
        if (willMove)
        {
            targetPositionName = config[8];
            moveTargetPositionName = config[6];
        }
        else
        {
            targetPositionName = config[6];
            moveTargetPositionName = config[8];
        }

        // A missing or non-numeric column 9 throws.
        moveDuration = float.Parse(config[9], CultureInfo.InvariantCulture.NumberFormat);
    }

    /// <summary>
    /// Rebuilds a row from the parsed values: the flag as "1" or "0", an empty move target as
    /// "Previous", and a fixed "0" at the end. The body and fade duration are not passed.
    /// </summary>
    public override string ToCommand()
    {
        return ShowSplitCharacterCommand.BuildCommand(character.name, targetExpression, _displayOptions, targetPositionName, willMove ? "1" : "0", moveTargetPositionName == "" ? "Previous" : moveTargetPositionName, moveDuration.ToString(CultureInfo.InvariantCulture), "0");
    }
}

public class IfCommandVariables : CommandVariableBase
{
    private Flowchart _flowchart;
    private Block _tagetBlock;
    private string _variableToCheck;
    public string VariableToCheck
    {
        get
        {
            return _variableToCheck;
        }
    }

    private string _variableData;
    public string VariableData
    {
        get
        {
            return _variableData;
        }
    }

    /// <summary>
    /// Only the flowchart and the variable name in column 1 are recorded.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _flowchart = conv_config.flowchart;
        _variableToCheck = config[1];
    }
}

public class PlayBGMVariables : CommandVariableBase
{
    public override bool Pass
    {
        get
        {
            return true;
        }
    }
    private string bgmName;
    public string BGMName
    {
        get
        {
            return bgmName;
        }
    }

    private AudioClip bgmClip = null;
    public AudioClip BGMClip
    {
        get
        {
            return bgmClip;
        }
    }

    /// <summary>
    /// Only the name from column 1 is stored.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        bgmName = config[1];
        UnityEngine.Debug.Log("loading bgm of Sounds/BGM/" + BGMName);
    }
}

public class SetTimeVariables : CommandVariableBase
{
    private string _TimeToSet = "";
    public string TimeToSet
    {
        get
        {
            return _TimeToSet;
        }
    }

    private bool _IsAnimateFullScreen;
    public bool IsAnimateFullScreen
    {
        get
        {
            return _IsAnimateFullScreen;
        }
    }

    private bool _IsAnimateImmidiate;
    public bool IsAnimateImmidite
    {
        get
        {
            return _IsAnimateImmidiate;
        }
    }
    /// <summary>
    /// Reads the time from column 2. Columns 3 and 4 are optional flags, and a missing or empty one
    /// leaves its flag false.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _TimeToSet = config[2];

        if (config.Length > 3 && !string.IsNullOrEmpty(config[3]))
        {
            _IsAnimateFullScreen = BELRENEXCommandConverter.GetBool(config[3]);
        }

        if (config.Length > 4 && !string.IsNullOrEmpty(config[4]))
        {
            _IsAnimateImmidiate = BELRENEXCommandConverter.GetBool(config[4]);
        }
    }
}

public class SkipTimeVariables : CommandVariableBase
{
    private int _minsToSkip = 0;
    public int MinsToSkip
    {
        get
        {
            return _minsToSkip;
        }
    }

    private bool _IsAnimateFullScreen;
    public bool IsAnimateFullScreen
    {
        get
        {
            return _IsAnimateFullScreen;
        }
    }

    private bool _IsAnimateImmidiate;
    public bool IsAnimateImmidite
    {
        get
        {
            return _IsAnimateImmidiate;
        }
    }

    private string _DestinationTime = "";
    public string DestinationTime
    {
        get
        {
            return _DestinationTime;
        }
    }

    /// <summary>
    /// Column 2 holds either whole minutes or a destination. "30" gives MinsToSkip 30, while
    /// "18:00" fails TryParse, which sets MinsToSkip to 0, and is kept as DestinationTime.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        if (!int.TryParse(config[2],out _minsToSkip))
        {
            _DestinationTime = config[2];
        }
    }
}

public class BounceCharacterVariables:CommandVariableBase
{
    private int _bounces = 1;  
    public int Bounces
    {
        get
        {
            return _bounces;
        }
    }

    private Character _target;
    public Character Target
    {
        get
        {
            return _target;
        }
    }

    private float _strength;
    public float Strength
    {
        get { return _strength; }
    }
   

    /// <summary>
    /// Column 2 uses int.Parse under the current culture and column 3 the invariant culture; any
    /// unparsable value throws.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _target = BELRENEXCommandConverter.GetCharacter(config[1],true);
        _bounces = int.Parse(config[2]);
        _strength = float.Parse(config[3], CultureInfo.InvariantCulture.NumberFormat);
    }
}

public class ChangeEmoteVariables : CommandVariableBase
{
    private Character _target;
    public Character Target
    {
        get
        {
            return _target;
        }
    }

    private string _config;
    public string Config
    {
        get
        {
            return _config;
        }
    }
    
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _target = BELRENEXCommandConverter.GetCharacter(config[1],true);
        // Kept as an unparsed string.
        _config = config[2];
    }
}

public class ChangeBodyPartVariables : CommandVariableBase
{
    private Character _target;
    public Character Target
    {
        get { return _target; }
    }

    /// <summary>
    /// Not cleared in SetConfig, so configuring the same instance twice appends to the earlier
    /// parts.
    /// </summary>
    private List<PartConfig> _config = new List<PartConfig>();
    public List<PartConfig> Config
    {
        get
        {
            return _config;
        }
    }

    public override void SetConfig( ref ConverterInfo conv_config, string[] config)
    {
        _target = BELRENEXCommandConverter.GetCharacter(config[1], true);

        // Column 2 is a comma list of part=value pairs: "hair=long, eyes = blue" yields (hair,
        // long) and (eyes, blue) after trimming.
        string[] rawConfig = config[2].Split(',');
        for (int i = 0; i < rawConfig.Length; i++)
        {
            PartConfig partConfig = GetConfigFromCol(rawConfig[i].Trim());
            if(partConfig != null)
            {
                _config.Add(partConfig);
            }
        }
    }

    private PartConfig GetConfigFromCol(string col)
    {
        string[] configSplit = col.Split('=');
        // Exactly one '=' is required. "hair" or "a=b=c" returns null, and the caller drops it
        // without a log.
        if (configSplit.Length == 2)
        {
            return new PartConfig(configSplit[0].Trim(), configSplit[1].Trim());
        }

        return null;
    }

}

public class ShakeCharacterVariables : CommandVariableBase
{
    private Character _target;
    public Character Target
    {
        get { return _target; }
    }

    private float _duration;

    public float Duration
    {
        get { return _duration; }
    }

    private Vector3 _amount;

    public Vector3 Amount
    {
        get { return _amount; }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _target = BELRENEXCommandConverter.GetCharacter(config[1],true); ;
        _duration = float.Parse(config[2], CultureInfo.InvariantCulture.NumberFormat);
        float x = 0;
        float y = 0;
        float z = 0;

        // Column 3 needs at least three comma-separated numbers; fewer throws and extras are
        // ignored. float.Parse's default style accepts the spaces in "1, 0.5, 0".
        string[] vals = config[3].Split(',');

        x = float.Parse(vals[0], CultureInfo.InvariantCulture.NumberFormat);
        y = float.Parse(vals[1], CultureInfo.InvariantCulture.NumberFormat);
        z = float.Parse(vals[2], CultureInfo.InvariantCulture.NumberFormat);

        _amount = new Vector3(x, y, z);
    }
}

public class ChangeEyeDirectionVariables : CommandVariableBase
{
    private string stringConfig = "";
    
    private Character _target;
    public Character Target
    {
        get { return _target; }
    }

    public string StringConfig
    {
        get { return stringConfig; }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _target = BELRENEXCommandConverter.GetCharacter(config[1],true);
        stringConfig = config[2];
    }
}


public class ShakeCameraVariables : CommandVariableBase
{
    private float _duration = 0.5f;
    public float Duration
    {
        get
        {
            return _duration;
        }
    }

    private UnityEngine.Vector2 _amount = new UnityEngine.Vector2(1, 1);
    public UnityEngine.Vector2 Amount
    {
        get
        {
            return _amount;
        }

    }

    private bool _waitTillDone = true;
    public bool WaitTillDone
    {
        get
        {
            return _waitTillDone;
        }
    }


    /// <summary>
    /// Column 1 is the duration and column 2 an "x,y" amount, so the defaults of 0.5 and (1,1)
    /// survive only until a successful call. Column 3, when present, sets whether to wait.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _duration = float.Parse(config[1].Trim(), CultureInfo.InvariantCulture.NumberFormat);
        string[] amountString = config[2].Split(',');

        float x = float.Parse(amountString[0].Trim(), CultureInfo.InvariantCulture.NumberFormat);
        float y = float.Parse(amountString[1].Trim(), CultureInfo.InvariantCulture.NumberFormat);

        if (config.Length > 3)
        {
            _waitTillDone = BELRENEXCommandConverter.GetBool(config[3].Trim());
        }

        _amount = new UnityEngine.Vector2(x, y);
    }
}

public class SetLocationCommandVariables: CommandVariableBase
{
    private SpecificLocations targetLocation;

    public SpecificLocations TargetLocation
    {
        get
        {
            return targetLocation;
        }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // The name is lowercased before lookup, so "Park" and "park" resolve to the same location.
        targetLocation = GetLocationFromString(config[1]);
    }

    private SpecificLocations GetLocationFromString(string loc)
    {
        return LEStringConvUtils.StringToSpecificLocation(loc.ToLower());
    }
}

public class UnlockBirthdayVariables : CommandVariableBase
{
    private Girls _grillTarget = Girls.NOTGIRL;

    public Girls GrillTarget
    {
        get
        {
            return _grillTarget;
        }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // The girl name is trimmed here and again in GetGirlFromString, but not lowercased as
        // location names are.
        _grillTarget = GetGirlFromString(config[1].Trim());
    }

    private Girls GetGirlFromString(string grill)
    {
        grill = grill.Trim();
        return LEStringConvUtils.StringToGirl(grill);
    }

}

public class SetGirlLocationVariables : CommandVariableBase
{
    private Girls targetGirl;

    public Girls TargetGirl
    {
        get
        {
            return targetGirl;
        }
    }

    private SpecificLocations targetLocation;

    public SpecificLocations TargetLocation
    {
        get
        {
            return targetLocation;
        }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // Column 1 names the girl and column 2 the location; the location is lowercased, but the
        // girl name is only trimmed.
        targetGirl = GetGirlFromString(config[1].Trim());
        targetLocation =  GetLocationFromString(config[2].Trim());
    }

    private SpecificLocations GetLocationFromString(string loc)
    {
        return LEStringConvUtils.StringToSpecificLocation(loc.ToLower());
    }

    private Girls GetGirlFromString(string grill)
    {
        grill = grill.Trim();
        return LEStringConvUtils.StringToGirl(grill);
    }
}

public class ModifyRelationshipVariables : CommandVariableBase
{
    private Girls targetGirl = Girls.NOTGIRL;

    public Girls TargetGirl
    {
        get
        {
            return targetGirl;
        }
    }

    private int relationshipChange;

    public int RelationshipChange
    {
        get
        {
            return relationshipChange;
        }
    }

    /// <summary>
    /// Column 1 is the girl and column 2 a signed whole number such as "-5". On a parse failure the
    /// error is logged, and TryParse leaves the change at 0.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        string level = config[1];
        level = level.Trim();

        targetGirl = LEStringConvUtils.StringToGirl(level);

        if (!int.TryParse(config[2].Trim(), out relationshipChange))
        {
            UnityEngine.Debug.LogError("Error parsing relationship change for " + targetGirl.ToString());
        }
    }
}

public class ModifyGoldVariables: CommandVariableBase
{
    private int _gold;

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // A non-numeric column 1 is logged and leaves Gold at 0, since TryParse writes 0 on
        // failure.
        if(!int.TryParse(config[1],out _gold))
        {
            UnityEngine.Debug.LogError("Was not able to parse modify gold command");
        }
    }

    public int Gold
    {
        get
        {
            return _gold;
        }
    }
}

public class PlayTutorialPhaseVariables : CommandVariableBase
{
    private TUTORIAL_PHASES targetPhase;

    /// <summary>
    /// The phase comes from column 2, and non-numeric text falls back to 0. The enum cast does not
    /// check the number, so a value with no named phase passes through unchanged.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        int tut_value = 0;

        if(!int.TryParse(config[2],out tut_value))
        {
            tut_value = 0;
        }

        targetPhase = (TUTORIAL_PHASES) tut_value;

    }

    public TUTORIAL_PHASES TargetPhase
    {
        get
        {
            return targetPhase;
        }
    }
}

public class LoadSceneVariables : CommandVariableBase
{
    private string scenePath = "";
    private bool willFade = true;
    private float fadeTime = 0.5f;

    /// <summary>
    /// Columns 1 to 3 are the path, the fade flag and the fade time, and all of them must exist or
    /// indexing throws.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        scenePath = config[1];
        willFade = BELRENEXCommandConverter.GetBool(config[2]);

        // TryParse writes 0 on failure, so the 0.5 default must be restored here; "1.25" parses
        // the same under any locale.
        if(!float.TryParse(config[3], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeTime))
        {
            fadeTime = 0.5f;
        }
    }

    public string ScenePath
    {
        get
        {
            return scenePath;
        }
    }

    public bool WillFade
    {
        get
        {
            return willFade;
        }
    }

    public float FadeTime
    {
        get
        {
            return fadeTime;
        }
    }
}

public class ShowFocusObjectVariables : CommandVariableBase
{
    private string fileToload = "";

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // Column 1 is stored as given.
        fileToload = config[1];
    }

    public string FileToLoad
    {
        get
        {
            return fileToload;
        }
    }
}

public class UnlockAchievementCommandVariables : CommandVariableBase
{
    private int achievementID = 0;
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // The bare catch also covers a missing column, so any failure is logged and leaves the ID
        // at 0.
        try
        {
            achievementID = int.Parse(config[1]);
        }
        catch
        {
            UnityEngine.Debug.LogError("Error parsing achievement id");
        }
    }

    public int AchievementID
    {
        get
        {
            return achievementID;
        }
    }
}

public class BGActionCommandVariables: CommandVariableBase
{
    private string _animationName = "";
    public string AnimationName
    {
        get
        {
            return _animationName;
        }
    }

    private int _animationIndex = -1;
    public int AnimationIndex
    {
        get
        {
            return _animationIndex;
        }
    }

    private bool _loop = false;
    public bool Loop
    {
        get
        {
            return _loop;
        }
    }

    private int _animationLayer;

    public int AnimationLayer
    {
        get
        {
            return _animationLayer;
        }
    }
    /// <summary>
    /// Column 1 is an index when it is a whole number, otherwise a name: "2" gives index 2 with an
    /// empty name, and "Wave" gives that name with index -1.
    /// </summary>
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        try
        {
            _animationIndex = int.Parse(config[1]);
        }
        catch
        {
            _animationName = config[1];
        }


        // Optional columns: an absent or empty loop flag stays false. An absent layer stays 0,
        // while a non-numeric layer becomes -1.
        if(config.Length >= 3 && !string.IsNullOrEmpty(config[2]))
        {
            _loop = BELRENEXCommandConverter.GetBool(config[2]);
        }

        if(config.Length >=4 && !string.IsNullOrEmpty(config[3]))
        {
            try
            {
                _animationLayer = int.Parse(config[3]);
            }
            catch
            {
                _animationLayer = -1;
            }
        }
    }
    
}

public class OnReturnTopicsOpenCommandVariables: CommandVariableBase
{
    private Girls _targetGirl;
    public Girls TargetGirl
    {
        get
        {
            return _targetGirl;
        }
    }
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // Unlike the other girl lookups, the name is passed without trimming, so surrounding
        // spaces reach StringToGirl.
        _targetGirl = LEStringConvUtils.StringToGirl(config[1]);
        
    }

}

public class GiveGiftCommandVariables : CommandVariableBase
{
    private int _itemID = -1;
    public int ItemID
    {
        get
        {
            return _itemID;
        }
    }


    private int _quantity = 0;

    public int Quantity {
        get
        {
            return _quantity;
        }
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        // An unparsable item ID is logged and set to -1, replacing the 0 that TryParse writes.
        if(!int.TryParse(config[1],out _itemID))
        {
            _itemID = -1;

            UnityEngine.Debug.LogError("Error parsing " + config[1] + " as item ID");
        }

        // Quantity is 1 when column 2 is missing or not a number, so "x" gives 1 while "3" gives
        // 3.
        if(config.Length > 2)
        {
            if(!int.TryParse(config[2], out _quantity))
            {
                _quantity = 1;
                
            }
        }
        else
        {
            _quantity = 1;
        }
       
    }
}
