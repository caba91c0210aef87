/*
 * A two-level dictionary whose indexer creates an empty inner dictionary for any missing outer
 * key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }

            TryGetValue(key, out var result);
            return result;
        }
    }

    /// <summary>
    /// Checks both keys without creating an inner dictionary.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        TryGetValue(key1, out var dictionary);
        if (dictionary == null)
        {
            return false;
        }

        return dictionary.ContainsKey(key2);
    }
}
