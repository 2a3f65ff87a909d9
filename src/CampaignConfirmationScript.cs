/*
 * Drives a yes/no confirmation popup. Init must run before either click: it attaches the popup
 * camera, stores the two callbacks swapped, sets the message and binds Space/Enter to the focused
 * button. Yes runs the stored first callback. No closes this popup and reopens the wave-complete
 * popup, handing both callbacks back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CampaignConfirmationScript : MonoBehaviour
{
    [SerializeField]
    private Text confirmationText;

    UnityAction m_callback1;
    UnityAction m_callback2;

    bool allyDead;

    InputManager inpManager;

    public void Init(string text, bool isAllyDead, UnityAction callback1, UnityAction callback2)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

        // The swap is deliberate in effect: m_callback1 holds callback2 and m_callback2 holds
        // callback1. So Yes runs the caller's second callback, and No passes callback1 first to
        // the wave-complete popup.
        m_callback1 = callback2;
        m_callback2 = callback1;
        allyDead = isAllyDead;

        confirmationText.text = text;

        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null);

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
        // currentButton is the GameObject the InputManager has focused; only a Button on it is
        // clicked.
        Button button = inpManager.currentButton.GetComponent<Button>();

        if (button != null)
        {
            button.onClick.Invoke();
        }
    }

    public void OnClickYes()
    {
        m_callback1.Invoke();
    }

    public void OnClickNo()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
        // Rebuilds the wave-complete popup with the same dead-ally flag and its "Next Wave!" and
        // "Retreat!" labels.
        BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignWaveCompletePopup(allyDead, m_callback2, m_callback1, "Next Wave!", "Retreat!");
    }
}
