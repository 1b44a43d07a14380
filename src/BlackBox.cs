/*
 * Stores values by key next to the string of each value's hash code, and on Get re-hashes the
 * stored value and compares; a mismatch sets the cheat flag and raises onCheater with the key.
 */
using System.Collections.Generic;

public static class BlackBox
{
    public delegate void OnCheater(string key);

    public static OnCheater onCheater;

    private static readonly string cheatKey = "bbCheater";
    private static Dictionary<string, object> values = new Dictionary<string, object>();
    private static Dictionary<string, string> hashes = new Dictionary<string, string>();

    public static void Set<T>(string key, T value)
    {
        values[key] = value;
        // Setting a key again overwrites both entries, so its hash is refreshed too.
        hashes[key] = value.GetHashCode().ToString();
    }

    public static T Get<T>(string key, T defaultValue)
    {
        if (values.ContainsKey(key) == false)
        {
            return defaultValue;
        }

        T value = (T)values[key];
        string valueHash = hashes[key];

        if (value.GetHashCode().ToString() != valueHash)
        {
            Set<bool>(cheatKey, true);
            onCheater(key);
        }

        return value;
    }

    public static void ResetCheatDetection()
    {
        Set<bool>(BlackBox.cheatKey, false);
    }

    public static bool CheatDetected()
    {
        // The default of true means CheatDetected reports true until ResetCheatDetection has
        // stored false.
        return Get<bool>(BlackBox.cheatKey, true);
    }
}
