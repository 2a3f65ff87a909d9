/*
 * Command that looks up the configured item by ID, reports it to analytics as obtained from the
 * VN, adds the quantity to the inventory, and records it in VNDataManager's received-items list
 * before continuing.
 */
using Fungus;

[BELRENEXExtensionParseCall("giveItem", typeof(GiveGiftCommandVariables))]
[CommandInfo("Love Esquire", "Give Item", "Give an item to player")]
public class GiveItemCommand : Command
{
    /// <summary>
    /// Stays -1 until SetConfig copies ItemID from the parsed variables.
    /// </summary>
    public int itemID = -1;
    public int quantity = 1;

    public override void OnEnter()
    {
        Item itemToGive = ObriTro.GameLoader.Instance.ItemData.GetItemWithID(itemID);
        BELRENEXSingletonBase<AnalyticsService>.Instance.ItemObtained(itemID, AnalyticsService.ObtainedFrom.VN);
        DataContainerBase<InventoryDataContainer>.Instance.AddItem(itemToGive.id, quantity);
        DataContainerBase<VNDataManager>.Instance.ItemsRecieved.Add(new ItemObject(itemToGive.id, quantity));
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as GiveGiftCommandVariables);
    }


    public void SetConfig(GiveGiftCommandVariables config)
    {
        //grabs fungus type
        itemID = config.ItemID;
        quantity = config.Quantity;
    }
}
