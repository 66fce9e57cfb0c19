/*
 * Holds the rate-us module settings and a persisted flag that records whether the rate modal was
 * shown; RateUsNode checks that flag before opening the modal.
 */
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using UnityEngine;

[System.Serializable]
public class RateUsScreenMHModule : MHModule
{
    public MHModuleProperty show_after_round = new MHModuleProperty("show_after_wins", "0");
}

public class RateHelper : MonoBehaviour
{
    public enum RateModalType
    {
        likeUs,
        rateUs
    }
    
    private static string alreadyShownRateModalPrefsKey = "alreadyShownRateModalPrefsKey";

    /// <summary>
    /// Reads the flag as a BOOL pref, with false as the supplied default.
    /// </summary>
    public static bool WasRateModalShown()
    {
        return (bool)MHPlayerPrefs.GetPref(PrefType.BOOL, alreadyShownRateModalPrefsKey, false);
    }

    public static void SetRateModalShown(bool wasShown)
    {
        MHPlayerPrefs.SetPref(PrefType.BOOL, alreadyShownRateModalPrefsKey, wasShown);
    }
}
