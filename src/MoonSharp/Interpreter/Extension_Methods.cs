/*
 * Dictionary helpers. GetOrDefault returns the stored value, or default(TValue) such as null or 0,
 * without inserting anything. GetOrCreate calls creator only for a missing key and stores its
 * result, so later calls return that same value.
 */
using System;
using System.Collections.Generic;

namespace MoonSharp.Interpreter
{
	internal static class Extension_Methods
	{
		public static TValue GetOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;

			if (dictionary.TryGetValue(key, out value))
				return value;
			else
                return default(TValue);
		}

		public static TValue GetOrCreate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TValue> creator)
		{
			TValue value;

			if (!dictionary.TryGetValue(key, out value))
			{
				value = creator();
				dictionary.Add(key, value);
			}

			return value;
		}
	}
}
