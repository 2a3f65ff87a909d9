#if EN_FUNGUS && USING_SPLIT_CHAR
#if UNITY_5 || UNITY_2017_1_OR_NEWER
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;

/*
SplitCharacterController for EN_MAIN
Takes in the character name, and takes the appropriate actions in Split Character
This class changes the sprites accordingly, by first loading the Split Character class, checking for the sprite and then passing it into the split character's sprite renderer.
Note that characters with the same name might behave erratically- of course, it shouldn't as each character will tag their own name.
*/

public class SplitCharacterController : MonoBehaviour {

    public static SplitCharacterController Instance;
    public static string CharacterRoot = "Characters";
    private Stage currentStage;
    [SerializeField]
    private TextAsset[] blinkConfigs;
    [SerializeField]
    private TextAsset defaultMouthConfig;
    [SerializeField]
    private TextAsset defaultAngryMouthsConfig;
    [SerializeField]
    private TextAsset salsaSpriteConfig;

    public Stage CurrentStage
    {
        get
        {
            if (currentStage == null)
            {
                currentStage = GetComponent<Stage>();
            }
            return currentStage;
        }
    }

    public List<RectTransform> Positions
    {
        get
        {
            return CurrentStage.Positions;
        }
    }

    public TextAsset DefaultBlinkConfig
    {
        get
        {
            if (blinkConfigs == null)
            {
                return null;
            }
            else if (blinkConfigs.Length == 0)
            {
                return null;
            }
            else
            {
                return blinkConfigs[blinkConfigs.Length - 1];
            }
        }
    }

    public TextAsset GetBlinkConfig(int index)
    {
        if (index < blinkConfigs.Length)
        {
            return blinkConfigs[index];
        }
        else
        {
            Debug.LogError("Invalid blink Config index " + index);
            return null;
        }
    }
    public TextAsset DefaultMouthConfig
    {
        get
        {
            return defaultMouthConfig;
        }
    }
    public List<SplitCharacter> Characters = new List<SplitCharacter>();
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        Instance = this;

        DefaultAngryMouthsList.Clear();
        DefaultAngryMouthsList.AddRange(GetDefaultAngryMouths());
    }

    // Update is called once per frame
    void Update()
    {
    }

    //This will create and set up the CharacterObject based on the position given.
    public void CreateCharacterObject(ShowSplitCharacterParams param)
    {
        if (!string.IsNullOrEmpty(param.targetInitPosiitonName))
        {
            param.targetInitPosition = CurrentStage.GetPosition(param.targetInitPosiitonName);
        }
        CreateCharacterObject(param.targetCharacter, param.fadeDuration, param.targetInitPosition, param.targetExpression, param.targetBody);
        SetCurrentPositionReference(param.targetInitPosiitonName, param.targetCharacter);
    }

    public void CreateCharacterObject(SplitCharacter chara, float fadeDuration, RectTransform targetPositon, string formName, string bodyName)
    {
        GameObject characterObj = GameObject.Instantiate(chara.gameObject, CurrentStage.PortraitCanvas.transform, true);
        characterObj.transform.localScale = Vector3.one;
        characterObj.transform.position = targetPositon.position;
        characterObj.SetLayerRecursively(VNManager.Instance.StageLayer);
        SplitCharacter split = characterObj.GetComponent<SplitCharacter>();
        characterObj.SetActive(true);
        if (!CharacterExists(split))
        {
            Characters.Add(split);
        }
        split.SetExpressionConfig(formName);
        split.SetBody(bodyName);
        split.FadeIn(fadeDuration);
        split.ForceDim(true);
        split.ChangeStatus(SplitCharacterStatuses.SHOW);
    }
    public void MoveCharacter(SplitCharacter chara, ShowSplitCharacterParams param)
    {
        SplitCharacter characterToMove = GetCharacterOnStage(chara);
        if (characterToMove != null)
        {
            if (!string.IsNullOrEmpty(param.targetPositionName))
            {
                param.targetPosition = CurrentStage.GetPosition(param.targetPositionName);
            }
            if (param.targetPosition == null)
            {
                Debug.Log("Null in " + param.targetPositionName);
                return;
            }
            if (param.targetPositionName == chara.CurrentPosition)
            {
                Debug.Log("Should not be moving, Something wrong in Script.");
                return;
            }
            SetCurrentPositionReference(param.targetPositionName, chara);
            LeanTween.move(characterToMove.gameObject, param.targetPosition.position, param.moveDuration).setEase(CurrentStage.FadeEaseType)
                .setOnComplete(() => 
                {
                    Debug.LogError("Complete setpos " + characterToMove.gameObject.name + " " + param.targetPositionName);
                    characterToMove.gameObject.transform.position = param.targetPosition.position;
                });
        }
        else
        {
            Debug.LogError("Weirdly enough- no character found o..o;;");
        }
    }
    public void ChangeCharacterSprites(ShowSplitCharacterParams param)
    {
        ChangeCharacterSprites(param.targetCharacter, param.fadeDuration, param.targetExpression, param.targetBody);
    }
    public void ChangeCharacterSprites(SplitCharacter chara, float fadeDuration, string formName, string bodyTarget)
    {
        SplitCharacter split = Characters.Find(x => x.NameText == chara.NameText);
        //If character is found but not shown, then make it show.
        if (split.splitCharacterStatus == SplitCharacterStatuses.SHOW)
        {
            split.SetExpressionConfig(formName);
            if (!string.IsNullOrEmpty(bodyTarget) && bodyTarget != split.BodyCharacterPart.partHolder.sprite.name)
            {
                split.CrossFadeBody(bodyTarget, fadeDuration);
            }
        }
        else
        {
            split.SetExpressionConfig(formName);
            split.SetBody(bodyTarget);
            split.FadeIn(fadeDuration);
            split.ChangeStatus(SplitCharacterStatuses.SHOW);
        }
    }
    public void SetSplitCharacterPosition(SplitCharacter chara, string posName)
    {
        SplitCharacter split = Characters.Find(x => x.NameText == chara.NameText);
        RectTransform targetPos = GetPosition(posName);
        SetCurrentPositionReference(posName, chara, split);
        split.transform.position = targetPos.position;
    }

    public RectTransform GetPosition(string pos)
    {
        return CurrentStage.GetPosition(pos);
    }

    public void RemoveCharacter(ShowSplitCharacterParams param)
    {
        SplitCharacter characterToRemove = GetCharacterOnStage(param.targetCharacter);
        if (characterToRemove != null)
        {
            characterToRemove.FadeOut(param.fadeDuration);
            SetCurrentPositionReference("", param.targetCharacter, characterToRemove);
            characterToRemove.ChangeStatus(SplitCharacterStatuses.HIDDEN);
        }
    }

    public void RemoveAllCharacters(float fadeSpeed = 0.1f)
    {
        foreach (SplitCharacter chara in Characters)
        {
            if (fadeSpeed > 0.0f)
            {
                chara.FadeOut(fadeSpeed);
            }
            else
            {
                chara.CollectiveSetAlpha(0f);
            }
            chara.ChangeStatus(SplitCharacterStatuses.HIDDEN);
        }
    }

    public SplitCharacter GetCharacterOnStage(SplitCharacter chara)
    {
        return GetCharacterOnStage(chara.NameText);
    }

    public SplitCharacter GetCharacterOnStage(string charaName)
    {
        if (CharacterExists(charaName))
        {
            return Characters.Find(x => x.NameText == charaName);
        }
        else
        {
            return null;
        }

    }

    public void ChangeCharacterEyeDirection(SplitCharacter chara, EyeDirections targetDirection)
    {
        SplitCharacter split = Characters.Find(x => x.NameText == chara.NameText);
        split.SetEyeDirection(targetDirection);
    }
    public void ChangeCharacterEmotes(ChangeEmoteParams param)
    {
        ChangeCharacterEmotes(param.targetCharacter, param.emoteConfig, param.mode);
    }

    public void ChangeCharacterEmotes(SplitCharacter chara, string[] emotes, EmoteMode mode)
    {
        SplitCharacter split = Characters.Find(x => x.NameText == chara.NameText);
        split.SetEmotes(emotes, (SplitCharacter.EmoteMode)mode);
    }

    public void ChangeCharacterSpriteConfig(ChangeBodyPartParam param)
    {
        ChangeCharacterSpriteConfig(param.TargetCharacter, param.Config);
    }

    public void ChangeCharacterSpriteConfig(SplitCharacter chara, PartConfig[] config)
    {
        SplitCharacter split = Characters.Find(x => x.NameText == chara.NameText);
        split.SetSpritePartsConfig(config);
    }

    public bool CharacterExists(SplitCharacter chara)
    {
        return CharacterExists(chara.NameText);
    }

    public bool CharacterExists(string charaName)
    {
        return Characters.Exists(x => x.NameText == charaName);
    }

    public void SetCurrentPositionReference(string pos, SplitCharacter chara, SplitCharacter stage_chara = null)
    {
        if (stage_chara == null)
        {
            stage_chara = GetCharacterOnStage(chara);
        }
        stage_chara.CurrentPosition = pos;
        chara.CurrentPosition = pos;
    }

    public string[] GetDefaultAngryMouths()
    {
        string[] letters = new string[0];
        if (defaultAngryMouthsConfig != null)
        {
            letters = defaultAngryMouthsConfig.text.Split('\n');
        }
        for (int i = 0; i < letters.Length; i++)
        {
            letters[i] = letters[i].Trim();
        }
        return letters;
    }
    public List<string> DefaultAngryMouthsList = new List<string>();
    public bool IsDefaultAngryMouth(string expressionName)
    {
        bool result = false;
        for (int i = 0; i < DefaultAngryMouthsList.Count; i++)
        {
            result = DefaultAngryMouthsList[i].Length > 0 && expressionName.Contains(DefaultAngryMouthsList[i]);
            if (result)
            {
                break;
            }
        }
        return result;
    }
}
#endif
#endif
