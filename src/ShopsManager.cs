using System.Collections.Generic;
using ObriTro;
using UnityEngine;

public class ShopsManager : DataContainerBase<ShopsManager> , IDataContainer
{
    public List<Shop> shops = new List<Shop>();

    public MedivalDateTime previousTime;
    /// <summary>
    /// Initialize the specified parent.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public override void Init(IDataContainerManager parent)

    {
        base.Init(parent);

        //Assign here the Instance to the container that is managing this class
        DataContainerManagerBase<LEDataContainerManager>.Instance.shopsDataContainer = this;
    }

    /// <summary>
    /// overides the given instane
    /// </summary>
    public override void OverrideInstance()
    {
        DataContainerBase<ShopsManager>.Instance = this;
    }
    /// <summary>
    /// Loads the specified information.
    /// </summary>
    /// <param name="info">Info.</param>
    public override void Load(Dictionary<string, object> info)
    {
        shops.Clear();

        for (int i = 0; i < info.Count; i++)
        {
            Shop shop = new Shop();
            shop.FromDict((Dictionary<string, object>) info[i.ToString()]);

            shops.Add(shop);
        }
    }
    /// <summary>
    /// Converts the shops to a dictionary.
    /// </summary>
    /// <returns>The dict.</returns>
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        for(int i = 0; i < DataContainerBase<ShopsManager>.Instance.shops.Count; i++)
        {
            result.Add(i.ToString() , shops[i].ToDict());
        }

        return result;
    }


    public Shop GetShop(string shopID)
    {
        Shop result = shops.Find((x) => { return x.shopId == shopID; });

        Shop newShop = new Shop();
        newShop = new Shop(shopID, GameLoader.Instance.GetShopData(shopID));
        newShop.Init();

        // if empty, add new shop.
        if (result != null)
            result = newShop;
        else
        {
            shops.Add(newShop);
            result = newShop;
        }

        return result;
    }

    public void OnProcessNewDayHandler()
    {
        foreach(Shop s in shops)
        {
            s.Restock(TownController.Instance.CurrentDateTime);
        }

        previousTime = TownController.Instance.CurrentDateTime;
    }
}
