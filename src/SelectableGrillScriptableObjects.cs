/*
 * Configures a selectable character on a town screen: which sprites to show standing or sitting,
 * where the eye overlay sits, when she can be met and which greeting to show.
 * SelectableSpritesData turns stored base names into sprite assets. SelectableGrillData picks the
 * standing or sitting data by state, loads its sprites into cached fields and builds a button
 * SpriteState from them. TopicDialogueGreetingData picks a greeting by the player's last specific
 * location, falling back to defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectableSpritesData
{
    public string NormalName
    {
        get
        {
            return normalName;
        }
    }

    public string HighlightedName
    {
        get
        {
            return highlightedName;
        }
    }

    public string DisabledName
    {
        get
        {
            // An empty or null disabled name falls back to the normal name, so the disabled look
            // reuses the normal sprite.
            if (string.IsNullOrEmpty(disableName))
            {
                return NormalName;
            }

            return disableName;
        }
    }
    public Vector2 EyePos
    {
        get
        {
            return eyePos;
        }
    }

    public Vector2 EyeScale
    {
        get
        {
            return eyeScale;
        }
    }

    [SerializeField]
    private string normalName;
    [SerializeField]
    private string highlightedName;
    [SerializeField]
    private string disableName;
    [SerializeField]
    private Vector2 eyePos;
    [SerializeField]
    private Vector2 eyeScale;

    public void LoadSprites(ref Sprite normal, ref Sprite highlighted, ref Sprite disabled, SpotDistance spot)
    {
        // Each asset name is the base name, a dash and the SpotDistance name, so one base name
        // yields a separate sprite for each distance.
        normal = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, normalName + "-" + spot.ToString(), false);
        highlighted = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, highlightedName + "-" + spot.ToString(), false);

        // This is true when no disabled name is set or when it equals the normal name; the normal
        // sprite is then reused instead of being loaded again.
        if (DisabledName == normalName)
        {
            disabled = normal;
        }

        else
        {
            disabled = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, DisabledName + "-" + spot.ToString(), false);
        }
    }
}

[System.Serializable]
public class TopicDialogueGreetingData
{
    public TopicsSelectionGreeting DefaulfGreetingDialogue
    {
        get
        {
            return defaultGreetingDialogue;
        }
    }

    public TopicsSelectionGreeting DefaultNotAvailableDialogue
    {
        get
        {
            return defaultNotAvailableDialogue;
        }
    }

    public TextAsset greetingFile;
    public TextAsset afterTalkFile;

    [SerializeField]
    private List<TopicsSelectionGreeting> greetingDialogues = new List<TopicsSelectionGreeting>();
    [SerializeField]
    private List<TopicsSelectionGreeting> NotAvailDialogues = new List<TopicsSelectionGreeting>();
    [SerializeField]
    private TopicsSelectionGreeting defaultGreetingDialogue;
    [SerializeField]
    private TopicsSelectionGreeting defaultNotAvailableDialogue;

    private TopicsSelectionGreeting GetTalkGreeting()
    {
        TopicsSelectionGreeting t_dialog = null;

        // The first greeting whose TargetLocation equals the player's last specific location wins;
        // if none matches, the default greeting is used.
        t_dialog = greetingDialogues.Find((TopicsSelectionGreeting x) => { return x.TargetLocation == DataContainerBase<PlayerDataContainer>.Instance.LastPlayerSpecificLocation; });

        if (t_dialog == null)
        {
            t_dialog = defaultGreetingDialogue;
        }

        return t_dialog;
    }

    private TopicsSelectionGreeting GetByeGreeting()
    {
        TopicsSelectionGreeting t_dialog = null;

        // Uses the same lookup as GetTalkGreeting, but over the not-available list and its
        // default.
        t_dialog = NotAvailDialogues.Find((TopicsSelectionGreeting x) => { return x.TargetLocation == DataContainerBase<PlayerDataContainer>.Instance.LastPlayerSpecificLocation; });

        if (t_dialog == null)
        {
            t_dialog = defaultNotAvailableDialogue;
        }

        return t_dialog;
    }

    public TopicsSelectionGreeting GetGreeting(bool availableToTalk)
    {
        if (availableToTalk)
        {
            return GetTalkGreeting();
        }

        return GetByeGreeting();
    }

    public void AssignDefaultGreeting(string expression, string dialogue)
    {
        // Defaults carry location NONE and status NAN, so they are tied to no place.
        defaultGreetingDialogue = new TopicsSelectionGreeting(expression, dialogue, SpecificLocations.NONE, DayStatuses.NAN);
    }

    public void AssignDefaultNotAvailGreeting(string expression, string dialogue)
    {
        defaultNotAvailableDialogue = new TopicsSelectionGreeting(expression, dialogue, SpecificLocations.NONE, DayStatuses.NAN);
    }
}

[System.Serializable]
public class SelectableGrillData
{
    public string FirstMeetVariable
    {
        get
        {
            return firstMeetVariable;
        }
    }
    public Girls AssignedGirl
    {
        get
        {
            return assignedGirl;
        }
    }

    public bool CantSit
    {
        get
        {
            return cantSit;
        }
    }
    public Sprite SelectedNormalSprite
    {
        get { return selectedNormalSprite; }
    }
    public Sprite SelectedHighlightedSprite
    {
        get { return selectedHighlightedSprite; }
    }
    public Sprite SelectedDisabledSprite
    {
        get { return selectedDisabledSprite; }
    }

    public string name;

    [SerializeField]
    private Girls assignedGirl;
    [SerializeField]
    private bool cantSit;
    [SerializeField]
    private string firstMeetVariable = "";

    public RuntimeAnimatorController EyeBlinkController;
    public SelectableSpritesData standingData;
    public SelectableSpritesData sittingData;

    private Sprite selectedNormalSprite;
    private Sprite selectedHighlightedSprite;
    private Sprite selectedDisabledSprite;

    [SerializeField]
    private TopicDialogueGreetingData topicGreetingData;

    public SelectableSpritesData GetSpriteData(GrillStates state)
    {
        switch (state)
        {
            case GrillStates.STANDING:
                return standingData;

            case GrillStates.SITTING:
                return sittingData;

            // Any state other than STANDING uses the sitting sprites.
            default:
                return sittingData;
        }
    }

    public void LoadSprites(GrillStates state, SpotDistance spot)
    {
        // Writes the three sprites into this object's cached fields. The Selected properties
        // return whatever the last call loaded, and null before any call.
        GetSpriteData(state).LoadSprites(ref selectedNormalSprite, ref selectedHighlightedSprite, ref selectedDisabledSprite, spot);
    }

    public SpriteState GetButtonState(GrillStates state, SpotDistance spot)
    {
        // Loading first refreshes the cache, so callers can read SelectedNormalSprite right after
        // this call. The pressed, highlighted and selected states all use the highlighted sprite.
        LoadSprites(state, spot);
        return new SpriteState()
        {
            pressedSprite = selectedHighlightedSprite,
            highlightedSprite = selectedHighlightedSprite,
            selectedSprite = selectedHighlightedSprite,
            disabledSprite = selectedDisabledSprite
        };
    }

    public bool CanMeet
    {
        get
        {
            // With no first-meet variable, she can always be met. Otherwise the VN boolean
            // decides, and a missing data manager gives false along with an error log.
            if (!string.IsNullOrEmpty(FirstMeetVariable))
            {
                if (DataContainerBase<VNDataManager>.Instance != null)
                {
                    return DataContainerBase<VNDataManager>.Instance.GetBool(FirstMeetVariable);
                }

                else
                {
                    Debug.LogError("No Data Manager found- setting false");
                    return false;
                }
            }

            return true;
        }
    }

    public TopicDialogueGreetingData TopicGreetingData
    {
        get
        {
            return topicGreetingData;
        }
    }

    public TopicsSelectionGreeting GetGreeting(bool availableToTalk)
    {
        // Delegates to the greeting data, where the flag picks the talk greeting or the
        // not-available greeting.
        return topicGreetingData.GetGreeting(availableToTalk);
    }
}
