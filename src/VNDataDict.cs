/*
 * Stores VN variables as string key/value pairs in a serializable list. A missing key reads as
 * "0", and pairs whose value is "0" are the ones the clear and remove methods purge. Integers and
 * bools are stored as strings ("1" or "0"). ConvertToDict and FromDict convert to and from
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VNKeyDataPair
{
    public string Key{get{return key;}}
    public string Data{get{return data;}}

    [SerializeField]
    private string key = "";
	
	[SerializeField]
	private string data = "";

    public VNKeyDataPair(string _key, string _value)
    {
		key = _key;
		data = _value;
	}

    public void SetVariable(string _value)
    {
        data = _value;
    }

    /// <summary>
    /// A value that is not an integer string, or that falls outside int range, makes int.Parse
    /// throw. The catch then leaves data unchanged and logs a warning.
    /// </summary>
    public void AddValue(int _value)
    {
        try
        {
            int totalValue = int.Parse(Data);
            totalValue += _value;
            data = totalValue.ToString();
        }
        catch
        {
            Debug.LogWarning(Key + " is not an INT- no changes made");
        }
    }
}

/*
    Saves data as key/value pairs where both are strings
*/
[Serializable]
public class VNDataDict
{
    public List<VNKeyDataPair> Data{get{return _data;}}

	[SerializeField]
	private List<VNKeyDataPair> _data = new List<VNKeyDataPair>();

    public void Clear()
    {
        _data.Clear();
    }

    /// <summary>
    /// If duplicate keys exist in the list, the later pair's value wins.
    /// </summary>
    public Dictionary<string,string> ConvertToDict()
    {
		Dictionary<string, string> _info = new Dictionary<string, string>();
		for (int i = 0; i < Data.Count; i++)
        {
			if (!_info.ContainsKey(Data[i].Key))
            {
				_info.Add(Data[i].Key, Data[i].Data);
			}
            else
            {
				_info[Data[i].Key] = Data[i].Data;
			}
		}
		return _info;
	}

	/// <summary>
	/// Every value must be a string or null; the cast throws for any other type, for example a
	/// boxed int.
	/// </summary>
	public void FromDict(Dictionary<string, object> info)
    {
        Clear();
		foreach (string key in info.Keys)
        {
			SetVariable(key, (string)info[key]);
		}
    }

    public VNKeyDataPair GetKeyDataPair(string key)
    {
        // Matching is an exact Equals on the key. The first matching pair is returned, or null if
        // none matches.
        VNKeyDataPair dataPair = Data.Find(x => x.Key.Equals(key));

        return dataPair;
    }

    public string GetData(string key)
    {
       
        VNKeyDataPair pair = GetKeyDataPair(key);

        if(pair != null)
        {
            return pair.Data;
        }

        // A missing key reads as "0", the same value the purge methods remove, so absent and zero
        // look alike.
        return "0";
    }

    /// <summary>
    /// true is stored as "1" and false as "0", so a false entry is dropped by the next purge.
    /// </summary>
    public void SetVariable(string key, bool data)
    {
        if(data)
        {
            SetVariable(key, 1);
        }
        else
        {
            SetVariable(key, 0);
        }
    }

    public void SetVariable(string key, int data)
    {
        string dataconvert = data.ToString();
        SetVariable(key, dataconvert);
    }

    /// <summary>
    /// Every key not in varsToSkip is set to "0", and its calendar entry is removed when the
    /// calendar container exists. The final RemoveAll then also drops any skipped key whose value
    /// was already "0".
    /// </summary>
    public void ClearVNVariables(List<string> varsToSkip)
    {
        for (int i = 0; i < _data.Count; i++)
        {
            if (!varsToSkip.Contains(_data[i].Key))
            {
                Debug.Log("Does not contain key " + _data[i].Key);
                _data[i].SetVariable("0");

                if (DataContainerBase<CalendarDataContainer>.Instance != null)
                {
                    DataContainerBase<CalendarDataContainer>.Instance.RemoveEntry(_data[i].Key);
                }
            }
            else
            {
                Debug.LogWarning("Contain key " + _data[i].Key);
            }
        }

        _data.RemoveAll(x => x.Data.Equals("0"));
    }

    /// <summary>
    /// SetVariable first adds any missing key with "0", and RemoveAll then deletes it, so removing
    /// an absent key leaves the list as it was.
    /// </summary>
    public void RemoveVNVariables(List<string> varsToRemove)
    {
        for (int i = 0; i < varsToRemove.Count; i++)
        {
            SetVariable(varsToRemove[i], 0);

            if (DataContainerBase<CalendarDataContainer>.Instance != null)
            {
                DataContainerBase<CalendarDataContainer>.Instance.RemoveEntry(varsToRemove[i]);
            }
        }

        _data.RemoveAll(x => x.Data.Equals("0"));
    }

    /// <summary>
    /// Updates the first pair with this key, or appends a new pair when none exists.
    /// </summary>
    public void SetVariable(string key, string data)
    {
        VNKeyDataPair dataPair = GetKeyDataPair(key);
 
        if (dataPair != null)
        {
            dataPair.SetVariable(data);

            return;
        }
        else
        {
            Debug.Log("No key " + key + " found nano");
            dataPair = new VNKeyDataPair(key, data);
            _data.Add(dataPair);
            return;
        }
    }
}
