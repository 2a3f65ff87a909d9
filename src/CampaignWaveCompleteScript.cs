/*
 * Drives the end-of-wave popup, which has a next-wave button and a retreat button. Init must run
 * before any click: it attaches the popup camera, stores both callbacks, sets both labels, hides
 * the first button when an ally is dead and binds Space/Enter to the focused button. Next wave
 * runs its callback and then closes the popup. Retreat either acts at once or hands off to a
 * confirmation popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CampaignWaveCompleteScript : MonoBehaviour
{
    [SerializeField]
    private Button m_Button1;
    [SerializeField]
    private Button m_Button2;
    [SerializeField]
    private Text m_Button1Text;
    [SerializeField]
    private Text m_Button2Text;

    bool allyDead;

    UnityAction m_NewWaveCallback;
    UnityAction m_RetreatCallback;

    InputManager inpManager;

    public void Init(bool isAllyDead, UnityAction newWaveCallback, UnityAction retreatCallback , string button1Text, string button2Text)
    {
        Debug.Log ("isAllyDead " + isAllyDead);

        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

        m_NewWaveCallback = newWaveCallback;
        m_RetreatCallback = retreatCallback;

        m_Button1Text.text = button1Text;
        m_Button2Text.text = button2Text;

        allyDead = isAllyDead;

        // With a dead ally the first button is hidden, leaving only the second one to choose.
        if (isAllyDead)
        {
            m_Button1.gameObject.SetActive(false);
        }
        else
        {
            m_Button1.gameObject.SetActive(true);
        }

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
        Button button = inpManager.currentButton.GetComponent<Button>();

        if (button != null)
        {
            button.onClick.Invoke();
        }
    }

    public void OnClickRetreat()
    {
        // With a dead ally, retreat closes the popup and runs the retreat callback immediately;
        // otherwise the player must confirm first.
        if (allyDead)
        {
            BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
            m_RetreatCallback();
        }
        else
        {
            BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
            // This popup closes before the confirmation opens and passes along the flag and both
            // callbacks; the confirmation's No path reopens a wave-complete popup.
            BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignConfirmationPopup("Are you sure you want to return to the town?", allyDead, m_NewWaveCallback, m_RetreatCallback);
        }
    }

    public void OnClickNextWave()
    {
        Debug.Log("ADVANCE!");
        // The new-wave callback runs before this popup is closed.
        m_NewWaveCallback();
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
    }
}
