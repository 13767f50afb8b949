using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour
{

    /// <summary>
    /// Used as the starting language; Awake overwrites the instance field, so this does not decide
    /// the loaded language.
    /// </summary>
    public static Language DEFAULT = Language.Dutch;     // Standard language to start with
    public static bool FIRST_APPLICATION_LAUNCH = false;   // Set to true when the application launches for the first time


    /// <summary>
    /// Creates an array of Language instances based off of all Language enum values
    /// </summary>
    /// <returns></returns>
    private static Language[] CreateLanguages()
    {
        // Order follows the enum's declared values, so adding an enum member adds it here with no
        // other change.
        return (Language[])Enum.GetValues(typeof(Language));
    }

    /// <summary>
    /// A read only array of supported languages by this aplication
    /// </summary>
    public static Language[] Languages
    {
        get
        {
            return languages;
        }
    }

    /// <summary>
    /// A read only arry of supported languages by this application
    /// </summary>
    private static readonly Language[] languages = CreateLanguages();

    /// <summary>
    /// Gets/sets the currently used language in game
    /// </summary>
    public static Language CurrentLanguage
    {
        get
        {
            // Throws until a LanguageManager has woken (Awake sets Instance).
            return Instance.currentLanguage;
        }
        set
        {
            // Writes the field only; no preference is stored here, so this behaves the same as
            // CurrentLanguageWithoutSaving.
            Instance.currentLanguage = value;
        }
    }

    /// <summary>
    ///  Sets the current language without storing it in preferences
    /// </summary>
    public static Language CurrentLanguageWithoutSaving
    {
        set
        {
            Instance.currentLanguage = value;
        }
    }

    /// <summary>
    /// Gets the Language Manager instance
    /// </summary>
    public static LanguageManager Instance { get; private set; }

    /// <summary>
    /// The current language, access via CurrentLangauge for better usability
    /// </summary>
    public Language currentLanguage;

    /// <summary>
    /// The current language for other classes and components in the game.
    /// </summary>
    public Language curLang()
    {
        return currentLanguage;
    }

    /// <summary>
    /// Initializes the language manager
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // Let's look into the preferences to determine the language we should be saved to use.
        const string PREF_KEY = "lang";

        // load saved language, IF NONE SAVED, LOAD LANGUAGE SELECT
        if (PlayerPrefs.HasKey(PREF_KEY))
        {
            // Only the exact lowercase "dutch" selects Dutch; any other stored value falls back to
            // German, and English is never chosen here.
            if (PlayerPrefs.GetString(PREF_KEY).Equals("dutch"))
            {
                currentLanguage = Language.Dutch;
            }
            else
            {
                currentLanguage = Language.German;
            }
        }
        else
        {
            // Asked as the language buttons ask, so the choice shows and is not skipped again.
            PlayerPrefs.SetInt("wantToSelectLang", 1);
            SceneManager.LoadScene("LanguageSelect");
            // show select language menu
        }
    }
}
