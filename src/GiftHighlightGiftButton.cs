/*
 * Step that points at the gift button in the topic selection canvas. InitPhase opens the canvas
 * and takes its tutorial input manager before base setup, so the base sees that manager. It then
 * masks the target, raises the mask layer, places a bobbing arrow beside the mask and disables the
 * topic buttons. The click hides the arrow, removes OnTargetClick from the button, restores the
 * earlier mask layer and chains to GIFT_SELECT_MILK_GIFT.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GiftHighlightGiftButton : HelperPhase
{
    public GameObject bobbingArrowAnimation;
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_SELECT_GIFT_BUTTON; } }
    private int prevLayer;
    private Button b;
    public override void InitPhase()
    {
        TopicsController t = BELRENEXSingletonBase<PopupService>.Instance.ShowTopicSlectionCanvas(0,false);
        inputManager = t.tutInputManager;
        base.InitPhase();
		// Stored so that OnTargetClick can return the mask to the layer it had before this step.
		prevLayer = BELRENEXSingletonBase<CircleMaskHandler>.Instance.MaskLayer;
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask(mainTarget.TargetObject, new Vector2(0.9f,0.5f));
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.SetMaskLayer(4000);
        b = mainTarget.TargetObject.GetComponent<Button>();
        bobbingArrowAnimation.SetActive(true);
        // 4001 is one above the 4000 passed to SetMaskLayer.
        bobbingArrowAnimation.GetComponentInParent<Canvas>().sortingOrder = 4001;
        Vector3 pos = bobbingArrowAnimation.transform.localPosition;
        pos = BELRENEXSingletonBase<CircleMaskHandler>.Instance.maskObject.transform.localPosition;
        // The arrow sits at the mask centre, moved left by 0.9 of half the mask width. For
        // example, a preferredWidth of 200 moves it 90 units left.
        pos.x -= BELRENEXSingletonBase<CircleMaskHandler>.Instance.maskObject.preferredWidth / 2 * 0.9f;
        bobbingArrowAnimation.transform.localPosition = pos;
        bobbingArrowAnimation.transform.rotation = Quaternion.Euler(new Vector3(0,0,90));
        TopicsController.Instance.DisableTopicButtons();
    }
    public override void OnTargetClick()
    {
        bobbingArrowAnimation.SetActive(false);
        base.OnTargetClick();
        b.onClick.RemoveListener(OnTargetClick);
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.SetMaskLayer(prevLayer);
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_SELECT_MILK_GIFT);
    }
    public override void DeInitPhase()
    {
        base.DeInitPhase();
    }
}
