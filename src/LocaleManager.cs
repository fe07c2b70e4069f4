using UnityEngine;

public static class LocaleManager
{
    /// <summary>
    /// Stores the language by number; NewLocalization reloads its texts on the next lookup.
    /// </summary>
    public static void ChangeLanguage(int language)
    {
        PlayerPrefs.SetInt("SelectedLanguage", language);
    }
}
