/*
 * Builds per-girl scene lists from CSV text assets and decides whether each scene is unlocked by
 * checking global game variables. OverrideInstance triggers a full parse, so the asset service
 * must be ready by then. Each data row becomes a SceneDataHolder. The lists are rebuilt from
 * assets rather than saved, since ToDict and Load only defer to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SceneDataHolder
{
	public string blockName;

	public string scenePath;

	public string commandType;

	public List<string> conditionRequirements = new List<string>();

	public SceneDataHolder() {}

	public SceneDataHolder(string row)
	{
		FromRow(row);
	}

	/// <summary>
	/// Expects at least four comma-separated columns: path, command type, conditions split by '|',
	/// and block name. For example, a path of "Amy\\a1.txt" with conditions "x|y" gives scenePath
	/// "Amy/a1" and the conditions x and y. Shorter rows only log a warning and leave the fields
	/// unset.
	/// </summary>
	public void FromRow(string row)
	{
		if (string.IsNullOrEmpty(row))
		{
			return;
		}

		string[] cols = row.Split(',');

		if (cols.Length >= 4)
		{
			scenePath = cols[0].Trim();
			scenePath = scenePath.Replace(".txt", "");
			scenePath = scenePath.Replace("\\", "/");

			commandType = cols[1].Trim();
			// The row is split on commas first, so a condition cell cannot hold a comma even
			// inside quotes.
			var _tokens = cols[2].Replace("\"", "");
			var tokens = _tokens.Split('|');

			conditionRequirements.Clear();
			for (int i = 0; i < tokens.Length; i++)
			{
				conditionRequirements.Add(tokens[i].Trim());
			}

			blockName = cols[3].Trim();
		}
		else
		{
			Debug.LogWarning("Col " + row + " invalid");
		}
	}

	public bool IsUnlocked
	{
		get
		{
			// A scene is unlocked only if every condition's global variable
			// "[VNSCENE]path:condition" equals "1". An empty condition list stays locked; this
			// happens only when the row was never parsed.
			var isUnlocked = true;
			var actualPath = scenePath;
			
			
			
			// This one path is looked up under "/" instead of its own name.
			if (actualPath == "Prologue11/tutorial1-1")
			{
				actualPath = "/";
			}
			var varCheck = "[VNSCENE]" + actualPath;
			if (conditionRequirements.Count > 0)
			{
				for (int i = 0; i < conditionRequirements.Count; i++)
				{
				 
					var current = GameUtility.GetGameData().GetGlobalVariable(varCheck + ":" + conditionRequirements[i]);
					isUnlocked = isUnlocked && (current == "1");
				}
			}
			else
			{
				isUnlocked = false;
			}

			return isUnlocked;
		}
	}
}

public class SceneDataContainer : DataContainerBase<SceneDataContainer>, IDataContainer
{
	#region Details

	public List<SceneDataHolder> AmyScenes = new List<SceneDataHolder>();

	public List<SceneDataHolder> BeatriceScenes = new List<SceneDataHolder>();

	public List<SceneDataHolder> GiselleScenes = new List<SceneDataHolder>();

	public List<SceneDataHolder> KamalaScenes = new List<SceneDataHolder>();

	public List<SceneDataHolder> VelScenes = new List<SceneDataHolder>();

	public List<SceneDataHolder> OtherScenes = new List<SceneDataHolder>();

	#endregion

	#region Utility

	public override void OverrideInstance()
	{
		Instance = this;
		ParseAllSceneData();
	}

	public override Dictionary<string, object> ToDict()
	{
		var data = base.ToDict();
		return data;
	}

	public override void Load(Dictionary<string, object> info)
	{
		base.Load(info);
	}

	/// <summary>
	/// flatten all scene data into one list
	/// </summary>
	public void ParseAllSceneData()
	{
		ClearSceneData();
		ParseScenesForCategory("SceneList_Amy", AmyScenes);
		ParseScenesForCategory("SceneList_Beatrice", BeatriceScenes);
		ParseScenesForCategory("SceneList_Giselle", GiselleScenes);
		ParseScenesForCategory("SceneList_Kamala", KamalaScenes);
		ParseScenesForCategory("SceneList_Vel", VelScenes);
		// The Hugh list and the others list both append to OtherScenes, which was cleared once
		// above.
		ParseScenesForCategory("SceneList_Hugh", OtherScenes);
		ParseScenesForCategory("SceneList_Others", OtherScenes);
	}

	public void ParseScenesForCategory(string cat, List<SceneDataHolder> holder)
	{
		Debug.LogWarning("Printing shit for amy test");
		var raw = LoadSceneData(cat);
		ParseScenesData(raw, holder);
	}

	private void ParseScenesData(string _rawScene, List<SceneDataHolder> holder)
	{
		var _scenes = _rawScene.Split('\n');
		// Starts at 1 to skip the header row. Rows with an empty first column are skipped, and
		// rows with no block name, including malformed ones, are dropped.
		for (var i = 1; i < _scenes.Length; i++)
		{
			var parameters = _scenes[i].Split(',');

			if (string.IsNullOrEmpty(parameters[0]))
			{
				continue;
			}

			SceneDataHolder s = new SceneDataHolder(_scenes[i]);
			if (!string.IsNullOrEmpty(s.blockName))
			{
				holder.Add(s);
			}
		}
	}

	private string LoadSceneData(string _forCategory)
	{
		var _rawScene = "";
		_rawScene = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES,
			_forCategory).text;
		// Line endings are first normalised to "\n". A ";" at the end of a line then becomes "|",
		// which joins the next line into the same condition list.
		_rawScene = _rawScene.Replace("\r\n", "\n");
		_rawScene = _rawScene.Replace("\r", "\n");
		if (_rawScene.Contains(";\n"))
		{
			_rawScene = _rawScene.Replace(";\n", "|");
		}

		if (_rawScene.Contains(";\r"))
		{
			_rawScene = _rawScene.Replace(";\n", "|");
		}

		return _rawScene;
	}

	private void ClearSceneData()
	{
		AmyScenes.Clear();
		BeatriceScenes.Clear();
		GiselleScenes.Clear();
		KamalaScenes.Clear();
		VelScenes.Clear();
		OtherScenes.Clear();
	}


	public List<SceneDataHolder> GetScenesFor(Girls girlID)
	{
		// NOTGIRL and any unlisted value return OtherScenes.
		List<SceneDataHolder> data = OtherScenes;
		switch (girlID)
		{
			case Girls.FARMER:
				data = AmyScenes;
				break;
			case Girls.PRINCESS:
				data = BeatriceScenes;
				break;
			case Girls.HANDMAIDEN:
				data = KamalaScenes;
				break;
			case Girls.NURSE:
				data = GiselleScenes;
				break;
			case Girls.WARRIOR:
				data = VelScenes;
				break;
			case Girls.NOTGIRL:
				break;
		}

		return data;
	}

	#endregion
}
