/*
 * Resolves a gift given to a girl in town. Do looks up her preferences by girlID. For each
 * GiftResponseTypes value that matches the type number of her love, neutral or dislike list, it
 * scans that list for the gift's item ID. A hit makes ApplyGift change affection and remove the
 * item, and a random response of the matching kind then loads its VN scene. girlID comes from the
 * parent GirlController on enable, and Gift must be set before Do.
 */
using UnityEngine;
using System.Collections.Generic;
using ObriTro;
using UnityExtensions;

/// <summary>
/// Inspector-set pairing of a response kind with the dialogue passed to the VN scene loader.
/// </summary>
[System.Serializable]
public class GiftResponse
{
    public string name = "Gift Response";
    [SerializeField]
    private GiftResponseTypes _giftResponseType = GiftResponseTypes.NEUTRAL;

    [SerializeField]
    private string _dialogue;

    public GiftResponseTypes GiftResponseType
    {
        get
        {
            return _giftResponseType;
        }
    }

    public string Dialogue
    {
        get
        {
            return _dialogue;
        }
    }
}

public class GiftActivity : TownActivityBase
{
    public List<GiftResponse> giftResponses = new List<GiftResponse>();

    private Girls girlID;

    private ItemObject currentGift;

    public ItemObject Gift
    {
        set
        {
            currentGift = value;
        }
    }

    private void OnEnable()
    {
        girlID = GetComponentInParent<GirlController>().GirlID;
    }

    /// <summary>
    /// Filters by kind. With no match it logs an error and returns null, and a single match is
    /// returned as is. Several matches are picked uniformly because Random.Range's int upper bound
    /// is exclusive; for example, three matches give index 0, 1 or 2.
    /// </summary>
    public GiftResponse GetResponse(GiftResponseTypes responseType)
    {
        List<GiftResponse> responseList = giftResponses.FindAll(x => x.GiftResponseType == responseType);
        if (responseList.Count == 0)
        {
            Debug.LogError("NO GIFT RESPONSE FOR TYPE " + responseType);
            return null;
        }
        GiftResponse response = responseList[0];

        if (responseList.Count > 1)
        {
            response = responseList[Random.Range(0, responseList.Count)];
        }

        return response;
    }

    public override void Do()
    {
        // Without a gift the method returns before base.Do runs.
        if (currentGift == null)
        {
            Debug.LogError("currentGift IS NULL");
            return;
        }
        GirlGifts girlPreferences = GameLoader.Instance.GirlPreferencesData.Girls.Find(x => x.id == (int)girlID);
        GiftResponse giftResponse;

        // Gift is liked
        foreach (GiftResponseTypes giftPreference in System.Enum.GetValues(typeof(GiftResponseTypes)))
        {
            // Each enum value is compared with every list's type number; a value matching none of
            // the three logs an error, but the loop goes on.
            if((int)giftPreference == girlPreferences.LoveGifts.type)
            {
                foreach(Gift likedGifts in girlPreferences.LoveGifts.Gifts)
                {
                    if (ApplyGift(currentGift, likedGifts.id, 3))
                    {
                        giftResponse = GetResponse(GiftResponseTypes.LIKE);
                        if (giftResponse != null)
                            DataContainerBase<VNDataManager>.Instance.LoadVNScene(girlID, giftResponse.Dialogue);
                        // break ends only this list's scan after the first matching gift; the
                        // outer loop continues through the remaining enum values.
                        break;
                    }
                }
            }
            // Gift is neutral
            else if ((int)giftPreference == girlPreferences.NeutralGifts.type)
            {
                foreach (Gift neutralGifts in girlPreferences.NeutralGifts.Gifts)
                {
                    if (ApplyGift(currentGift, neutralGifts.id, 1))
                    {
                        giftResponse = GetResponse(GiftResponseTypes.NEUTRAL);
                        if (giftResponse != null)
                            DataContainerBase<VNDataManager>.Instance.LoadVNScene(girlID, giftResponse.Dialogue);
                        break;
                    }
                }
            }
            // Gift is dislike
            else if ((int)giftPreference == girlPreferences.DislikeGifts.type)
            {
                foreach (Gift hateGifts in girlPreferences.DislikeGifts.Gifts)
                {
                    if (ApplyGift(currentGift, hateGifts.id, -3))
                    {
                        giftResponse = GetResponse(GiftResponseTypes.DISLIKE);
                        if (giftResponse != null)
                            DataContainerBase<VNDataManager>.Instance.LoadVNScene(girlID, giftResponse.Dialogue);
                        break;
                    }
                }
            }
            else
            {
                Debug.LogError("GIFT RESPONSE TYPE DOES NOT EXIST");
            }
        }

        base.Do();
    }

    /// <summary>
    /// Returns false without side effects when the IDs differ. On a match, the base value (3 love,
    /// 1 neutral, -3 dislike) is added to each effect's value1 truncated to int. For example,
    /// dislike with one effect of 2.7 gives -3 + 2 = -1; affection then changes by that amount and
    /// the item is removed.
    /// </summary>
    private bool ApplyGift(ItemObject giftToBeGiven, int giftItemID, int addValue)
    {
        if (giftItemID == giftToBeGiven.ItemID)
        {
            int addedValue = addValue;
            foreach (Effect identityEffect in giftToBeGiven.GetItem().effects)
            {
                addedValue += (int)identityEffect.value1;
            }

            DataContainerBase<GirlsDataContainer>.Instance.ModifyAffection(girlID, addedValue);
            DataContainerBase<InventoryDataContainer>.Instance.RemoveItem(giftToBeGiven);
            return true;
        }
        return false;
    }
}
