/*
 * Describes one collectable item at a location, built from a '#'-separated text record, and
 * decides whether it is available on a given day. CheckRefresh can set itemAvailable from the
 * refresh days and disable variable. While the item is available, it then resolves the concrete
 * item for the highest arc reported by GirlsDataContainer into assignedObject. ToDictKey builds
 * the key under which the item's availability is saved.
 */
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class FarmableItem
{
    public Item GetItemObject()
    {
        int highestArc = GirlsDataContainer.Instance.GetHightestArcNumber();
        return ItemObject.GetItemWithClassAndTier(classId, highestArc);
    }

    private void ParseData(string toParse)
    {

        // A blank or whitespace-only record leaves every field at its default.
        if (!string.IsNullOrEmpty(toParse.Trim()))
        {
            Debug.Log("Parsing " + toParse);
            // Index 0 is never read; fields 1 to 12 are used, so a record needs at least 13 parts
            // or indexing throws.
            var dataArray = toParse.Split('#');

            this.itemName = dataArray[1];
            this.classId = int.Parse(dataArray[2]);
            this.quantity = int.Parse(dataArray[3]);
            this.targetLocation = dataArray[4].StringToSpecificLocation();
            this.clickItemID = dataArray[5];

            string days = dataArray[6];

            // A value "A|B" yields two refresh days, each trimmed before conversion.
            string[] arrayDay = days.Split('|');
            refreshDays = new Days[arrayDay.Length];
            for (int i = 0; i < arrayDay.Length; i++)
            {
                refreshDays[i] = arrayDay[i].Trim().StringToDay();
            }

            string itemReq = dataArray[7];
            bool isParsed = false;
            PlayerStats itemReqStat = PlayerStats.STRENGTH;
            // Only STR, INT or CHA in any letter case set a requirement; any other text leaves
            // StatRequirements empty.
            switch (itemReq.ToUpper().Trim())
            {
                case "STR":
                    isParsed = true;
                    itemReqStat = PlayerStats.STRENGTH;
                    break;
                case "INT":
                    isParsed = true;
                    itemReqStat = PlayerStats.INTELIGENCE;
                    break;
                case "CHA":
                    isParsed = true;
                    itemReqStat = PlayerStats.CHARISMA;
                    break;
            }

            if (isParsed)
            {
                this.StatRequirements = new PlayerStats[1];
                this.StatRequirements[0] = itemReqStat;
            }

            // Invariant culture makes "0.5" parse with a dot regardless of the system locale.
            this.weight = float.Parse(dataArray[8], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

            if (!string.IsNullOrEmpty(dataArray[9]))
            {
                this.spineOffAnimation = dataArray[9];
            }

            if (!string.IsNullOrEmpty(dataArray[10]))
            {
                this.noneDialogue = dataArray[10];
            }

            this.disableVariable = dataArray[11].Trim();
            this.obtainedItemDialogue = dataArray[12].Trim();
        }
    }

    public string itemName = "Item";
    public int classId;
    public int quantity;
    public SpecificLocations targetLocation = SpecificLocations.OUTSKIRTS;
    public string clickItemID = "";
    public ItemObject assignedObject;
    public Days[] refreshDays;
    public bool itemAvailable = true;
    public string spineOffAnimation = "";
    public string noneDialogue = "";
    public PlayerStats[] StatRequirements = new PlayerStats[0];
    public float weight = 1f;
    public string obtainedItemDialogue = "";

    /*
     Variable to check if variable should disable the farmable.
     */
    public string disableVariable;

    public FarmableItem() { }
    public FarmableItem(string farmableStringData)
    {
        ParseData(farmableStringData);
    }

    public string ToDictKey()
    {
        // For example, location OUTSKIRTS, click id "x" and class 12 give "OUTSKIRTS.x.12".
        return targetLocation.ToString() + "." + clickItemID + "." + classId;
    }

    /// <summary>
    /// Only ever sets itemAvailable to true and never clears it, so callers reset the flag first,
    /// as RefreshItemCheck does. With no refresh days the item is available every day, and
    /// disableVariable is not consulted.
    /// </summary>
    public void CheckRefresh(Days currentDay)
    {
        if (refreshDays == null || refreshDays.Length < 1)
        {
            itemAvailable = true;
        }
        else
        {
            bool allow = false;
            for (int i = 0; i < refreshDays.Length; i++)
            {
                if (refreshDays[i] == currentDay)
                {
                    allow = true;
                    break;
                }
            }

            if(!string.IsNullOrEmpty(disableVariable))
            {
                if (VNDataManager.Instance.GetBool(disableVariable))
                {
                    allow = false;
                }
            }

            if (allow)
            {
                itemAvailable = true;
            }
        }

        // assignedObject is rebuilt only while the item is available; otherwise the previous value
        // is left in place.
        if (itemAvailable)
        {
            int highestArc = GirlsDataContainer.Instance.GetHightestArcNumber();
            Item item = ItemObject.GetItemWithClassAndTier(classId, highestArc);
            if (item != null)
            {
                // Uses the record's quantity; when no item of this class exists at that tier,
                // assignedObject becomes null.
                assignedObject = new ItemObject(item.id, quantity);
            }
            else
            {
                assignedObject = null;
            }
        }
    }
}
