/*
 * Shows a three-step cursor tutorial for Switch controllers. Init picks the step list for a full
 * controller or a single Joy-Con and subscribes NextPhase and PrevPhase to the hover events.
 * Update then moves between the appear and move steps as the cursor shows or hides, and hovering
 * in or out switches between the click and move steps. UpdateContent draws the step indexed by the
 * current phase, so Init must run before Update reads cursorScript.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;
using UnityEngine.UI;
using ObriTro;

public class SwitchBessyTutorial : MonoBehaviour
{
    [SerializeField]
    private Text stepNoText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Image hintImage;

    public List<BessyTutorialObject> switchFullBessyTutorial;
    public List<BessyTutorialObject> switchSingleBessyTutorial;

    private BessyTutPhases currentPhase;
    private List<BessyTutorialObject> currentTutorial;
    private PlayerAction firstTrigger;
    private ConsoleInputManager cursorScript;

    /// <summary>
    /// The values double as step indexes, so each tutorial list needs at least three entries in
    /// this order.
    /// </summary>
    private enum BessyTutPhases
    {
        CURSOR_APPEAR,
        CURSOR_MOVE,
        CURSOR_CLICK
    }

    public delegate void OnHoverInBessyTutorialHandler();
    public event OnHoverInBessyTutorialHandler OnHoverInBessyTutorial;

    public delegate void OnHoverOutBessyTutorialHandler();
    public event OnHoverOutBessyTutorialHandler OnHoverOutBessyTutorial;

    private void Update()
    {
        if (cursorScript.IsCursorOn)
        {
            // Only CURSOR_APPEAR passes this test, so a visible cursor advances appear to move but
            // leaves the click step set by hover in place.
            if(currentPhase != BessyTutPhases.CURSOR_MOVE && currentPhase <= BessyTutPhases.CURSOR_MOVE)
            {
                currentPhase = BessyTutPhases.CURSOR_MOVE;
                UpdateContent();
            }
        }
        else
        {
            // A hidden cursor sends any later step back to appear.
            if (currentPhase != BessyTutPhases.CURSOR_APPEAR)
            {
                currentPhase = BessyTutPhases.CURSOR_APPEAR;
                UpdateContent();
            }
        }
    }

    public void Init()
    {
		GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        cursorScript = BELRENEXSingletonBase<ConsoleInputManager>.Instance;

        // Other input devices and controller types leave the tutorial list and the hover
        // subscriptions unset.
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            // Setup tutorial based on connected Bluetooth Device
            if(BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType() == ControllerType.NintendoFull)
            {
                currentTutorial = switchFullBessyTutorial;
                firstTrigger = BELRENEXSingletonBase<InputService>.Instance.InControlActions.RTriggerButtonAction;
                OnHoverInBessyTutorial += new OnHoverInBessyTutorialHandler(NextPhase);
                OnHoverOutBessyTutorial += new OnHoverOutBessyTutorialHandler(PrevPhase);
                ResetPhases();
            }
            else if(BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType() == ControllerType.NintendoJoyconLeft
                || BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType() == ControllerType.NintendoJoyconRight)
            {
                currentTutorial = switchSingleBessyTutorial;
                firstTrigger = BELRENEXSingletonBase<InputService>.Instance.InControlActions.RBumperButtonAction;
                OnHoverInBessyTutorial += new OnHoverInBessyTutorialHandler(NextPhase);
                OnHoverOutBessyTutorial += new OnHoverOutBessyTutorialHandler(PrevPhase);
                ResetPhases();
            }
        }
    }

    /// <summary>
    /// Removing a new delegate built from the same method and instance detaches the earlier
    /// subscription, since delegates compare by target and method.
    /// </summary>
    private void OnDestroy()
    {
        OnHoverInBessyTutorial -= new OnHoverInBessyTutorialHandler(NextPhase);
        OnHoverOutBessyTutorial -= new OnHoverOutBessyTutorialHandler(PrevPhase);
    }

    public void RefreshTutorial()
    {
        // Unsubscribing first keeps the Init call from adding NextPhase and PrevPhase a second
        // time.
        OnDestroy();
        Init();
    }

    private void ResetPhases()
    {
        currentPhase = BessyTutPhases.CURSOR_APPEAR;
        UpdateContent();
    }

    public void NextPhase()
    {
        currentPhase = BessyTutPhases.CURSOR_CLICK;
        UpdateContent();
    }

    public void PrevPhase()
    {
        currentPhase = BessyTutPhases.CURSOR_MOVE;
        UpdateContent();
    }

    private void UpdateContent()
    {
        // Shows the phase as a 1-based step; for example, CURSOR_MOVE (1) gives the localized step
        // label followed by 2.
        stepNoText.text = string.Format("{0} {1}",BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("switchStepText"), ((int)currentPhase + 1));
        // description holds a localization key, not display text.
        descriptionText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(currentTutorial[(int)currentPhase].description);

        // The hint image is switched on at the first content update if it was inactive.
        if (!hintImage.gameObject.activeSelf)
        {
            hintImage.gameObject.SetActive(true);
        }

        hintImage.sprite = currentTutorial[(int)currentPhase].hintImage;
	}

	public void Close()
	{
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
    }
}

/// <summary>
/// One tutorial step: a localization key and the sprite shown with it.
/// </summary>
[System.Serializable]
public class BessyTutorialObject
{
    public string description;
    public Sprite hintImage;
}
