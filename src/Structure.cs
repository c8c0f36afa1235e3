/*
 * Three small records, each serialised to JSON by ToString through JsonUtility, which writes their
 * public fields.
 */
using UnityEngine;
public class LevelCache
{
    public int FBId;
    public int Chapter;
    public int Level;
    public int Score;

    public bool IsGetCrown;

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
public class PhysicalCache
{
    /// <summary>
    /// A new PhysicalCache starts with count 4 and time 1.
    /// </summary>
    public int mPhysicalCount = 4;

    public int mPhysicalTime = 1;

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
public class AudioCache
{
    public bool IsMusicMuteOn;

    public bool IsSoundMuteOn;

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
