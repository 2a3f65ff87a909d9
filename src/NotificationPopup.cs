using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Simple popup that have a string message and a button
/// </summary>
public class NotificationPopup : MonoBehaviour
{
    [SerializeField]
    private Button m_Button;

    [SerializeField]
    private Text m_MessageText;

    [SerializeField]
    private Text m_ButtonText;

    UnityAction m_Callback;
    InputManager inpManager;

    /// <summary>
    /// Assign the message and the callback to be called
    /// </summary>
    /// <param name="message">Message to be shown</param>
    /// <param name="callback">The callback to be called when the button is clicked.
    /// If the callback is null, it will automatically close the popup</param>
    public void Init(string message, string buttonText, UnityAction callback = null)
    {
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
        m_MessageText.text = message;
        m_ButtonText.text = buttonText;

        m_Button.onClick.AddListener(OnClick);
        m_Callback = callback;
        inpManager = GetComponentInChildren<InputManager>();
        if(inpManager != null)
        {
            inpManager.Init(null, true);
            inpManager.AssignFunctions(KBKeyTypes.OnSpacePressed, SelectButton, "hintSelect");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, SelectButton, "hintSelect");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
        
    }
    void SelectButton()
    {
        Button selectedButton = inpManager.currentButton.GetComponent<Button>();
        if (selectedButton != null)
        {
            selectedButton.onClick.Invoke();
        }
    }
    /// <summary>
    /// Callback to be called when the button is clicked
    /// </summary>
    public void OnClick()
    {
        PopupService.Instance.CloseTopestPopup();
        if (m_Callback != null)
        {
            m_Callback();
        }
    }
}
