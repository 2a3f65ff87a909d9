/*
 * Owns the list of farmable items and runs the daily availability pass. RefreshItemCheck clears
 * every item's flag and lets each item re-check its own rules. It then pairs each weighted item
 * (weight below 1) with a full-weight item sharing its click id and rolls a contest, so only one
 * of the pair stays available. Lookups select items by click id or location. ToDict and Load
 * persist availability under each item's ToDictKey.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmableItemDataContainer : DataContainerBase<FarmableItemDataContainer>, IDataContainer
{
    public List<FarmableItem> FarmableItems = new List<FarmableItem>();

    public TextAsset FarmableItemsData;
    private const float MOD_MULTIPLIER = 0.01f;

    public List<string> interactableKeys;

    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        LEDataContainerManager.Instance.farmableItemDataContainer = this;
    }

    /// <summary>
    /// Returns the first available item with this click id, otherwise the first match of any
    /// availability, or null when none match.
    /// </summary>
    public FarmableItem GetFarmableItemByClickableID(string id)
    {
        List<FarmableItem> allFarmable = FarmableItems.FindAll(new System.Predicate<FarmableItem>((FarmableItem x) =>
        {
            return x.clickItemID == id;
        }));

        if(allFarmable.Exists((FarmableItem x) => x.itemAvailable == true))
        {
            return allFarmable.Find((FarmableItem x) => x.itemAvailable == true);
        }
        else
        {
            if(allFarmable.Count > 0)
            {
                return allFarmable[0];
            }
        }

        return null;
    }

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;
    }

    /// <summary>
    /// Matches on location, click id and the item class of the assigned object rather than the
    /// exact item id, so any tier of the same class matches. Items without an assigned object are
    /// skipped. With setDisableVariable, the item's disable variable is set to 1 in VNDataManager.
    /// </summary>
    public void SetAvailable(SpecificLocations loc, string clickItemID, int itemID, bool val, bool setDisableVariable = false)
    {
        FarmableItem item = FarmableItems.Find(new System.Predicate<FarmableItem>((FarmableItem x) =>
        {
            return x.targetLocation == loc &&
                x.clickItemID == clickItemID &&
                x.assignedObject != null &&
                ItemObject.GetItem(x.assignedObject.ItemID).item_class == ItemObject.GetItem(itemID).item_class;
        }));

        if(item != null)
        {
            item.itemAvailable = val;

            if (setDisableVariable && !string.IsNullOrEmpty(item.disableVariable))
            {
                VNDataManager.Instance.SetData(item.disableVariable, 1);
            }
        }
    }

    public void RefreshItemCheck(Days currentDay)
    {
        for (int i = 0; i < FarmableItems.Count; i++)
        {
            // This reset is required because CheckRefresh can only raise the flag, never lower it.
            FarmableItems[i].itemAvailable = false;
            FarmableItems[i].CheckRefresh(currentDay);
        }

        CheckWeightedItems();
    }

    private void CheckWeightedItems()
    {
        List<FarmableItem> availableFarm = FarmableItems.FindAll((FarmableItem x) => x.itemAvailable == true);

        // Weighted items are removed from availableFarm so that pairing below can only find
        // full-weight partners.
        List<FarmableItem> weightedItems = availableFarm.FindAll((FarmableItem x) => x.weight < 1.0f);

        for (int i = 0; i < weightedItems.Count; i++)
        {
            availableFarm.Remove(weightedItems[i]);
        }

        for (int i = 0; i < weightedItems.Count; i++)
        {
            // Each weighted item is paired with the first full-weight item that has the same click
            // id. Weighted items without a partner keep the flag from CheckRefresh. If two
            // weighted items share a partner, the later contest overwrites the partner's flag.
            FarmableItem nonWeightedItem = availableFarm.Find((FarmableItem x) => x.clickItemID == weightedItems[i].clickItemID);
            if (nonWeightedItem != null)
            {
                CompareAndDisableFarmable(nonWeightedItem, weightedItems[i]);
            }
        }

        availableFarm.Clear();
        weightedItems.Clear();
    }

    private void CompareAndDisableFarmable(FarmableItem item, FarmableItem weightedItem)
    {
        // Rolls between 0 and weight, scales by 100 and truncates: a weight of 1 gives a score
        // from 0 to 100.
        int nonWeighted = (int)(Random.Range(0f, item.weight) * 100);
        float modifiedStat = 0;
        // Reads StatRequirements[0] directly, so a weighted record must carry a STR, INT or CHA
        // requirement, or indexing throws.
        switch(weightedItem.StatRequirements[0])
        {
            case PlayerStats.STRENGTH:
                // The stat is scaled by 0.01. Strength 30 adds 0.3, so a weighted item of weight
                // 0.4 rolls 0 to 70 against the partner's 0 to 100.
                modifiedStat = PlayerDataContainer.Instance.StrValue * MOD_MULTIPLIER;
                break;
            case PlayerStats.INTELIGENCE:
                modifiedStat = PlayerDataContainer.Instance.IntValue * MOD_MULTIPLIER;
                break;
            case PlayerStats.CHARISMA:
                modifiedStat = PlayerDataContainer.Instance.ChaValue * MOD_MULTIPLIER;
                break;
        }

        int RandomWeighted = (int)(Random.Range(0f, weightedItem.weight + modifiedStat) * 100);

        Debug.Log("Comparing: " + item.itemName + " " + nonWeighted + " : " + weightedItem.itemName + " " + RandomWeighted);
        // Ties go to the full-weight item. A set disable variable on the weighted item also hands
        // availability to the full-weight item, whatever the rolls.
        if (nonWeighted >= RandomWeighted || (weightedItem.disableVariable != "" && VNDataManager.Instance.GetBool(weightedItem.disableVariable)))
        {
            item.itemAvailable = true;
            weightedItem.itemAvailable = false;
        }
        else
        {
            item.itemAvailable = false;
            weightedItem.itemAvailable = true;
        }
    }

    public bool IsAllClickAnimationUnlocked()
    {
        bool result = true;
        foreach (string key in interactableKeys)
        {
            // Only a global value of exactly "0" counts as locked; any other value counts as
            // unlocked.
            if (GameUtility.GetGameData().GetGlobalVariable(key) == "0")
            {
                result = false;
                break;
            }
        }

        return result;
    }


    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> saveData = new Dictionary<string, object>();

        for (int i = 0; i < FarmableItems.Count; i++)
        {
            string key = FarmableItems[i].ToDictKey();
            // Items that produce the same key (same location, click id and class) save only the
            // first item's flag.
            if (!saveData.ContainsKey(key))
            {
                saveData.Add(key, FarmableItems[i].itemAvailable);
            }
        }
        return saveData;
    }

    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
        if (info != null)
        {
            for (int i = 0; i < FarmableItems.Count; i++)
            {
                string key = FarmableItems[i].ToDictKey();

                if (info.ContainsKey(key))
                {
                    // Only items already in FarmableItems are restored, so the list must be
                    // populated before Load runs. Saved keys with no matching item are ignored.
                    FarmableItems[i].itemAvailable = bool.Parse(info[key].ToString());
                }
            }
        }
    }
}
