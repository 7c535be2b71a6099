using UnityEngine;

/// <summary>
/// Static, so these settings survive scene loads. They reset to these defaults only when the app
/// starts.
/// </summary>
public static class GlobalStorage
{
    private static bool music = true;
    private static bool effects = true;
    private static bool doPeopleCalculations = true;
    private static bool boosterEnabled = false;

    public static bool Music
    {
        get {return music;}   // get method
        set {music = value;}  // set method
    }
    public static bool Effects
    {
        get {return effects;}   // get method
        set {effects = value;}  // set method
    }
    public static bool DoPeopleCalculations
    {
        get {return doPeopleCalculations;}   // get method
        set {doPeopleCalculations = value;}  // set method
    }
    public static bool BoosterEnabled
    {
        get {return boosterEnabled;}   // get method
        set {boosterEnabled = value;}  // set method
    }
}
