/*
 * Builds a layered portrait from named CharacterPart children attached to a body part, and
 * switches their sprites by named expressions. Expressions come from JSON through
 * ParseExpressionText, either from the asset service or from configFile, or are added row by row
 * with AddExpression. SetExpressionConfig then shows, hides and re-sprites every part, and finally
 * reapplies the eye direction and the blink setup. Emotes are applied to a copy of the current
 * set. Fades go through a root CanvasGroup, and blinking is a coroutine that plays a clip
 * registered as "Poi".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fungus;
using UnityEngine.UI;
using UnityEngine.Serialization;
using JsonFx.Json;
using System.Linq;
using TMPro;

/// <summary>
/// The main split character class
/// We use a combination of parts to render a character
/// The body serves as the base of the whole character so it should have a set anchor of left bottom
/// </summary>
public class SplitCharacter : Character
{
    /// <summary>
    /// Asset folder passed to each EyeObject for loading directional eye sprites.
    /// </summary>
    [SerializeField] public string CharacterPartRoot;
    [SerializeField] protected GameObject expressionsRoot;
    [SerializeField] protected GameObject bodyObject;
    /// <summary>
    /// Only the asset's name is needed when the expression JSON comes from the asset service; its
    /// own text is the fallback.
    /// </summary>
    [SerializeField] public TextAsset configFile; //mostly for reference; use actual file on the other one
    [SerializeField] public List<ExpressionSet> Expressions = new List<ExpressionSet>();
    [SerializeField] public List<CharacterPart> characterParts = new List<CharacterPart>();
    [SerializeField] public List<EyeObject> eyes = new List<EyeObject>();
    /// <summary>
    /// Kept so that RefreshEyeDirection can reapply the direction after every expression change.
    /// </summary>
    [SerializeField] protected EyeDirections currentEyeDirection;
    [SerializeField] SplitCharacterStatuses _splitCharacterStatus = SplitCharacterStatuses.HIDDEN;
    /// <summary>
    /// Base expression name; after an emote it excludes the four-digit suffix of the copied set's
    /// name.
    /// </summary>
    string currentExpression = "";
    public string CurrentPosition = "";
    /// <summary>
    /// Last set applied, possibly an emote copy. SetEmotes copies from it, so an expression must be
    /// applied first.
    /// </summary>
    ExpressionSet currentExpressionSet;
    /// <summary>
    /// Emote list from the last emote add, or empty after a removal.
    /// </summary>
    string[] emoteStrings = new string[0];
    protected CanvasGroup canvasGroup;
    public ExpressionSet CurrentExpressionSet { get{return currentExpressionSet;}}
    public string[] EmoteStrings { get { return emoteStrings; } }
    public string CurrentExpression
    {
        get
        {
            return currentExpression;
        }
    }
    public GameObject ExpressionRoot{get
        {
            return expressionsRoot;
        }
    }
    public GameObject BodyObject{get{
            return bodyObject;
        }
    }
    bool isInitialized;
    CharacterPart bodyCharacterPart;
    public CharacterPart BodyCharacterPart
    {
        get
        {
            // Cached on first use: the CharacterPart on the first child of bodyObject.
            if(bodyCharacterPart == null)
            {
                bodyCharacterPart = GetCharacterPartFromBody(BodyObject);
            }
            return bodyCharacterPart;
        }
    }
    public SplitCharacterStatuses splitCharacterStatus { get { return _splitCharacterStatus; } }

    public void CollectiveSetAlpha(float a)
    {
        // The root CanvasGroup, fetched in OnEnable, fades every part at once.
        canvasGroup.alpha = a;
    }

    protected override void OnEnable()
    {
        // Only the first enable loads expressions and eyes; later enables just restart the blink
        // loop.
        if (isInitialized)
        {
            if (animationComponent != null)
            {
                StartCoroutine(blinkTimingTask());
            }
            return;
        }
        isInitialized = true;
        blinkHandler = GetComponentInChildren<SplitCharacterBlinkHandler>();
        canvasGroup = GetComponent<CanvasGroup>();
        animationComponent = GetComponent<Animation>();
        if (animationComponent != null)
        {
            StartCoroutine(blinkTimingTask());
        }
        // Passing false tries the asset service before configFile. Parsing also links every part
        // to the body holder.
        GetSpriteParts(false);
        GetEyeParts();
    }

    private void GetEyeParts()
    {
        eyes.Clear();
        // Eyes are the parts named "leye" or "reye" in any case; all other parts are skipped.
        for (var i = 0; i < characterParts.Count; i++)
        {
            if (characterParts[i].gameObject.name.ToLower().Equals("leye"))
            {
                var eyeObject = new EyeObject(EyePos.LEFT, characterParts[i], CharacterPartRoot);
                eyes.Add(eyeObject);
            }
            if (characterParts[i].gameObject.name.ToLower().Equals("reye"))
            {
                var eyeObject = new EyeObject(EyePos.RIGHT, characterParts[i], CharacterPartRoot);
                eyes.Add(eyeObject);
            }
        }
    }
    void DupeAndFadePart(GameObject targetObj, float duration)
    {
        // The clone keeps the old sprite and takes the original's sibling index. This pushes the
        // original one slot later, so the original draws above the clone. The clone fades through
        // its own CanvasGroup and is destroyed when it reaches 0.
        var dupePart = Instantiate<GameObject>(targetObj, targetObj.transform.parent);
        GetCharacterPartFromBody(dupePart).ParentBodyPart = BodyCharacterPart.partHolder;
        dupePart.transform.SetSiblingIndex(targetObj.transform.GetSiblingIndex());
        LeanTween.value(dupePart, 1, 0, duration).setOnUpdate((v) =>
        {
            dupePart.GetComponent<CanvasGroup>().alpha = v;
        }).setOnComplete(() => { 
            Destroy(dupePart);
        });
    }

    public void CrossFadeBody(string targetBody, float duration)
    {
        // Order of the crossfade: the clone fades out with the old body while the real body is
        // hidden, given the new sprite, and then faded in over the same duration.
        DupeAndFadePart(BodyObject, duration);
        BodyObject.GetComponent<CanvasGroup>().alpha = 0;
        SetBody(targetBody);
        LeanTween.value(BodyObject, 0, 1, duration).setOnUpdate((v) =>
        {
            BodyObject.GetComponent<CanvasGroup>().alpha = v;
        });
    }

    IEnumerator fadeInTask;

    public void FadeIn(float duration)
    {
        // A running fade-in is stopped so that two coroutines don't both write alpha.
        if (fadeInTask != null)
        {
            StopCoroutine(fadeInTask);
        }
        fadeInTask = FadeInTask(CollectiveSetAlpha, duration);
        StartCoroutine(fadeInTask);
    }

    IEnumerator FadeInTask(Action<float> callOnUpdate, float time)
    {
        float val = 0f;
        var t = 0f;
        // Alpha is t/time. With time 0.5 and 0.02 s frames it passes 0, 0.04 and so on, and stops
        // after a call where t/time ≥ 1, about 26 frames. Frames of 0.1 s or longer add no time,
        // so a hitch doesn't skip part of the fade.
        while (val < 1)
        {
            val = t / time;
            callOnUpdate(val);
            if (Time.deltaTime < .1f)
            {
                t += Time.deltaTime;
            }
            yield return null;
        }
        // Cleared so that FadeIn and FadeOut see no fade-in as running.
        fadeInTask = null;
    }

    public void FadeOut(float duration)
    {
        if (fadeInTask != null)
        {
            StopCoroutine(fadeInTask);
        }
        // Starts from full alpha, dropping any partial fade-in, then tweens down to 0.
        CollectiveSetAlpha(1);
        LeanTween.value(gameObject, CollectiveSetAlpha, 1, 0, duration);
    }

    public void ChangeStatus(SplitCharacterStatuses newStatus)
    {
        _splitCharacterStatus = newStatus;
    }

    public CharacterPart[] GetParts()
    {
        return gameObject.GetComponentsInChildren<CharacterPart>();
    }

    public void SetBody(int index)
    {
        // Index into the body's partSprites; SetBody(0) picks the first listed body.
        SetBody(BodyCharacterPart.partSprites[index].PartName);
    }

    public void SetBody(string targetBody, CharacterPart bodyPart=null)
    {
        if (bodyPart == null)
        {
            bodyPart = BodyCharacterPart;
        }
        bodyPart.SetSprite(targetBody);
    }

    public void SetDefaultExpression()
    {
        SetExpressionConfig(this.Expressions[0]);
    }

    public void SetExpressionConfig(string exp)
    {
        // An unknown name gives null, which the ExpressionSet overload turns into the first
        // expression.
        SetExpressionConfig(this.Expressions.Find(x=>x.ExpressionName == exp));
    }

    public void SetExpressionConfig(int index)
    {
        SetExpressionConfig(this.Expressions[index]);
    }

    public string[] GetExpressionsNames()
    {
        string[] expNames = new string[Expressions.Count];
        for (var i = 0; i < expNames.Length; i++)
        {
            expNames[i] = Expressions[i].ExpressionName;
        }
        return expNames;
    }

    public int GetBodyIndex(string bodyName)
    {
        // Only the input is trimmed, and the match is exact and case-sensitive; -1 means no body
        // has that name.
        var index = -1;//also an error fallback
        bodyName = bodyName.Trim();
        var bodyNames = GetBodyNames();
        for (var i = 0; i < bodyNames.Length; i++)
        {
            if (bodyNames[i].Equals(bodyName))
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public string[] GetBodyNames()
    {
        var bodyObj = this.BodyCharacterPart;
        string[] bodyNames = new string[bodyObj.partSprites.Length];
        for (var i = 0; i < bodyNames.Length; i++)
        {
            bodyNames[i] = bodyObj.partSprites[i].PartName;
        }
        return bodyNames;
    }

    //Should take in an eye direction to know which eye to look at
    public void SetEyeDirection(EyeDirections targetEyeDirection)
    {
        // Stored first so that later expression changes keep the direction.
        currentEyeDirection = targetEyeDirection;
        RefreshEyeDirection();
    }

    public void RefreshEyeDirection()
    {
        foreach (var eyeObject in eyes)
        {
            eyeObject.SetDirection(currentEyeDirection);
        }
        // Eye sprites may have changed, so the blink clip is rebuilt when an Animation component
        // exists.
        if(animationComponent != null)
        {
            RefreshAutoBlink();
        }
    }

    public void SetSpritePartsConfig(PartConfig[] configsToSet)
    {
        for (var i = 0; i < configsToSet.Length; i++)
        {
            // Names compare case-insensitively after trimming. Unlike SetExpressionConfig, parts
            // not listed here are left as they are.
            var characterPart = characterParts.Find(x => x.gameObject.name.ToLower().Trim() == configsToSet[i].PartName.ToLower().Trim());
            if (characterPart != null)
            {
                characterPart.Show();
                Debug.Log("Setting part " + configsToSet[i].PartName + " to " + configsToSet[i].PartSprite);
                characterPart.SetSprite(configsToSet[i].PartSprite);
            }
            else
            {
                Debug.LogWarning("No part " + configsToSet[i].PartName + " found for " + this.gameObject.name);
            }
        }
    }

    public void SetExpressionConfig(ExpressionSet toSet, bool fromEmote = false)
    {    
        // Null, as from a failed name lookup, falls back to the first expression, so Expressions
        // must not be empty.
        if(toSet == null)
        {
            toSet = this.Expressions[0];
        }
        if (fromEmote)
        {
            // Drops the four digits CopyConfig appended, giving back the base name.
            currentExpression = toSet.ExpressionName.Substring(0, toSet.ExpressionName.Length - 4);

        }
        else
        {
            currentExpression = toSet.ExpressionName;
        }
        currentExpressionSet = toSet;

        for (var i = 0; i < this.characterParts.Count; i++)
        {
            // Part names are matched case-insensitively against the parts' GameObject names.
            var hasConfig = toSet.Config.Exists(x => x.PartName.ToLower() == this.characterParts[i].gameObject.name.ToLower());
            if (hasConfig)
            {
                var config = toSet.Config.Find(x => x.PartName.ToLower() == this.characterParts[i].gameObject.name.ToLower());
                this.characterParts[i].Show();
                // Emote parts are only shown, with their sprite untouched; ordinary parts take the
                // configured sprite.
                if(!(this.characterParts[i] is CharacterEmote) && this.characterParts[i].name.ToLower() != "body")
                {
                    this.characterParts[i].SetSprite(config.PartSprite);
                }
                else if(this.characterParts[i].name.ToLower() == "body")
                {
					// The body keeps its sprite unless it has none, in which case it gets the
					// first body sprite.
					if (bodyCharacterPart == null) {
						bodyCharacterPart = GetCharacterPartFromBody (BodyObject);
					}

					if (bodyCharacterPart != null && string.IsNullOrEmpty (bodyCharacterPart.CurrentPartSpriteName)) {
						SetBody (0);
					}
                }
            }
            else if (!this.characterParts[i].AlwaysShowing)
            {
                // Parts missing from the set are hidden unless they are AlwaysShowing.
                this.characterParts[i].Hide();
            }
            // AlwaysShowing parts are shown whatever the set says.
            if (this.characterParts[i].AlwaysShowing)
            {
                this.characterParts[i].Show();
            }
        }
        // Runs last because the eye suffix is built from the eye sprites just set.
        RefreshEyeDirection();
    }

    public void RefreshAutoBlink()
    {
        if (blinkHandler != null)
        {
            // The handler decides whether blinking is possible. If so, its clip is rebuilt and
            // registered as "Poi" for blinkTimingTask; otherwise playback stops.
            WillBlink = blinkHandler.CheckBlinkValid();
            if (WillBlink)
            {
                blinkHandler.CreateBlinkAnimationClip();
                AddAndPlayAnimation(blinkHandler.blinkAnimClip);
            }
            else
            {
                RemoveAndStopAnimation();
            }
        }
    }

    public int GetExpressionIndex(string exp, bool fromEditor = false)
    {
        exp = exp.Trim();
        // Before any expression is applied this returns -1, except for editor calls. Otherwise it
        // gives the exact-name index, or -1 if there is none.
        if (string.IsNullOrEmpty(CurrentExpression) && !fromEditor)
        {
            return -1;
        }
        return Expressions.FindIndex(x => x.ExpressionName == exp);
    }

    public string GetBodyStringByIndex(int index)
    {
        return this.BodyCharacterPart.partSprites[index].PartName;
    }

    public CharacterPart GetCharacterPartFromBody(GameObject body)
    {
        // Assumes the body's CharacterPart sits on its first child.
        return body.transform.GetChild(0).GetComponent<CharacterPart>();
    }

    public void GetSpriteParts(bool getInternally = true)
    {
        // Passing true parses configFile's own text.
        if (getInternally)
        {
            ParseExpressionText(configFile.text);
        }
        else
        {
            // The asset service is asked for the file by configFile's name. An empty result falls
            // back to the recursive call with the default argument, which parses configFile.text.
            var text = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset("",configFile.name,false,AssetUse.EXPRESSION);
            if (!string.IsNullOrEmpty(text))
            {
                Debug.Log("Parsing with " + text);
                ParseExpressionText(text);
            }
            else
            {
                GetSpriteParts();//fall back
            }
        }
    }

    /// <summary>
    /// Parses a downloaded expression file and logs the expression count before and after.
    /// </summary>
    void AfterExpressionLoad(WWW loader)
    {
        Debug.Log(Expressions.Count.ToString()+" Parsing custom configs in " + configFile.name);
        ParseExpressionText(loader.text);
        Debug.Log("New expression count " + configFile.name + " " + Expressions.Count);
    }

    void ParseExpressionText(string txtToParse)
    {
        // The text must be a JSON object of expression objects. For example,
        // {"Happy":{"Mouth":"m1","TalkMode":"angry"}} gives a set Happy with one Mouth part and
        // ANGRY mode. Each inner value goes through AddConfig as a string.
        var jsonDeserializedExpressions = JsonReader.Deserialize<Dictionary<string, object>>(txtToParse);

        if (jsonDeserializedExpressions != null && jsonDeserializedExpressions.Count > 0)
        {
            string[] expressionNames = new string[jsonDeserializedExpressions.Count];
            jsonDeserializedExpressions.Keys.CopyTo(expressionNames, 0);
            // The list is replaced only when the parse gives at least one expression; an empty
            // object keeps the old ones.
            Expressions.Clear();
            foreach (var expName in expressionNames)
            {
                var _parse = (jsonDeserializedExpressions[expName] as Dictionary<string, object>);
                string[] items = new string[_parse.Count];
                _parse.Keys.CopyTo(items, 0);

                var exp = new ExpressionSet(expName);

                foreach (var item in items)
                {
                    exp.AddConfig(item, _parse[item] as string);
                }
                Expressions.Add(exp);
            }
        }
        // Runs even after an empty parse. Every part except the body is attached to the body's
        // sprite holder, and each part gets a reference back to this character.
        foreach (CharacterPart part in characterParts)
        {
            if (part != this.BodyCharacterPart)
            {
                part.ParentBodyPart = this.BodyCharacterPart.partHolder;
            }
            part.splitCharacter = this;
        }
    }

    public void ForceDim(bool dimmed)
    {
        // Applies at once to every Image below this object, using the first active stage's dim
        // color, or white to undim.
        State.dimmed = dimmed;
        var color = dimmed ? Stage.ActiveStages[0].DimColor : Color.white;
        var _duration = Stage.ActiveStages[0].FadeDuration;

        var graphics = base.GetComponentsInChildren<Image>();
        foreach (Image c in graphics){
            c.color = color;
        }
    }

    public void SetDimmed(bool dimmed)
    {

        // A repeated call with the same state does nothing, so no tween restarts.
        if (State.dimmed == dimmed)
        {
            return;
        }
        
        State.dimmed = dimmed;
        Debug.Log("At split " + dimmed.ToString());
        var color = dimmed ? Stage.ActiveStages[0].DimColor : Color.white;
        var _duration = Stage.ActiveStages[0].FadeDuration;
        // Only the body holder's color is tweened, over the stage's fade duration and ease.
        LeanTween.color(this.BodyCharacterPart.partHolder.rectTransform, color, _duration).setEase(Stage.ActiveStages[0].FadeEaseType);
    }

    public enum EmoteMode
    {
        SHOW = 0,
        HIDE,
        TOGGLE

    }

    public void SetEmotes(string[] emotes, EmoteMode mode = EmoteMode.SHOW)
    {
        // Emotes act on a copy, so the entry in Expressions is not changed. The copy is applied
        // with fromEmote so that CurrentExpression keeps the base name.
        ExpressionSet newSet = new ExpressionSet("New Set");
        newSet.CopyConfig(currentExpressionSet);
        switch (mode)
        {

            case EmoteMode.SHOW:
                OnEmotes(ref newSet, emotes);				
                break;
            case EmoteMode.HIDE:
                OffEmotes(ref newSet, emotes);				
                break;
            case EmoteMode.TOGGLE:
                ToggleEmotes(ref newSet, emotes);				
                break;

        }

        this.SetExpressionConfig(newSet, true);
    }

    public void ToggleEmotes(ref ExpressionSet toSet, string[] emotes){
        // Each emote is added with an empty sprite if missing, or removed if present. emoteStrings
        // reflects only the last emote handled: it is set to the whole array on an add and emptied
        // on a removal.
        for (var i = 0; i < emotes.Length; i++)
        {
            if (!toSet.Config.Exists(x => x.PartName.ToLower() == emotes[i].ToLower()))
            {
                emoteStrings = emotes;
                toSet.AddConfig(emotes[i], "");
            }
            else
            {
                emoteStrings = new string[0];
                toSet.RemoveConfig(emotes[i]);
            }
        }
    }

    public void OnEmotes(ref ExpressionSet toSet, string[] emotes){
        for (var i = 0; i < emotes.Length; i++)
        {
            // Only missing emotes are added, with an empty sprite, so SetExpressionConfig shows
            // the emote part without re-spriting it.
            if (!toSet.Config.Exists(x => x.PartName.ToLower() == emotes[i].ToLower()))
            {
                emoteStrings = emotes;
                toSet.AddConfig(emotes[i], "");
            }
        }
    }

    public void OffEmotes(ref ExpressionSet toSet, string[] emotes){
        for (var i = 0; i < emotes.Length; i++)
        {
            // Only emotes that are present are removed; emoteStrings is cleared on any removal.
            if (toSet.Config.Exists(x => x.PartName.ToLower() == emotes[i].ToLower()))
            {
                emoteStrings = new string[0];
                toSet.RemoveConfig(emotes[i]);
            }
        }
    }

    public void AddExpression(string[] toAdd)
    {
        // Row layout: index 0 unused, 1 name, 2 and 3 left and right brow, 4 and 5 left and right
        // eye, 6 mouth, 7 optional bangs. Emotes run from 8 up to the first empty cell. At least
        // eight cells are read.
        string expressionName = toAdd[1];
        string leftBrow = toAdd[2];
        string rightBrow = toAdd[3];
        string leftEye = toAdd[4];
        string rightEye = toAdd[5];
        string mouth = toAdd[6];
        string bangs = "";
        if (!string.IsNullOrEmpty(toAdd[7]))
        {
            bangs = toAdd[7];
        }
        List<string> emotes = new List<string>();
        for (var i = 8; i < toAdd.Length; i++)
        {
            if (string.IsNullOrEmpty(toAdd[i]))
            {
                break;
            }

            emotes.Add(toAdd[i]);
        }
        var exp = new ExpressionSet(expressionName);
        // Body gets an empty sprite so the expression shows the body without re-spriting it.
        exp.AddConfig("Body", "");
        exp.AddConfig("LBrow", leftBrow);
        exp.AddConfig("RBrow", rightBrow);
        exp.AddConfig("REye", rightEye);
        exp.AddConfig("LEye", leftEye);
        exp.AddConfig("Mouth", mouth);
        if (!string.IsNullOrEmpty(bangs))
        {
            exp.AddConfig("Bangs", bangs);
        }
        for (var i = 0; i < emotes.Count; i++)
        {
            exp.AddConfig(emotes[i], "");
        }

        // An existing expression with the same name is replaced at its index; otherwise the new
        // one is appended.
        if (Expressions.Exists(x => x.ExpressionName.Equals(expressionName)))
        {
            var i = Expressions.FindIndex(x => x.ExpressionName.Equals(expressionName));
            Expressions[i] = exp;
        }
        else
        {
            Expressions.Add(exp);
        }
    }

    private Animation animationComponent;

    bool WillBlink;

    public void AddAndPlayAnimation(AnimationClip clip)
    {
        // Only registers the clip as "Poi"; blinkTimingTask is what plays it.
        animationComponent.AddClip(clip, "Poi");
    }

    public void RemoveAndStopAnimation()
    {
        animationComponent.Stop();
    }
    public void LoadEyeSpriteL(string nano)
    {
        blinkHandler.LoadEyeSpriteL(nano);
    }
    public void LoadEyeSpriteR(string nano)
    {
        blinkHandler.LoadEyeSpriteR(nano);
    }
    IEnumerator blinkTimingTask()
    {
        while (true)
        {
            
            // Waits a random 2.55 to 5 seconds between blinks. It plays only when a "Poi" clip
            // exists and blinking is enabled, and the loop never ends on its own.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2.55f, 5f));
            if (animationComponent != null)
            {
                if (animationComponent.GetClip("Poi") != null)
                {
                    if (WillBlink)
                    {
                        animationComponent.Play("Poi");
                    }
                }

            }
        }
    }

    public void BlinkDone()
    {
    }

    private SplitCharacterBlinkHandler blinkHandler;

    SplitCharacterMouthMoveHandler mouthHandler;

    public void UpdateSpeakingMouth(int mouthIndex)
    {
        // The handler is searched for among children until found; with none, the call does
        // nothing.
        if(mouthHandler == null)
        {
            mouthHandler = GetComponentInChildren<SplitCharacterMouthMoveHandler>();
        }
        if(mouthHandler != null)
        {
            mouthHandler.UpdateMouth(mouthIndex);
        }
    }

    public string ExportSpriteData(string expressionName)
    {
        // Writes one JSON member in the form ParseExpressionText reads, e.g. "Smile" : {\n"Body" :
        // "b1",\n"Mouth" : ""\n}. A part with no holder or sprite gets an empty string. The member
        // must be wrapped in braces to parse on its own.
        string text = "\"" + expressionName + "\" : {\n";
        CharacterPart[] parts = this.GetParts();
        for (var i = 0; i < parts.Length; i++)
        {
            if (parts[i].partHolder != null && parts[i].partHolder.sprite != null)
            {
                text += "\"" + parts[i].gameObject.name + "\" : \"" + parts[i].partHolder.sprite.name + "\"";
            }
            else
            {
                text += "\"" + parts[i].gameObject.name + "\" : \"\"";
            }
            if (i < parts.Length - 1)
            {
                text += ",\n";
            }

        }
        text += "\n}";
        return text;
    }

    public void RefreshCharacterPosition()
    {
        // Snaps to the stage transform named by CurrentPosition, without tweening. An unknown name
        // logs an error and leaves the character where it is.
        var positionObject = SplitCharacterController.Instance.CurrentStage.GetPosition(CurrentPosition);
        if (positionObject == null)
        {
            Debug.LogError("No position: " + CurrentPosition);
            return;
        }
        gameObject.transform.position = positionObject.position;
    }
}
