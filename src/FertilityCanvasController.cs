/*
 * Shows one character in a popup on her special day and either offers the player a yes/no choice
 * to ask her out or shows a refusal line that closes the popup. Init must run first. It finds the
 * display entry for the target, caches whether she can be asked out, and then builds the portrait,
 * the dialogue line and the choices panel, all from that one flag. When asking is allowed, the
 * panel's buttons lead on to PlayFertilityDayScene or Close. When it is not, finishing the
 * dialogue line closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

public class FertilityCanvasController : MonoBehaviour {

    /// <summary>
    /// Localization keys for the question, one picked at random when the target can be asked out.
    /// </summary>
    private string [] askOutQuestions = {
        "fertilityDay_4",
        "fertilityDay_5"
    };

    /// <summary>
    /// Localization keys used instead when the target cannot be asked out.
    /// </summary>
    private string[] cantAskOutText = {
        "fertilityDay_6",
        "fertilityDay_7",
        "fertilityDay_8"
    };

    public UnityEngine.UI.Text YesTxt;
    public UnityEngine.UI.Text NoTxt;

    public GameObject ChoicesPanel;

    public Transform CharaRoot;

    public List<FertilityDayCharacterDisplay> Characters = new List<FertilityDayCharacterDisplay>();

    [SerializeField]
    private Girls TargetGrill;
    private FertilityDayCharacterDisplay currentTarget;

    private bool CanAskOutTarget = true;

    [SerializeField]
    private InputManager inputManager;

    /// <summary>
    /// Characters must hold an entry whose TargetGirl equals targetChara, because currentTarget is
    /// read right after the lookup.
    /// </summary>
    public void Init(Girls targetChara) {
        this.GetComponent<UnityEngine.Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        this.TargetGrill = targetChara;
        this.currentTarget = this.Characters.Find((FertilityDayCharacterDisplay x) => {
            return x.TargetGirl == targetChara;
        });

        // The flag is read once here, and DisplayCharacter, DisplayMessage and DisplayChoices all
        // branch on this cached copy.
        this.CanAskOutTarget = this.currentTarget.CanAskOut;
        this.DisplayCharacter();
        this.DisplayMessage();
        this.DisplayChoices();

        this.inputManager.Init(null, true);

    }

    private void DisplayCharacter() {

        // Clones the configured character object under CharaRoot with worldPositionStays false, so
        // it takes local coordinates, and then centres it at the root.
        SplitCharacter temp = GameObject.Instantiate(this.currentTarget.CharacterObject.gameObject, this.CharaRoot, false).GetComponent<SplitCharacter>();
        temp.transform.localPosition = Vector3.zero;
        string exp = this.CanAskOutTarget ? this.currentTarget.defaultExpressionAskable : this.currentTarget.defaultExpressionDenied;
        temp.SetExpressionConfig(exp);
        temp.SetBody(0);
    }

    private void DisplayMessage() {
       
        TownController townController = BELRENEXSingletonBase<TownController>.Instance;
        TownSayDialogue townSayDialogue = townController.townSayDialogue;

        townSayDialogue.SetLeaveButton(false);
        townSayDialogue.SetPosition(HelperSide.BOTTOM);
        townSayDialogue.SetActive(isActive: true);
        townSayDialogue.SetNullCharacter();
        townSayDialogue.TownShowUI();
        townSayDialogue.SetContinueIndicator(true);

        townSayDialogue.SetNextMaskActive(!this.CanAskOutTarget);

        string[] choosenMsg = this.CanAskOutTarget ? this.askOutQuestions : this.cantAskOutText;
        // Integer Random.Range excludes its upper bound, so two question keys give index 0 or 1
        // and three refusal keys give 0 to 2.
        string messageKey = choosenMsg[UnityEngine.Random.Range(0, choosenMsg.Length)];

        string toDisplay = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(messageKey);
        // openChoices is empty because the choices panel activated by DisplayChoices carries the
        // next step; denied hides the dialogue and closes the popup.
        Action openChoices = () => { };
        Action denied = () => {
            townSayDialogue.TownHideUI();
            this.Close();
        };

        townSayDialogue.Say(toDisplay, true, true, false, true, null, "", this.CanAskOutTarget ? openChoices : denied);
    }

    private void DisplayChoices() {
        
        // The yes/no panel is visible only when asking out is allowed, so a refused target offers
        // no buttons.
        this.ChoicesPanel.SetActive(this.CanAskOutTarget);

        this.YesTxt.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("fertilityDay_9");
        this.NoTxt.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("fertilityDay_10");
    }

    public void PlayFertilityDayScene() {
        
        // FertilityDayScene is split on '/' and its first two parts are passed on, so a value such
        // as "a/b" loads scene "b" from "a" before switching to vnScene.
        string[] sceneDirSplit = this.currentTarget.FertilityDayScene.Split('/');
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(sceneDirSplit[0], sceneDirSplit[1], false, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null);
    }

    /// <summary>
    /// Closes the topmost popup and hides the town dialogue; the denied callback in DisplayMessage
    /// ends here too.
    /// </summary>
    public void Close() {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
        BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.TownHideUI();
    }

}
