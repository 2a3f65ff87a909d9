/*
 * A tutorial step that masks everything except one target button and waits for a click on the mask
 * circle or any campaign button press. Either handler undoes both subscriptions and the mask
 * callbacks before calling DeInitPhase, which starts nextPhase when one is set, so phases run as a
 * chain.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CampaignButtonPhase : TutorialPhase
{
    protected Vector2 maskScale;

    Button targetButton;
    int actionIndex;

    public void SetTargetButton(Button button)
    {
        targetButton = button;
    }

    public void SetActionIndex(int index)
    {
        actionIndex = index;
    }

    /// <summary>
    /// SetTargetButton must run before this, since the mask is placed on targetButton's GameObject.
    /// </summary>
    public override void InitPhase()
    {
        base.InitPhase();
        CampaignController.Instance.CampaignUIController.MaskHandler.ShowMask(targetButton.gameObject, maskScale);
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskCircleClick += MaskHandler_OnMaskCircleClick;
        CampaignController.Instance.OnAnyButtonPressedEvent.AddListener(ButtonPressedHandler);
    }

    private void MaskHandler_OnMaskCircleClick()
    {
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskCircleClick -= MaskHandler_OnMaskCircleClick;
        CampaignController.Instance.OnAnyButtonPressedEvent.RemoveListener(ButtonPressedHandler);

        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskEnterCallback = null;
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskExitCallback = null;

        // Runs the button's own onClick listeners, so clicking the mask circle still performs the
        // button's action before the phase ends.
        targetButton.onClick.Invoke();
        DeInitPhase();
    }

    /// <summary>
    /// Both handlers remove both subscriptions, so only the first of the two events ends the phase.
    /// </summary>
    private void ButtonPressedHandler()
    {
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskCircleClick -= MaskHandler_OnMaskCircleClick;
        CampaignController.Instance.OnAnyButtonPressedEvent.RemoveListener(ButtonPressedHandler);
        CampaignController.Instance.CampaignUIController.MaskHandler.HideMask();
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskEnterCallback = null;
        CampaignController.Instance.CampaignUIController.MaskHandler.OnMaskExitCallback = null;
        DeInitPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        if (nextPhase != null)
        {
            nextPhase.InitPhase();
        }
    }


}
