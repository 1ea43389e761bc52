/*
 * Finds Unity objects by exact name or by name substring among everything
 * Resources.FindObjectsOfTypeAll returns. That set includes inactive objects and loaded assets as
 * well as active scene objects. The single-result lookups return the first match in that array, or
 * null when nothing matches.
 */
using UnityEngine;
using System;

public class Helpers {

    /// <summary>
    /// Compares names exactly and returns the first object of the given type with that name.
    /// </summary>
    public static UnityEngine.Object Find(string name, Type type) {
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(type);
        foreach (UnityEngine.Object o in objs) {
            if (o.name == name) {
                return o;
            }
        }
        return null;
    }

    public static GameObject[] FindAll(Type type) {
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(type);
        Debug.Log(objs.Length);
        // A Component maps to the GameObject it sits on, and a GameObject maps to itself. Any
        // other object type becomes a null entry.
        return Array.ConvertAll(objs, o => o is Component ? ((Component)o).gameObject : o as GameObject);
    }

    public static GameObject Find(string name) {
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (UnityEngine.Object o in objs) {
            if (o.name == name) {
                return o as GameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Makes two passes, counting first and then filling, so the array is exactly sized. The match
    /// is a substring test, so "Coin" matches both "Coin_01" and "BigCoin".
    /// </summary>
    public static GameObject[] FindAll(string name) {
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        int count = 0;
        foreach (UnityEngine.Object o in objs) {
            if (o.name.Contains(name)) {
                count++;
            }
        }
        GameObject[] result = new GameObject[count];
        count = 0;
        for (int i = 0; i < objs.Length; i++) {
            if (objs[i].name.Contains(name)) {
                result[count] = objs[i] as GameObject;
                count++;
            }
        }
        return result;
    }
}
