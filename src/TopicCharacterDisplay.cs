/*
 * Serializable per-character settings for the topics screen, holding the character's greeting
 * lines. LoadGreetings fills two lists, first-visit greetings and talk-again greetings, preferring
 * text from AssetService over the assigned TextAsset, and turns each non-blank line into a
 * GreetingSet. GetGreeting then picks a random entry that matches the story arc and passes its
 * condition. It reads the talk-again list once the character has been spoken to today.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TopicCharacterDisplay {

    [SerializeField]
    private Girls girlID;

    [SerializeField]
    private SplitCharacter characterObject;

    /// <summary>
    /// Expression used by the fallback greeting when no greeting matches.
    /// </summary>
    [SerializeField]
    private string defaulExpression = "smile";

    [SerializeField]
    private TextAsset greetingsText;

    [SerializeField]
    private TextAsset talkAgainText;

    [SerializeField]
    private string defultText = "";
    
    public string name = "";

    public List<GreetingSet> greetings = new List<GreetingSet>();
    public List<GreetingSet> talkAgainGreetings = new List<GreetingSet>();

    [SerializeField]
    private string talksRoot = "";

    public TopicCharacterDisplay() {

    }

    public Girls GirlID {
        get { return this.girlID; }

    }

    public SplitCharacter CharacterObject {
        get { return this.characterObject; }
    }

    public string DefaultExpression {
        get { return this.defaulExpression; }
    }
    /// <summary>
    /// An empty defultText falls back to name, so a character with only a name greets with it.
    /// </summary>
    public string DefaultText {
        get {
            if (!string.IsNullOrEmpty(this.defultText)) {
                return this.defultText;
            } else {
                return this.name;
            }
        }
    }

    public string TalksRoot {
        get { return this.talksRoot; }
    }

    public void LoadGreetings() {
        this.LoadNormalGreetings();
        this.LoadTalkAgainGreetings();
    }

    /// <summary>
    /// Only five girls have a file name, and any other value passes "" to the loader. External text
    /// wins over talkAgainText, and if both are empty the list stays cleared.
    /// </summary>
    private void LoadTalkAgainGreetings() {
        this.talkAgainGreetings.Clear();

        string filename = "";
        switch (this.GirlID) {
            case Girls.FARMER:
                filename = "amyGreetsAgain";
                break;
            case Girls.HANDMAIDEN:
                filename = "kamalaGreetsAgain";
                break;
            case Girls.NURSE:
                filename = "giselleGreetsAgain";
                break;
            case Girls.PRINCESS:
                filename = "beatriceGreetsAgain";
                break;
            case Girls.WARRIOR:
                filename = "velGreetsAgain";
                break;
        }

        string dataRaw = "";

        if (BELRENEXSingletonBase<AssetService>.Instance != null) {
            dataRaw = BELRENEXSingletonBase<AssetService>.Instance.TryLoadTextExternally(filename, AssetUse.GREETINGS);
        }

        if (string.IsNullOrEmpty(dataRaw) && this.talkAgainText != null) {
            dataRaw = this.talkAgainText.text;
        }

        if (!string.IsNullOrEmpty(dataRaw)) {
            this.ParseTalkAgainGreetings(dataRaw);
        }
    }

    private void LoadNormalGreetings() {
        this.greetings.Clear();

        string filename = "";
        switch (this.GirlID) {
            case Girls.FARMER:
                filename = "amyGreets";
                break;
            case Girls.HANDMAIDEN:
                filename = "kamalaGreets";
                break;
            case Girls.NURSE:
                filename = "giselleGreets";
                break;
            case Girls.PRINCESS:
                filename = "beatriceGreets";
                break;
            case Girls.WARRIOR:
                filename = "velGreets";
                break;
        }

        string dataRaw = "";

        if (BELRENEXSingletonBase<AssetService>.Instance != null) {
            dataRaw = BELRENEXSingletonBase<AssetService>.Instance.TryLoadTextExternally(filename, AssetUse.GREETINGS);
        }

        if (string.IsNullOrEmpty(dataRaw) && this.greetingsText != null) {
            dataRaw = this.greetingsText.text;
        }

        if (!string.IsNullOrEmpty(dataRaw)) {
            this.ParseGreetings(dataRaw);
        }
    }

    /// <summary>
    /// Starts from a fallback built from the default expression and text, which is returned when
    /// nothing matches. A sombre girl is searched at arc -1 first, and if no arc -1 greeting
    /// passes, the requested arc is searched again. For example, a sombre girl at arc 2 with no arc
    /// -1 lines gets an arc 2 greeting.
    /// </summary>
    public GreetingSet GetGreeting(int arc) {
        var r = new GreetingSet(this.DefaultExpression, this.DefaultText);
        GreetingSet[] usedGreet = null;
        int oldArc = arc;

        if(DataContainerBase<GirlsDataContainer>.Instance.GetGirl(this.GirlID).IsSombre) {
            arc = -1;
        }

        if (!this.HasAlreadyTalked()) {
            usedGreet = greetings.FindAll((x) => (x.ForArc == arc) && x.CheckCondition()).ToArray();
        } else {
            usedGreet = talkAgainGreetings.FindAll((x) => (x.ForArc == arc) && x.CheckCondition()).ToArray();
        }

        if (arc == -1 && usedGreet.Length == 0) {
            arc = oldArc;
            if (!this.HasAlreadyTalked()) {
                usedGreet = greetings.FindAll((x) => (x.ForArc == arc) && x.CheckCondition()).ToArray();
            } else {
                usedGreet = talkAgainGreetings.FindAll((x) => (x.ForArc == arc) && x.CheckCondition()).ToArray();
            }
        }

        if(usedGreet.Length != 0) {
            // Range excludes its upper bound, so result is always a valid index; a null entry
            // keeps the fallback.
            int result = UnityEngine.Random.Range(0, usedGreet.Length);
            if (result < usedGreet.Length && usedGreet[result] != null) {
                r = usedGreet[result];
            }
        }

        return r;
    }

    private bool HasAlreadyTalked() {
        return DataContainerBase<GirlsDataContainer>.Instance.GetGirl(this.GirlID).alreadySpokeToday;
    }

    /// <summary>
    /// Lines are split on '\n' and Trim is used only for the blank check, so each row reaches
    /// ConvertRow untrimmed.
    /// </summary>
    private void ParseGreetings(string dataRaw) {
        string[] splitData = dataRaw.Split('\n');

        // 0 index is the column titles.
        for (int i = 1; i < splitData.Length; i++) {
            if (string.IsNullOrEmpty(splitData[i].Trim())) {
                continue;
            }

            GreetingSet newGreet = new GreetingSet();
            newGreet.ConvertRow(splitData[i]);

            this.greetings.Add(newGreet);
        }
    }

    /// <summary>
    /// Unlike ParseGreetings this starts at index 0, so the talk-again source has no header row to
    /// skip.
    /// </summary>
    private void ParseTalkAgainGreetings(string dataRaw) {
        string[] splitData = dataRaw.Split('\n');

        for (int i = 0; i < splitData.Length; i++) {
            if (string.IsNullOrEmpty(splitData[i].Trim())) {
                continue;
            }

            GreetingSet newGreet = new GreetingSet();
            newGreet.ConvertRow(splitData[i]);

            this.talkAgainGreetings.Add(newGreet);
        }
    }
}
