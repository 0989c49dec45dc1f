/*
 * Picks a uniformly random element; on an empty list Range(0, 0) returns 0 and the indexer throws.
 */
using System.Collections.Generic;

public static class ListExtensions {

    public static T RandomItem<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
