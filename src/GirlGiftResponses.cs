/*
 * Loads a character's gift response table from a text asset and picks a response for a given gift.
 * Init binds the owning controller, which supplies the character id and the last-gift record, and
 * Parse turns each row into a response set. GetGiftResponse looks up the preferred response type
 * and swaps in the duplicate type when the gift repeats the last one. While filtering, it exposes
 * the gift's item class to conditions through a VN variable, then returns a random match. The
 * first-love and ocarina checks evaluate their configured conditions and invert the result.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GirlGiftResponses 
{
	private const string VN_GIFT_VAR = "giftID";
	#region private fields
	[SerializeField]			private TextAsset giftResponsesText;
	[SerializeField]			private string FirstLoveCheck = "";
	[SerializeField]			private string firstLoveScene = "";
	[SerializeField]			private string ocarinaCheck = "";
	[SerializeField]			private string ocarinaScene = "";
	#endregion

	#region public fields
	public List<GiftResponsSet> GiftResponses = new List<GiftResponsSet>();
	#endregion

	#region private fields
	private GirlController controller;
	#endregion

	#region public properties
	public string FirstLoveScene {get{return firstLoveScene;}}
	public string OcarinaCheck {get{return ocarinaCheck;}}
	public string OcarinaScene {get{return ocarinaScene;}}
	#endregion

	#region public functions
	public void Init(GirlController girlController)
	{
		controller = girlController;
	}

	public void Parse()
	{
		Debug.Log("Parsing Girt Gift Responses");
		GiftResponses.Clear();
		
		string[] rows = giftResponsesText.text.Split ('\n');
		
		for (int i = 0; i < rows.Length; i++)
		{
			// Blank or whitespace-only rows, such as one after a trailing newline, are skipped,
			// and every other row must have five tab-separated columns.
			if(!string.IsNullOrEmpty(rows[i].Trim()))
			{
				GiftResponsSet toAdd = new GiftResponsSet();
				toAdd.ConvertRow(rows[i]);
				GiftResponses.Add(toAdd);
			}
		}
	}

	public GiftResponsSet GetGiftResponse(ItemObject gift)
	{
		GiftResponsSet result = new GiftResponsSet();
		GirlPreferences prefs = ObriTro.GameLoader.Instance.GirlPreferencesData;
		GiftResponseTypes prevResponseType = GiftResponseTypes.DUPE;
		GiftResponseTypes defResponseType = prefs.GetGiftResponse(controller.GirlID, gift.GetItem().item_class);

		//set dupe type
		if (controller.IsDupeGift(gift.GetItem()))
		{
			prevResponseType = defResponseType;
			defResponseType = GiftResponseTypes.DUPE;
		}
		// Conditions can read the gift's item class from this variable, and it is set back to 0
		// after selection.
		DataContainerBase<VNDataManager>.Instance.SetData(VN_GIFT_VAR, gift.GetItem().item_class);
		List<GiftResponsSet> filteredResponses = GiftResponses.FindAll(x => (x.ForResponseType == defResponseType) && x.CheckCondition());

		// If any matching row has its own condition true, rows without a condition are dropped, so
		// specific responses beat generic ones.
		if(filteredResponses.Exists(x => x.CheckConditionStrict()))//if has SPECIAL CONDITION overwrite all generec
		{
			result = RandomizeSet(filteredResponses.FindAll(x => x.CheckConditionStrict()));
		}
		else
		{
			result = RandomizeSet(filteredResponses);
		}
		DataContainerBase<VNDataManager>.Instance.SetData(VN_GIFT_VAR, 0);
		result.PrevResponseType = prevResponseType;
		return result;
	}

	private GiftResponsSet RandomizeSet(List<GiftResponsSet> rawResponses)
	{
		// The integer Random.Range excludes the upper bound, so any list index can come out, and
		// an empty list throws on indexing.
		int randomSet = Random.Range(0, rawResponses.Count);
		return rawResponses[randomSet];
	}

	public bool IsFirstLove()
	{
		// Both checks return the negated parse, so they are true when the configured condition is
		// false, and a parse error returns false.
		return ParseCondition(FirstLoveCheck, false, true);
	}

	public bool CanPlayOcarinaScene()
	{
		return ParseCondition(OcarinaCheck, false, true);
	}

	private bool ParseCondition(string condition, bool defaultBool, bool isInverse = false)
	{
		bool result = defaultBool;
		
		if (com.calitha.goldparser.MyParser.Instance == null)
			com.calitha.goldparser.MyParser.InitParser();
		
		try
		{
			if(isInverse)
				return !com.calitha.goldparser.MyParser.Instance.Parse(condition);
			else
				return com.calitha.goldparser.MyParser.Instance.Parse(condition);
		}
		catch
		{
			Debug.LogError("Error parsing first love condition <" + condition + ">");
			return result;
		}
	}

	#endregion
}
