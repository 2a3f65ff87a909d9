/*
 * Step that makes the player pick a gift in the gift selection panel. Before base setup, InitPhase
 * takes the panel's tutorial input manager and targets the first GiftCellHandler's button. It then
 * swaps that button's click event, masks it, raises the mask layer and places a bobbing arrow in
 * the same way as the gift-button step. The click restores the saved event and mask layer, removes
 * one of item 92, marks the farmer as already gifted today, selects GIFT_RECIEVE_GIFT_VN_SCENE and
 * plays its event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GiftSelectMilkButton : HelperPhase
{
    public GameObject bobbingArrowAnimation;
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_SELECT_MILK_GIFT; } }

    Button.ButtonClickedEvent prevButtonEvent;
    private int prevLayer;

    public override void InitPhase()
    {
        inputManager = TopicsController.Instance.GiftSelectionPanel.GetComponent<GiftController>().tutInputManager;
        // GetComponentInChildren searches the panel object first and then its children in
        // hierarchy order, so the first gift cell found becomes the target.
        mainTarget.TargetObject = TopicsController.Instance.GiftSelectionPanel.gameObject.GetComponentInChildren<GiftCellHandler>().button.gameObject;

        base.InitPhase();
        Button b = mainTarget.TargetObject.GetComponent<Button>();
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        ev.AddListener(OnTargetClick);
        prevButtonEvent = b.onClick;
        b.onClick = ev;
        // GetComponentInChildren<Transform> returns the target's own Transform first, so the mask
        // is placed on the button object itself.
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask(mainTarget.TargetObject.GetComponentInChildren<Transform>().gameObject, maskScale);
        prevLayer = BELRENEXSingletonBase<CircleMaskHandler>.Instance.MaskLayer;
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.SetMaskLayer(4000);
        bobbingArrowAnimation.SetActive(true);
        bobbingArrowAnimation.GetComponentInParent<Canvas>().sortingOrder = 4001;
        // The arrow goes at the mask centre, moved left by 0.9 of half the mask width, and its
        // canvas sorts at 4001, one above the 4000 given to SetMaskLayer.
        Vector3 pos = bobbingArrowAnimation.transform.localPosition;
        pos = BELRENEXSingletonBase<CircleMaskHandler>.Instance.maskObject.transform.localPosition;
        pos.x -= BELRENEXSingletonBase<CircleMaskHandler>.Instance.maskObject.preferredWidth / 2 * 0.9f;
        bobbingArrowAnimation.transform.localPosition = pos;
        bobbingArrowAnimation.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
    }

    public override void OnTargetClick()
    {
        bobbingArrowAnimation.SetActive(false);
        base.OnTargetClick();
        mainTarget.TargetObject.GetComponent<Button>().onClick = prevButtonEvent;
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.SetMaskLayer(prevLayer);
        DataContainerBase<InventoryDataContainer>.Instance.RemoveItem(92, 1);
        DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.FARMER).alreadyGiftedToday = true;
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_RECIEVE_GIFT_VN_SCENE);
        BELRENEXSingletonBase<TutorialManager>.Instance.PlayEvent();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
    }
}
