/*
 * Sets up a confirmation popup with either two buttons, confirm and cancel, or one button that
 * acknowledges. It fills in the texts and falls back to localized default labels. A button click,
 * submit or escape closes the topmost popup and then runs the matching callback. Escape and Enter
 * (submit) are wired up at the end of the frame through an InputManager found among the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

public class ConfirmationCanvasScript : MonoBehaviour
{
    private InputManager inpManager;
    [SerializeField]
    private Text textComponent;
    [SerializeField]
    private Text subTextComponent;
    [SerializeField]
    private Button buttonComponent1, buttonComponent2;
    private UnityAction callback1, callback2;
    /// <summary>
    /// These record which Init variant ran, and escape uses them to choose the button to trigger.
    /// </summary>
    private bool _2Button, _1Button;

    /// <summary>
    /// Two-button variant: an empty or null button text falls back to the localized yes or no
    /// label, and the sub question line is shown only when its text is not empty.
    /// </summary>
    public void Init(UnityAction _callback1, UnityAction _callback2, string questionText, string subQuestionText, string button1Text, string button2Text)
    {
        StartCoroutine(InitInputManager());

        // The canvas renders through the popup service's main camera.
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        textComponent.text = questionText;
        if (subQuestionText != "")
        {
            subTextComponent.gameObject.SetActive(true);
            subTextComponent.text = subQuestionText;
        }
        buttonComponent1.GetComponentInChildren<Text>().text = (button1Text.IsNullOrEmpty()) ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("yesText") : button1Text;
        buttonComponent2.GetComponentInChildren<Text>().text = (button2Text.IsNullOrEmpty()) ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("noText") : button2Text;
        callback1 = _callback1;
        callback2 = _callback2;
        buttonComponent1.onClick.AddListener(OnButton1Click);
        buttonComponent2.onClick.AddListener(OnButton2Click);
        _2Button = true;
    }

    /// <summary>
    /// One-button variant: the second button is hidden and callback2 stays unset, and an empty
    /// label falls back to the localized OK text.
    /// </summary>
    public void Init(UnityAction _callback, string questionText, string subQuestionText, string buttonText)
    {
        StartCoroutine(InitInputManager());

        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
		textComponent.text = questionText;
        if (subQuestionText != "")
        {
            subTextComponent.gameObject.SetActive(true);
            subTextComponent.text = subQuestionText;
        }
        buttonComponent1.GetComponentInChildren<Text>().text = (buttonText.IsNullOrEmpty()) ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrOKText") : buttonText;
        callback1 = _callback;
        buttonComponent1.onClick.AddListener(OnButton1Click);
        buttonComponent2.gameObject.SetActive(false);
        _1Button = true;
    }

    /// <summary>
    /// Waits for the end of the current frame before looking up the InputManager in the children,
    /// then binds escape to OnEscapePressed with the "closeText" label.
    /// </summary>
    IEnumerator InitInputManager()
    {
        yield return new WaitForEndOfFrame();

        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnEscapePressed, "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, OnSubmitPressed, "confirmText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    /// <summary>
    /// Submit triggers the first button in both variants.
    /// </summary>
    public void OnSubmitPressed()
    {
        if(_2Button)
        {
            OnButton1Click();
        }
        else
        {
            OnButton1Click();
        }
    }

    /// <summary>
    /// With one button escape means the only answer; with two it means the second, cancelling
    /// button.
    /// </summary>
    public void OnEscapePressed()
    {
        if (_1Button)
        {
            OnButton1Click();
        }
        else
        {
            OnButton2Click();
        }
    }

    /// <summary>
    /// Closes the popup before invoking the callback, so the callback runs after this popup is
    /// dismissed; a null callback only closes it.
    /// </summary>
    public void OnButton1Click()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
        if (callback1 != null)
        {
            callback1();
        }
    }

    /// <summary>
    /// Same order as OnButton1Click, but runs the second callback.
    /// </summary>
    public void OnButton2Click()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
        if (callback2 != null)
        {
            callback2();
        }
    }
}
