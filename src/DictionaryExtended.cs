/*
 * A save-file dictionary as the JSON reader gives it back (nested Dictionary<string, object>,
 * arrays, int/long/double, string, bool) with a typed Get: a missing or null key gives default(T),
 * and a number of another type is converted, so a stored long or double reads back as an int.
 */
using System;
using System.Collections.Generic;

public class DictionaryExtended : Dictionary<string, object>
{
	public DictionaryExtended(Dictionary<string, object> dictionary) : base(dictionary)
	{
	}

	public T Get<T>(string key)
	{
		object value;
		if (!TryGetValue(key, out value) || value == null)
		{
			return default(T);
		}
		if (value is T)
		{
			return (T)value;
		}
		return (T)Convert.ChangeType(value, typeof(T));
	}
}
