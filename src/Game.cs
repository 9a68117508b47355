/*
 * Keeps the player's progress and settings as two in-memory tables, int values and bool values,
 * each by string key, behind one static instance. Get loads that instance through
 * PersistanceControl.Load on the first call. Reads return the caller's default for a key that was
 * never set. Writes stay in memory until flush hands the whole object to PersistanceControl.Save.
 * resetValues empties both tables without saving, and PushToCloud writes to CloudStore instead of
 * these tables.
 */
using System.Collections.Generic;

/// <summary>
/// The player's progress and settings, kept by key; PersistanceControl saves and loads it.
/// </summary>
[System.Serializable]
public class Game
{
    public const string LAST_PLAYED_LEVEL = "LAST_PLAYED_LEVEL";
    public const string PROGRESS_OVERALL = "PROGRESS_OVERALL";
    // STARS_FOR_LEVEL and LEVEL_FINISHED are followed by a level number.
    public const string STARS_FOR_LEVEL = "STARS_FOR_LEVEL";
    public const string LEVEL_FINISHED = "LEVEL_FINISHED";
    public const string SECRET_SHARE_FOUND = "SECRET_SHARE_FOUND";
    public const string SOUND = "SOUND";
    public const string MUSIC = "MUSIC";

    private static Game current;

    private Dictionary<string, int> integers = new Dictionary<string, int>();
    private Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public float startPlaytimeCurrentLevel;

    public static Game Get()
    {
        // Loading happens only while nothing is held, so later callers share one object and see
        // each other's unsaved writes.
        if (current == null)
        {
            current = PersistanceControl.Load();
        }
        return current;
    }

    public int GetIntegerForKey(string key, int defaultValue = 0)
    {
        int value;
        return integers.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetIntegerForKey(string key, int value)
    {
        integers[key] = value;
    }

    public bool GetBoolForKey(string key, bool defaultValue = false)
    {
        bool value;
        return bools.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetBoolForKey(string key, bool value)
    {
        bools[key] = value;
    }

    public void flush()
    {
        PersistanceControl.Save(this);
    }

    public void resetValues()
    {
        integers.Clear();
        bools.Clear();
    }

    public void PushToCloud(string key, object value)
    {
        CloudStore.Values[key] = value;
    }
}
