/*
 * Holds one greeting row, either built directly or filled from a tab-separated line with every
 * field trimmed: arc, expression, text, voice file and condition. Its condition goes through the
 * shared parser, which is created on first use. An empty condition passes, and a parse error fails
 * with a logged error.
 */
using UnityEngine;

[System.Serializable]
public class GreetingSet 
{
	#region private fields
	[SerializeField]			private int _forArc;
	[SerializeField]			private string _expression = "";
	[SerializeField]			private string _greetingText = "";
	[SerializeField]			private string _voFile = "";
	[SerializeField]			private string _greetingCondition = "";
	#endregion

	#region public properties
	public int ForArc {get{return _forArc;}}
	public string Expression {get{return _expression;}}
	public string GreetingText {get{return _greetingText;}}
	public string VOFile {get{return _voFile;}}
	public string GreetingCondition {get{return _greetingCondition;}}
	#endregion

	#region public functions
	public GreetingSet()
	{

	}

	public GreetingSet(string toSetExpression, string toGreetText)
	{
		_expression = toSetExpression;
		_greetingText = toGreetText;
	}

	//forArc	expressionType	greetingText	voFile	triggerVar
	public void ConvertRow(string row)
	{
		string[] items = row.Split('\t');
		// A non-numeric first column makes int.Parse throw, and fewer than five columns throws an
		// index error.
		_forArc = int.Parse(items[0].Trim());
		_expression = items[1].Trim();
		_greetingText = items[2].Trim();
		_voFile = items[3].Trim();
		_greetingCondition = items[4].Trim();
	}

	public bool CheckCondition()
	{
		if (string.IsNullOrEmpty(GreetingCondition))
		{
			return true;
		}

		if (com.calitha.goldparser.MyParser.Instance == null)
			com.calitha.goldparser.MyParser.InitParser();
		
		try
		{
			return com.calitha.goldparser.MyParser.Instance.Parse(GreetingCondition);
		}
		catch
		{
			Debug.LogError("Error processing condition <" + GreetingCondition + "> of greeting " + GreetingText);
			return false;
		}	
	}

	#endregion
}
