/*
 * Drives a rest menu popup with three buttons: rest and save, rest only, and close. Init must be
 * called once the popup exists. It sets which buttons are interactable, stores optional extra
 * callbacks, binds Escape to Close through a child InputManager, and prompts the player in the
 * town's shared say dialogue. Each handler later hides that same dialogue and closes the top
 * popup. The rest paths also end the day through TownController, and the save variant passes true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

public class RestSelectionController : MonoBehaviour {

    private InputManager inpManager;

    [SerializeField]
    private Button m_restSaveButton;
    [SerializeField]
    private Button m_restButton;
    [SerializeField]
    private Button m_closeButton;

    /// <summary>
    /// These are optional callbacks set by Init, and null means nothing extra runs. The rest
    /// callbacks run after the day has ended, while the close callback runs before the dialogue is
    /// hidden.
    /// </summary>
    private UnityAction m_RestSaveExtraAction;
    private UnityAction m_RestExtraAction;
    private UnityAction m_CloseExtraAction;

    private void Start() {
        // Renders this popup's canvas through the camera held by PopupService.
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
    }

    /// <summary>
    /// Disabled buttons also get grey text; passing true only sets interactable and leaves the text
    /// colour as it is.
    /// </summary>
    public void Init(bool restSaveButtonInteractable = true, bool restButtonInteractable = true, bool closeButtonInteractable = true, UnityAction restSaveExtraAction = null, UnityAction restExtraAction = null, UnityAction closeExtraAction = null) {
        m_restSaveButton.interactable = restSaveButtonInteractable;
        if (!restSaveButtonInteractable) {
            m_restSaveButton.GetComponentInChildren<Text>().color = Color.gray;
        }

        m_restButton.interactable = restButtonInteractable;
        if (!restButtonInteractable) {
            m_restButton.GetComponentInChildren<Text>().color = Color.gray;
        }

        m_closeButton.interactable = closeButtonInteractable;
        if (!closeButtonInteractable) {
            m_closeButton.GetComponentInChildren<Text>().color = Color.gray;
        }

        m_RestSaveExtraAction = restSaveExtraAction;
        m_RestExtraAction = restExtraAction;
        m_CloseExtraAction = closeExtraAction;

        InitInputManager();

        // Reuses the town's single say dialogue as the prompt, with no character, leave button,
        // continue indicator or next mask, placed at the bottom; every handler below hides it
        // again.
        TownSayDialogue instance = TownController.Instance.townSayDialogue;
        instance.SetActive(true);
        instance.SetNullCharacter();
        instance.TownShowUI();
        instance.SetLeaveButton(false, null);
        instance.SetContinueIndicator(false);
        instance.SetNextMaskActive(false);
        instance.SetPosition(HelperSide.BOTTOM);
        instance.Say(LocalizationService.Instance.GetLocalizedText("whatDoText"), true, false, false, true, null, "", delegate () { }, 60f);
    }

    public void RestAndSave() {
        // During the FIRST_REST tutorial phase this closes the menu and dialogue and opens the
        // load popup in Save mode instead, so ProcessEndDay and the extra action do not run on
        // this path.
        if (TutorialManager.Instance.CurrentTutorialPhase == TUTORIAL_PHASES.FIRST_REST) {
            PopupService.Instance.CloseTopestPopup(false, true);
            TownSayDialogue instance = TownController.Instance.townSayDialogue;
            instance.TownHideUI();
            instance.SetActive(false);

            PopupService.Instance.ShowLoadGamePopup(SaveLoadType.Save);
        } else {
            RestAndSaveInternal();
        }
    }

    void RestAndSaveInternal() {
        // The popup closes first, then the day ends with true, then the extra callback runs, and
        // only then is the dialogue hidden.
        PopupService.Instance.CloseTopestPopup(false, true);
        TownController.Instance.ProcessEndDay(true);
        if (m_RestSaveExtraAction != null) {
            m_RestSaveExtraAction();
        }
        TownSayDialogue instance = TownController.Instance.townSayDialogue;
        instance.TownHideUI();
        instance.SetActive(false);
    }

    public void Rest() {
        // Nothing changes until the player confirms; the lambda then closes the top popup, ends
        // the day with false, runs the extra callback and hides the dialogue.
        PopupService.Instance.ShowConfirmationPopup(() => {
            PopupService.Instance.CloseTopestPopup(false, true);

            TownController.Instance.ProcessEndDay(false);
            if (m_RestExtraAction != null) {
                m_RestExtraAction();
            }

            TownSayDialogue instance = TownController.Instance.townSayDialogue;
            instance.TownHideUI();
            instance.SetActive(false);
        }, null, LocalizationService.Instance.GetLocalizedText("sleepText"), "", "", "");
    }

    public void Close() {
        // The close callback runs before the dialogue is hidden and the popup is closed, so it
        // still sees both open.
        if (m_CloseExtraAction != null) {
            m_CloseExtraAction();
        }
        TownSayDialogue instance = TownController.Instance.townSayDialogue;
        instance.TownHideUI();
        instance.SetActive(false);

        PopupService.Instance.CloseTopestPopup(false, true);
    }

    private void InitInputManager() {
        // Only a child InputManager is searched; if none is found an error is logged and Escape is
        // never bound to Close.
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null) {
            inpManager.Init(null, true);

            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
        } else Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
    }
}
