/*
 * Holds one gift response row: response type, expression, text, voice file and condition, filled
 * from a tab-separated line. Conditions go through the shared parser, which is created on first
 * use. An empty condition passes a normal check but fails a strict one, which lets callers pick
 * out only the rows that carry their own condition.
 */
using UnityEngine;

[System.Serializable]
public class GiftResponsSet
{
	#region public fields
	[SerializeField]			private GiftResponseTypes _forResponseType = GiftResponseTypes.NEUTRAL;
	[SerializeField]			private string _expression = "";
	[SerializeField]			private string _responseText = "";
	[SerializeField]			private string _voFile = "";
	[SerializeField]			private string _responseCondition = "";

	/// <summary>
	/// GetGiftResponse sets this to the preferred type when the gift was a repeat and the DUPE row
	/// was chosen.
	/// </summary>
	public GiftResponseTypes PrevResponseType = GiftResponseTypes.DUPE;
	#endregion

	#region public properties
	public GiftResponseTypes ForResponseType {get{return _forResponseType;}}
	public string Expressions {get{return _expression;}}
	public string ResponseText {get{return _responseText;}}
	public string VOFile {get{return _voFile;}}
	public string ResponseCondition {get{return _responseCondition;}}
	#endregion

	#region public functions
	public void ConvertRow(string row)
	{
		string[] items = row.Split('\t');
		Debug.Log("Parsing " + row);
		// The first column is the numeric value of the response type, and int.Parse throws on
		// other text. Fewer than five columns throws an index error, and fields are stored
		// untrimmed.
		_forResponseType = (GiftResponseTypes) int.Parse(items[0]);
		_expression = items[1];
		_responseText = items[2];
		_voFile = items[3];
		_responseCondition = items[4];
	}

	public bool CheckCondition(bool isStrict = false)
	{
		if(string.IsNullOrEmpty(ResponseCondition))
		{
			if(isStrict)
				return false;
			else
				return true;
		}

		if (com.calitha.goldparser.MyParser.Instance == null)
			com.calitha.goldparser.MyParser.InitParser();
		
		try
		{
			return com.calitha.goldparser.MyParser.Instance.Parse(ResponseCondition);
		}
		catch
		{
			Debug.LogError("Error processing condition <" + ResponseCondition + "> of greeting " + ResponseText);
			return false;
		}
	}

	public bool CheckConditionStrict()
	{
		return CheckCondition(true);
	}
	#endregion
}
