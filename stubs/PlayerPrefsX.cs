// Replacement of PlayerPrefsX (Unify wiki "ArrayPrefs2"), only the bool part the scripts call,
// written for this project: a bool is kept in PlayerPrefs as the int 1 or 0.
using UnityEngine;

public class PlayerPrefsX
{
    /// <summary>Stores the bool; true when it was stored.</summary>
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    /// <summary>False when the key is missing.</summary>
    public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }
}
