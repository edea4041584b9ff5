/*
 * Orders objects by their Transform name via string CompareTo, for non-generic sorting.
 */
using System.Collections;
using UnityEngine;

public class GameObjectNameComparer : IComparer
{
    int IComparer.Compare(object a, object b)
    {
        return ((Transform)a).name.CompareTo(((Transform)b).name);
    }
}
