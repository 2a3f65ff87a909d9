/*
 * Performing the shop first asks the event manager to gather shop scenes; if any are possible the
 * top one plays, otherwise the popup for shopID opens.
 */
using UnityEngine;

public class ShopActivity : TownActivityBase
{
    public GameObject shopCanvas;
    public string shopID;

    public override void Do()
    {
        DataContainerBase<EventScenesManager>.Instance.GetPossibleShopScenes();

        if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes)
        {
            DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent(true);
        }
        else
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowShopPopup(shopID);
        }
    }
}
