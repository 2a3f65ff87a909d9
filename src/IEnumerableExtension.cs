/*
 * Adds an IsNullOrEmpty extension for any sequence. Null counts as empty, an ICollection is judged
 * by its Count, and any other sequence by Any().
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class IEnumerableExtension
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
        {
            return true;
        }
        // Reading Count lets collections answer without starting an enumeration.
        ICollection<T> collection = enumerable as ICollection<T>;
        if(collection != null)
        {
            return collection.Count < 1;
        }
        return enumerable.Any() == false;
    }

}
