/*
 * Runs the new-game popup where the player types a name and picks easy or normal difficulty. Init
 * receives a callback and maps Enter to submit, Escape to close, and Up or Down to swap
 * difficulty. Update keeps the field focused and enables OK only when the text contains something
 * other than spaces. SaveName opens a confirmation: confirming stores the name and runs the
 * callback, while cancelling re-enables the field. Close fades the main menu back in through
 * ActionSelectionScript.
 */
using ObriTro;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class EditCharacterName : MonoBehaviour
{
    private UnityEngine.Events.UnityAction callback;
    private InputManager inpManager;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private Button okButton, cancelButton;
    [SerializeField]
    private Toggle easyToggle, normalToggle;

    private bool isRename;
    private bool didResetSection;

    /// <summary>
    /// True while the confirmation is open. Close checks it, so Escape cannot close this popup
    /// underneath the confirmation.
    /// </summary>
    private bool hasPopup = false;

    /// <summary>
    /// Last text typed without a cancel. OnEndEdit writes it back, so a canceled edit leaves the
    /// previous text.
    /// </summary>
    private string currentText;

    void Update()
    {
        // Refocuses every frame so typing always goes into the field.
        if (!inputField.isFocused)
            inputField.ActivateInputField();

        if (inputField.text.Length == 0 || ConsistsOfWhiteSpace(inputField.text))
        {
            okButton.interactable = false;
            ChangeGraphicAlpha(okButton.GetComponent<Image>(), 0.4f);
            ChangeGraphicAlpha(okButton.GetComponentInChildren<Text>(), 0.4f);
        }
        else
        {
            okButton.interactable = true;
            ChangeGraphicAlpha(okButton.GetComponent<Image>(), 1f);
            ChangeGraphicAlpha(okButton.GetComponentInChildren<Text>(), 1f);
        }
    }

    /// <summary>
    /// Set up elements
    /// </summary>
    public void Init(UnityEngine.Events.UnityAction onNameChangedCallback)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

        callback = onNameChangedCallback;
        inpManager = GetComponent<InputManager>();

        if (inpManager != null)
        {
            // Clears the normal toggle's downward navigation target before Init builds navigation.
            inpManager.navButtons.Find(x => x.buttonObj == normalToggle.gameObject).objSelectDown.obj = null;
            inpManager.Init(null, true);
            inpManager.CallEnterCallback = true;

            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnEscapePressed, "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, OnSubmitPressed, "confirmText");

            // Disallowing switch-off keeps one toggle on, so OnToggleMode finds exactly one set.
            easyToggle.group.allowSwitchOff = false;
            inpManager.navProfile = new NavStartProfile();

            inpManager.AssignFunctions(KBKeyTypes.OnUpArrowKeyPressed, JuggleModeToggle, "select mode");
            inpManager.AssignFunctions(KBKeyTypes.OnDownArrowKeyPressed, JuggleModeToggle, "select mode");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }

        // Applies whichever difficulty toggle is already on when the popup opens.
        OnToggleMode();
    }

    private void OnSubmitPressed()
    {
        SaveName();
    }

    private void OnEscapePressed()
    {
        Close();
    }

    public void SaveName()
    {
        if (inputField.text.Length > 0 && !ConsistsOfWhiteSpace(inputField.text))
        {
            hasPopup = true;
            inputField.enabled = false;
            string newName = inputField.text;
            // The name is copied before the popup opens, so the confirmed value is stored. The
            // callback runs only after the name is set.
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(() => { DataContainerBase<PlayerDataContainer>.Instance.SquireName = newName; if (callback != null) callback(); }, ClosePopup, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("yourNameText") + " " + inputField.text + "." + Environment.NewLine + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("proceedText"));
        }
    }

    public void Close()
    {
        if (!hasPopup)
        {
            // Does nothing while the menu is mid-fade, so two fades never overlap.
            ActionSelectionScript optionsScript = FindObjectOfType<ActionSelectionScript>();

            if (!optionsScript.isFading)
            {
                optionsScript.TweenFadeMainUI(true);

                BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
            }
        }
    }

    private void ClosePopup()
    {
        inputField.enabled = true;
        hasPopup = false;
    }

    public void OnValueChanged()
    {
        if (!inputField.wasCanceled)
            currentText = inputField.text;
    }

    public void JuggleModeToggle()
    {
        // Turns on whichever toggle is off; the shared toggle group then switches the other one
        // off.
        if (easyToggle.isOn)
            normalToggle.isOn = true;
        else if (normalToggle.isOn)
            easyToggle.isOn = true;
    }

    public void OnToggleMode()
    {
        // Sets difficulty only when exactly one toggle is on; otherwise the current difficulty is
        // kept.
        if (easyToggle.isOn && !normalToggle.isOn)
            DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty = DIFFICULTIES.EASY;
        else if (normalToggle.isOn && !easyToggle.isOn)
            DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty = DIFFICULTIES.NORMAL;
    }

    public void OnEndEdit()
    {
        inputField.text = currentText;
    }

    public void OnSelect()
    {
        StartCoroutine(DisableInputHighlight());
    }

    private IEnumerator DisableInputHighlight()
    {
        // Hides the selection colour for one frame while the caret moves to the end, so focusing
        // the field does not show its text selected.
        Color origSelectColor = inputField.selectionColor;
        inputField.selectionColor = Color.clear;

        yield return new WaitForEndOfFrame();

        inputField.MoveTextEnd(false);

        inputField.selectionColor = origSelectColor;
    }

    public bool ConsistsOfWhiteSpace(string s)
    {
        // True only if every character is ' ', and an empty string also returns true. Tabs and
        // other whitespace count as content.
        foreach (char c in s.ToCharArray())
        {
            if (c != ' ')
                return false;
        }

        return true;
    }

    private void ChangeGraphicAlpha(MaskableGraphic asset, float alpha)
    {
        // Changes only alpha, keeping the colour's red, green and blue.
        Color temp = asset.color;

        temp.a = alpha;

        asset.color = temp;
    }
}
