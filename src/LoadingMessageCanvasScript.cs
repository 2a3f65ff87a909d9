/*
 * Loading popup with a message, an optional sub-message and one button. The button closes the top
 * popup and then runs the callback. The button stays hidden until SetLoaded(true), and Enter or
 * Escape trigger the same action only once loading is marked done. Init must run first to set the
 * static Instance, the camera, the texts and the button listener. The child InputManager is wired
 * one frame later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

public class LoadingMessageCanvasScript : MonoBehaviour
{
    public static LoadingMessageCanvasScript Instance;
    
    private InputManager inpManager;

    [SerializeField] private Text textComponent;
    [SerializeField] private Text subTextComponent;
    [SerializeField] private Button buttonComponent1;
    private UnityAction callback1;

    private bool _Loaded;

    public bool Loaded
    {
        get { return _Loaded; }
    }
    
    public void Init(UnityAction _callback, string questionText, string subQuestionText, string buttonText)
    {
        Instance = this;
        StartCoroutine(InitInputManager());


        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

        textComponent.text = questionText;

        // The sub-text is only ever shown here, never hidden, so a later empty sub-text leaves the
        // earlier one on screen.
        if (subQuestionText != "")
        {
            subTextComponent.gameObject.SetActive(true);
            subTextComponent.text = subQuestionText;
        }

        // With no button text, the localized "abbrOKText" label is used.
        buttonComponent1.GetComponentInChildren<Text>().text =
            buttonText.IsNullOrEmpty() ? LocalizationService.Instance.GetLocalizedText("abbrOKText") : buttonText;
        callback1 = _callback;
        // Each Init call adds one more listener, so calling Init twice would run OnButtonClick
        // twice per click.
        buttonComponent1.onClick.AddListener(OnButtonClick);
        // _Loaded is false unless SetLoaded was called before Init, so the button normally starts
        // hidden.
        buttonComponent1.gameObject.SetActive(_Loaded);
    }

    public void ChangeLoadingText(string questionText, string subQuestionText = "")
    {
        textComponent.text = questionText;
        if (subQuestionText != "")
        {
            subTextComponent.gameObject.SetActive(true);
            subTextComponent.text = subQuestionText;
        }
    }

    public void SetLoaded(bool loaded)
    {
        _Loaded = loaded;
        buttonComponent1.gameObject.SetActive(_Loaded);
    }

    System.Collections.IEnumerator InitInputManager()
    {
        // The child InputManager is looked up after the frame ends, not inside Init itself.
        yield return new WaitForEndOfFrame();

        //Get InputManager On the childrens
        inpManager = GetComponentInChildren<InputManager>();

        if (inpManager != null)
        {
            inpManager.Init();
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnEscapePressed, "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, OnSubmitPressed, "confirmText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    public void OnSubmitPressed()
    {
        if(_Loaded)
            OnButtonClick();
    }

    public void OnEscapePressed()
    {
        if(_Loaded)
            OnButtonClick();
    }

    public void OnButtonClick()
    {
        // The popup is closed before the callback runs.
        PopupService.Instance.CloseTopestPopup(true, true);

        if (callback1 != null)
        {
            callback1();
        }
    }
}
