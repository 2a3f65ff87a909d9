/*
 * Shows, hides and moves split character portraits. FormatParams turns the command's fields into a
 * ShowSplitCharacterParams, choosing the expression from a name, then an index, then the
 * character's current expression. OnEnter sends the params to the SplitCharacterController to
 * create, re-sprite, move or remove the character. DoOnInstaSkip follows the same steps with zero
 * durations and places the character at its target position directly instead of moving it.
 * SetConfig fills the fields from parsed variables, and BuildCommand writes the matching
 * tab-separated row.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

[System.Serializable]
public class ShowSplitCharacterParams
{
    public SplitCharacter targetCharacter;
    public string targetExpression;
    public string targetBody;
    public float fadeDuration;
    public RectTransform targetInitPosition;
    public string targetInitPosiitonName;
    
    /// <summary>
    /// The move fields take effect only when willMove is set; without it, the character stays at
    /// the initial position.
    /// </summary>
    public  bool willMove;
    public float moveDuration;
    public RectTransform targetPosition;
    public string targetPositionName;
    
}


[CommandInfo("Narrative",
             "Split Character",
             "Controls a split character portrait.")]
public class ShowSplitCharacterCommand : ControlWithDisplay<DisplayType>
{
    [Tooltip("Character to display")]
    [SerializeField] protected SplitCharacter character;
    
    public SplitCharacter SplitCharacter { get { return character; } }

    [Tooltip("Expression of the character to use")]
    [SerializeField] protected string targetExpression;
    
    [Tooltip("Expression index of the character to use")]
    [SerializeField] protected int targetExpressionIndex;
    
    [Tooltip("Index of the target body")]
    [SerializeField] protected int targetBodyIndex;

    /// <summary>
    /// Not serialized: portraits always fade in 0.3 s, except on an instant skip, which sets 0.
    /// </summary>
    protected float fadeDuration = .3f;

    [Tooltip("Target position where the sprite will show")]
    [SerializeField] protected RectTransform targetPosition;

    [SerializeField] protected string targetPositionName;

    [Tooltip("Will this sprite move?")]
    [SerializeField] protected bool willMove;

    [Tooltip("How long will the character move")]
    [SerializeField] protected float moveDuration = 0.6f;

    [Tooltip("Target position where the sprite will show")]
    [SerializeField] protected RectTransform moveTargetPosition;

    [SerializeField] protected string moveTargetPositionName;

    public bool WillMove{
        get{
            return willMove;
        }
    }

    public override void OnEnter()
    {
        SplitCharacterController splitController = GameObject.FindObjectOfType<SplitCharacterController> ();
        ShowSplitCharacterParams param = FormatParams ();
        if (Display == DisplayType.Show)
        {
            if (splitController.CharacterExists (SplitCharacter))
            {
                // A character that is known to the controller but hidden is first placed at the
                // initial position, so it reappears there rather than where it was last hidden.
                if (splitController.GetCharacterOnStage (param.targetCharacter).splitCharacterStatus == SplitCharacterStatuses.HIDDEN) {
                    splitController.SetSplitCharacterPosition (param.targetCharacter, param.targetInitPosiitonName);
                }
                splitController.ChangeCharacterSprites (param);
            }
            else
            {
                splitController.CreateCharacterObject (param); 
            }

            // The move comes after the show or create, so the character starts from its initial
            // position.
            if(param.willMove) {
                splitController.MoveCharacter (param.targetCharacter, param);
            }

        }
        else if (Display == DisplayType.Hide)
        {
            if (splitController.CharacterExists (SplitCharacter))
            {
                // When hiding, the move is issued before removal, so the character leaves from the
                // move target.
                if(param.willMove) {
                    splitController.MoveCharacter (param.targetCharacter, param);
                }
                splitController.RemoveCharacter (param);
            }
        }
        // Continue is called right after the requests are issued; this command does not wait on
        // fades or moves itself.
        Continue();
    }

    public override void DoOnInstaSkip()
    {
        SplitCharacterController splitController = GameObject.FindObjectOfType<SplitCharacterController> ();
        ShowSplitCharacterParams param = FormatParams ();
        // Zero durations and direct placement make the final layout match a normal run without any
        // animation.
        param.fadeDuration = 0;

        param.moveDuration = 0;
        if (Display == DisplayType.Show)
        {
            if (splitController.CharacterExists (SplitCharacter))
            {
                if (splitController.GetCharacterOnStage (param.targetCharacter).splitCharacterStatus == SplitCharacterStatuses.HIDDEN) {
                    splitController.SetSplitCharacterPosition (param.targetCharacter, param.targetInitPosiitonName);
                }
                splitController.ChangeCharacterSprites (param);
            }
            else
            {

                splitController.CreateCharacterObject (param); 

            }

            if(param.willMove) {
                splitController.SetSplitCharacterPosition (param.targetCharacter, param.targetPositionName);
            }

        }
        else if (Display == DisplayType.Hide)
        {
            if (splitController.CharacterExists (SplitCharacter))
            {
                if(param.willMove)
                {
                    splitController.SetSplitCharacterPosition (param.targetCharacter, param.targetPositionName);
                }
                splitController.RemoveCharacter (param);
            }
        }
        Continue();
    }

    public void ShowFunction()
    {
    }

    /// <summary>
    /// Copies each sprite's name in the same order; a null element throws.
    /// </summary>
    string[] GetSpriteNames(Sprite[] sprites)
    {
        string[] spriteNames = new string[sprites.Length];
        for(int i =  0; i < sprites.Length; i++)
        {
            spriteNames [i] = sprites [i].name;
        }
        return spriteNames;
    }

    public ShowSplitCharacterParams FormatParams()
    {
        ShowSplitCharacterParams args = new ShowSplitCharacterParams ();
        args.targetCharacter = character;

        if(!string.IsNullOrEmpty(targetExpression)) {
            args.targetExpression = targetExpression;
        }
        else if(targetExpressionIndex != -1
                && targetExpressionIndex < character.Expressions.Count)
        {
            args.targetExpression = character.Expressions[targetExpressionIndex].ExpressionName;
        }
        else
        {
            Debug.LogWarning("No expression index: "+this.targetExpressionIndex+" found for " + character.NameText);
            args.targetExpression = character.CurrentExpression;
        }

        // With index -1, targetBody stays null in the params.
        if (targetBodyIndex != -1)
        {
            args.targetBody = character.GetBodyStringByIndex(targetBodyIndex);
        }
        args.fadeDuration = fadeDuration;

        // The serialized targetPosition acts as the initial position; moveTargetPosition is the
        // destination.
        args.targetInitPosition = targetPosition;
        args.targetInitPosiitonName = this.targetPositionName;

        args.willMove = willMove;
        args.targetPosition = moveTargetPosition;
        args.targetPositionName = this.moveTargetPositionName;

        args.moveDuration = this.moveDuration;
        return args;
    }

    public string GetBodyPartString()
    {
        // An index of -1 gives an empty string instead of a lookup.
        if (targetBodyIndex != -1)
        {
            return character.GetBodyStringByIndex (targetBodyIndex);
        }
        else
        {
            return "";
        }
    }
    
    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig (config as SplitPortraitVariables);
    }

    public void SetConfig (SplitPortraitVariables config)
    {
        // Positions arrive only as names; the RectTransform fields keep their existing values.
        character = config.Character;
        display = config.DisplayOptions;
        targetExpression = config.TargetExpression;
        targetExpressionIndex = config.TargetExpressionIndex;
        targetBodyIndex = config.TargetBodyIndex;
        targetPositionName = config.TargetPositionName;
        willMove = config.WillMove;
        moveDuration = config.MoveDuration;
        moveTargetPositionName = config.MoveTargetPositionName;
    }

    /// <summary>
    /// Example: "Hero" and "smile" with defaults give eleven tab-separated columns: portrait, Hero,
    /// smile, two empty columns, Show, Middle, 0, Previous, 0 and 0.
    /// </summary>
    public static string BuildCommand(
        string character, 
        string emote, 
        string displayOptions = "Show",
        string position = "Middle",
        string move = "0",
        string initialPosition = "Previous",
        string moveDuration = "0",
        string waitTillMove = "0"
    )
    {
        return "portrait" + "\t" + character + "\t" + emote + "\t" +"\t" +"\t" + displayOptions + "\t" +  position + "\t" + move + "\t" + initialPosition + "\t" + moveDuration + "\t" + waitTillMove;
    }
}
