using UnityEngine;
using System.Collections.Generic;

public class NewLocalization : MonoBehaviour
{

    // Supported languages, stored by number in PlayerPrefs
    public enum Language
    {
        English = 0,
        Finnish = 1
    }

    // Class used to store a single text element
    [System.Serializable]
    public class TextContent
    {
        public string id;
        public string content;
    }

    // Contains a language and all its corresponding texts
    [System.Serializable]
    public class LanguagePack
    {
        public Language language;
        public TextContent[] textContent;
    }

    // All loaded languages
    [SerializeField]
    private LanguagePack[] Localization;

    // Active texts
    private Dictionary<string, string> _texts;

    // Last loaded language
    private Language _loadedLanguage;

    // Singleton
    public static NewLocalization Instance;

    static bool _loaded = false;

    /// <summary>
    /// Only the first instance loads and persists across scenes; later copies return early and
    /// Instance still points to the first one.
    /// </summary>
    void Awake()
    {
        if (_loaded)
        {
            return;
        }
        DontDestroyOnLoad(this);
        NewLocalization.Instance = this;
        LoadLanguage();
        _loaded = true;
    }

    // Load all texts of the selected language pack
    private void LoadLanguage()
    {
        // With no stored choice the language is English (0).
        int currentLanguage = PlayerPrefs.HasKey("SelectedLanguage") ? PlayerPrefs.GetInt("SelectedLanguage") : 0;
        
        // Iterate all language packs
        foreach (LanguagePack lang in Localization)
        {
            // If it's not the one previously chosen, skip to the next
            if (!lang.language.Equals((Language)currentLanguage))
            {
                continue;
            }

            // Clear the old texts
            _texts = new Dictionary<string, string>();

            // Load new texts
            foreach (TextContent tc in lang.textContent)
            {
                // A repeated id keeps its first content and logs an error.
                if (_texts.ContainsKey(tc.id))
                {
                    Debug.LogError(string.Format("Unable to add id {0}, id is already defined. They need to be unique.", tc.id));
                }
                else
                {
                    _texts.Add(tc.id, tc.content);
                }
            }
            _loadedLanguage = (Language)currentLanguage;
        }

        // If no pack matches the language, texts stay empty and every lookup returns the error
        // string.
        if (_texts == null)
        {
            _texts = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Returns the text with the given id in the currently selected language
    /// </summary>
    public string GetText(string id)
    {
        int selectedLanguage = PlayerPrefs.HasKey("SelectedLanguage") ? PlayerPrefs.GetInt("SelectedLanguage") : 0;

        // Reloads when the stored language changed after the last load, so switching language
        // needs no restart.
        if (selectedLanguage != (int) _loadedLanguage)
        {
            LoadLanguage();
        }

        if (_texts == null)
        {
            Debug.LogError("Localization is null, unable to pull text with the id " + id);
            return string.Empty;
        }

        if (_texts.ContainsKey(id))
        {
            return _texts[id];
        }
        
        Debug.LogWarning(string.Format("Unlocalized id {0}, returning default.", id));
        return "--ERROR: Unknown id";
        
    }
}
