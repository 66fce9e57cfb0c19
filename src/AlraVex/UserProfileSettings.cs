namespace AlraVex
{
    /// <summary>
    /// The user's settings, kept in the player prefs. Auto-win is off until the user turns it on.
    /// </summary>
    public static class UserProfileSettings
    {
        const string autoWinKey = "user_profile_auto_win";

        public static bool AutoWinSetting
        {
            get { return (bool)MHPlayerPrefs.GetPref(PrefType.BOOL, autoWinKey, false); }
            set { MHPlayerPrefs.SetPref(PrefType.BOOL, autoWinKey, value); }
        }
    }
}
