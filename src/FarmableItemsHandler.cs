/*
 * Manages the collectable items at one town location. On enable it removes any duplicate handler,
 * then builds an AssignedItem for each FarmableItem whose target location matches the
 * NewTownPlaceController's location. A click is matched to an item by the object's name against
 * ClickItemID. An available item is marked as taken, announced in a dialogue, reported to
 * analytics and achievements, and added to the inventory. Otherwise a nothing-here line may be
 * shown. When the dialogue closes, TOGGLE objects are passed back to the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

public class FarmableItemsHandler : MonoBehaviour
{
    public InteractableObjectsManager interactableObjectsManager;

    private NewTownPlaceController placeController;

    private FarmableItemDataContainer farmableItemData;

    public List<AssignedItem> items = new List<AssignedItem>();
    /// <summary>
    /// The list is rebuilt on every enable from the data container's current FarmableItems.
    /// </summary>
    private void OnEnable()
    {
        CleanObject();
        farmableItemData = DataContainerBase<FarmableItemDataContainer>.Instance;
        placeController = GetComponent<NewTownPlaceController>();
        List<FarmableItem> list = farmableItemData.FarmableItems.FindAll((FarmableItem x) => x.targetLocation == placeController.SpecificLocation);
        items.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            AssignedItem assignedItem = new AssignedItem();
            assignedItem.Assign(list[i]);
            items.Add(assignedItem);
        }
        if (!interactableObjectsManager)
        {
            interactableObjectsManager = GetComponentInChildren<InteractableObjectsManager>();
        }
    }

    /// <summary>
    /// Keeps only this instance on the GameObject. Object.Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    private void CleanObject()
    {
        FarmableItemsHandler[] components = gameObject.GetComponents<FarmableItemsHandler>();
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i] != this)
            {
                Object.Destroy(components[i]);
            }
        }
    }

    public void RefreshItems()
    {
    }

    /// <summary>
    /// An object with no matching entry counts as available. Only a matched entry that is already
    /// taken returns false.
    /// </summary>
    public bool IsAvailable(InteractableObjectsHandler handler)
    {
        AssignedItem assignedItem = items.Find((AssignedItem x) => x.ClickItemID == handler.name);
        if (assignedItem != null)
        {
            if (assignedItem.itemAvailable)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Classes 2, 8 and 5 unlock one achievement each on every pickup. Class 26 instead counts its
    /// pickups in player data and unlocks only on exactly the 100th: a stored 99 becomes 100 and
    /// unlocks, while 101 and later do not.
    /// </summary>
    private void CheckFarmableAchievement(ItemObject item)
    {
        switch (item.GetItem().item_class)
        {
            default:
                switch (item.GetItem().item_class)
                {
                    case 26:
                        {
                            // A missing counter starts from 0. A stored value is read back through
                            // ToString and int.Parse.
                            int milkedTimes = ((GameUtility.GetGamePlayer().GetData("BessyMilkedTimes") != null) ? int.Parse(GameUtility.GetGamePlayer().GetData("BessyMilkedTimes").ToString()) : 0);
                            milkedTimes++;
                            GameUtility.GetGamePlayer().SetData("BessyMilkedTimes", milkedTimes);
                            if (milkedTimes == 100)
                            {
                                BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(109);
                            }
                            break;
                        }
                }
                break;
            case 2:
                BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(107);
                break;
            case 8:
                BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(106);
                break;
            case 5:
                BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(105);
                break;
        }
    }

    public void OnClickItem(InteractableObjectsHandler handler)
    {
        // Only an entry that is still available is taken. The lookup in the else branch finds the
        // same object regardless of availability, to give the empty-handed message.
        AssignedItem assignedItem = items.Find((AssignedItem x) => x.ClickItemID == handler.name && x.itemAvailable);
        if (assignedItem != null)
        {
            // Availability is cleared both in this list and in the data container, keyed by
            // location, click ID and item ID. A second click therefore falls through to the else
            // branch.
            assignedItem.itemAvailable = false;
            farmableItemData.SetAvailable(placeController.SpecificLocation, assignedItem.ClickItemID, assignedItem.assignedObject.ItemID, val: false);
            string getString = "";
            // Only whether getDialogue is empty matters. If it is empty, the generic obtained text
            // is formatted with the item name. If not, a per-class text has its ($item)
            // placeholder replaced with that name.
            if (string.IsNullOrEmpty(assignedItem.getDialogue))
            {
                getString = string.Format(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("obtainedText"), BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_" + assignedItem.assignedObject.GetItem().id.ToString()));
            }
            else
            {
                getString = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("FARMABLE_REC_" + assignedItem.assignedObject.GetItem().item_class).Replace("($item)", BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_" + assignedItem.assignedObject.GetItem().id.ToString()));
            }
            // The obtained text can hold several lines separated by '/', and each is shown as its
            // own dialogue step.
            ParseOutput(getString, handler);
            BELRENEXSingletonBase<AnalyticsService>.Instance.ItemObtained(assignedItem.assignedObject.ItemID, AnalyticsService.ObtainedFrom.LOOT);
            CheckFarmableAchievement(assignedItem.assignedObject);
            DataContainerBase<InventoryDataContainer>.Instance.AddItem(assignedItem.assignedObject);
        }
        else
        {
            AssignedItem assignedItem2 = items.Find((AssignedItem x) => x.ClickItemID == handler.name);
            if (assignedItem2 != null)
            {
                // An empty noneDialogue shows the generic nothing-here text. The literal {none}
                // shows nothing and also skips TownSayClose. Any other value uses a per-class
                // localized line.
                if (string.IsNullOrEmpty(assignedItem2.noneDialogue))
                {
                    string sayString = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("nothingHereText");
                    SayOutput(sayString, handler);
                }
                else if (!(assignedItem2.noneDialogue == "{none}"))
                {
                    string sayString2 = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("FARMABLE_NREC_" + assignedItem2.ClassID);
                    SayOutput(sayString2, handler);
                }
            }
        }
    }

    private void ParseOutput(string raw, InteractableObjectsHandler handler)
    {
        string[] splitOutput = raw.Split('/');
        TownSayDialogue townSayDialogue = TownController.Instance.townSayDialogue;
        townSayDialogue.SetLeaveButton(false);
        townSayDialogue.SetPosition(HelperSide.BOTTOM);
        townSayDialogue.SetActive(true);
        townSayDialogue.TownShowUI();
        townSayDialogue.SetNullCharacter();
        townSayDialogue.SetContinueIndicator(true);
        townSayDialogue.SetNextMaskActive(true);
        SayOutputRecurse(splitOutput, townSayDialogue, handler, 0);
    }

    /// <summary>
    /// When line i finishes, its callback either says line i+1 or, after the last line, closes the
    /// dialogue. Example: for A/B/C, A and B are said, then the sound plays as C starts, and
    /// closing follows C. With a single line the sound plays at once.
    /// </summary>
    private void SayOutputRecurse(string[] toSay, TownSayDialogue townSayDialogue, InteractableObjectsHandler handler, int i)
    {
        System.Action queueAction = () =>
        {
            SayOutputRecurse(toSay, townSayDialogue, handler, i + 1);
        };

        System.Action finishSayAction = () =>
        {
            TownSayClose(townSayDialogue, handler);
        };

        if (i == toSay.Length - 1)
        {
            SoundService.Instance.PlaySFX("SFX_RelationshipIncrease");
        }
        townSayDialogue.Say(toSay[i], true, true, false, true, null, "", i < toSay.Length - 1 ? queueAction : finishSayAction, 60f);
    }

    private void SayOutput(string sayString, InteractableObjectsHandler handler)
    {
        TownSayDialogue townSayDialogue = TownController.Instance.townSayDialogue;
        townSayDialogue.SetLeaveButton(false);
        townSayDialogue.SetPosition(HelperSide.BOTTOM);
        townSayDialogue.SetActive(true);
        townSayDialogue.TownShowUI();
        townSayDialogue.SetNullCharacter();
        townSayDialogue.SetContinueIndicator(true);
        townSayDialogue.SetNextMaskActive(true);
        townSayDialogue.Say(sayString, true, true, false, true, null, "", delegate
        {
            TownSayClose(townSayDialogue, handler);
        }, 60f);
    }

    /// <summary>
    /// For TOGGLE objects the handler is passed to the manager's OnClickObj before the UI is
    /// hidden.
    /// </summary>
    public void TownSayClose(TownSayDialogue townSayDialogue, InteractableObjectsHandler handler)
    {
        if (handler.interactType == InteractType.TOGGLE)
        {
            interactableObjectsManager.OnClickObj(handler);
        }
        townSayDialogue.TownHideUI();
    }
}
