/*
 * Binds keyboard confirm keys to whichever button the child InputManager has focused, and forwards
 * QTE starts to three panel controllers. Start initialises the InputManager and maps Space and
 * Enter to SelectButton, which clicks only while the campaign is selecting an action. ShowQTE only
 * activates the third panel. The two StartQTE handlers pass their data and source action straight
 * to the first and second panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignCharacterActionUISample : MonoBehaviour
{
    public QTEPanelController qtePanel;
    public QTEPanelController2 qtePanel2;
    public QTEController qtePanel3;

    InputManager inpManager;

    // Use this for initialization
    void Start()
    {
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null);

            inpManager.AssignFunctions(KBKeyTypes.OnSpacePressed, SelectButton, "hintSelect");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, SelectButton, "hintSelect");
        }
        else
        {
            // Without an InputManager, Space and Enter stay unbound, and SelectButton would have
            // no manager to read from.
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    void SelectButton()
    {
        // The state check stops confirm keys from firing buttons during any other campaign state.
        if (CampaignController.Instance.CampaignState == CampaignStates.SELECTING_ACTION)
        {
            Button button = inpManager.currentButton.GetComponent<Button>();

            if (button != null)
            {
                // Going through onClick runs the same listeners a mouse click would.
                button.onClick.Invoke();
            }
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void ShowQTE(ActionQTE3Data qteData)
    {
        qtePanel3.gameObject.SetActive(true);
    }

    void Instance_StartQTE(ActionQTEData qteData, CampaignAction sourceAction)
    {
        qtePanel.StartQTE(qteData, sourceAction);
    }

   void Instance_StartQTE2(ActionQTE2Data qteData, CampaignAction sourceAction)
    {
        qtePanel2.StartQTE(qteData, sourceAction);
    }

    void TurnOnActionSelect_TurnEnd()
    {
        // Input is re-initialised only when both the squire and the knight are alive and at least
        // one enemy is still alive.
        if (CampaignController.Instance.squire.IsAlive && CampaignController.Instance.knight.IsAlive && !CampaignController.Instance.CheckIfAllInSideIsDead(BattleSide.ENEMY))
        {
            inpManager.Init(null);
        }
    }
}
