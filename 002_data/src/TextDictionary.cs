using System.Collections.Generic;
using data.categories;

/// <summary>
/// Dictionary class that contains all text data for multiple languages
/// </summary>
public class TextDictionary
{
    /// <summary>
    /// Each entry fills all three language dictionaries; a TextDefinition listed twice makes the
    /// constructor throw on Add, and one left out makes GetTextFor throw KeyNotFoundException.
    /// </summary>
    private static TextData[] textDatas = new TextData[] { 
        // text data per enum value
        new TextData(TextDefinition.Empty, string.Empty, string.Empty, string.Empty),
        new TextData(TextDefinition.LanguageHelpText
            , "De taal kan later gewijzigd worden onder instellingen."
            , "Die Sprache können Sie später unter den Einstellungen ändern."
            , "The language can be changed under settings."),
        new TextData(TextDefinition.LoadingPleaseWait, "Spel wordt geladen... een moment geduld a.u.b.", "Das Spiel wird geladen... einen Moment bitte.", "Game loading... please wait."),
        new TextData(TextDefinition.Version, "versie", "Version", "version"),
        new TextData(TextDefinition.VersionAndCopyrightText
            , "Puzzling Poetry versie {0}. Copyright {1} Brightmoor Games & Nora Vale"
            , "Puzzling Poetry Version {0}. Copyright {1} Brightmoor Games & Nora Vale"
            , "Puzzling Poetry version {0}. Copyright {1} Brightmoor Games & Nora Vale"),
        new TextData(TextDefinition.IntroMenuPlay, "Speel", "Spiel", "Play"),
        new TextData(TextDefinition.IntroMenuRecite, "Luister", "Anhören", "Listen"),
        new TextData(TextDefinition.IntroMenuBack, "Menu", "Menü", "Menu"),
        new TextData(TextDefinition.PauseMenuContinue, "Hervat", "Fortsetzen", "Resume"),
        new TextData(TextDefinition.PauseMenuRestart, "Herstart", "Neustart", "Restart"),
        new TextData(TextDefinition.PauseMenuBack, "Menu", "Menü", "Menu"),
        new TextData(TextDefinition.PoemReadingMenuContinue, "Lees", "Lesen", "Read"),
        new TextData(TextDefinition.PoemReadingMenuPlayAudio, "Start", "Starten", "Start"),
        new TextData(TextDefinition.PoemReadingMenuStopAudio, "Stop", "Stoppen", "Stop"),
        new TextData(TextDefinition.PoemReadingMenuBack, "Menu", "Menü", "Menu"),
        new TextData(TextDefinition.CategoryWoordSoort, "soort", "Art", "class"),
        new TextData(TextDefinition.CategoryWoordLengte, "lengte", "Länge", "length"),
    };
    /// <summary>
    /// Built once in the static initializer, after textDatas because of its declaration order;
    /// moving this above textDatas would make the constructor loop over null.
    /// </summary>
    private static TextDictionary instance = new TextDictionary();

    /// <summary>
    /// Retrieves the text in the curren language as set by the LanguageManager
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string GetText(TextDefinition text)
    {
        // Reads the language from the LanguageManager on GameManagerZaldetor.Instance rather than
        // LanguageManager.Instance, so that component must sit on the same object.
        return instance.GetTextFor(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage, text);
    }

    /// <summary>
    /// retrieves text based on the LevelType's category index
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string GetText(CategoryType ct)
    {
        return instance.GetTextFor(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage, ct);
    }

    /// <summary>
    /// Retrieves the corresponding string for a certain category 
    /// </summary>
    /// <param name="language"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public string GetTextFor(Language language, CategoryType ct)
    {
        // Category types without a case here return an empty string instead of failing.
        switch (ct)
        {
            case CategoryType.woordLengte:
                return GetTextFor(language, TextDefinition.CategoryWoordLengte);
            case CategoryType.woordSoort:
                return GetTextFor(language, TextDefinition.CategoryWoordSoort);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Constructs the TextDictionary instance.
    /// </summary>
    private TextDictionary()
    {

        // Dictionary.Add throws on a duplicate key, so a repeated TextDefinition in textDatas
        // stops the class from loading at all.
        foreach (var text in textDatas)
        {
            dutch.Add(text.textDefinition, text.dutch);
            german.Add(text.textDefinition, text.german);
            english.Add(text.textDefinition, text.english);
        }
    }

    private Dictionary<TextDefinition, string> dutch = new Dictionary<TextDefinition, string>();
    private Dictionary<TextDefinition, string> german = new Dictionary<TextDefinition, string>();
    private Dictionary<TextDefinition, string> english = new Dictionary<TextDefinition, string>();

    /// <summary>
    /// Returns the text for a given enum value
    /// </summary>
    /// <param name="text">The enum value to retrieve text for</param>
    /// <returns></returns>
    public string GetTextFor(Language language, TextDefinition text)
    {
        switch (language)
        {
            case Language.Dutch:
                // Indexer throws for a definition missing from textDatas rather than returning
                // empty text.
                return dutch[text];
            case Language.German:
                return german[text];
            case Language.English:
                return english[text];
            // Only reached for a Language value outside the three handled cases.
            default:
                return string.Empty;
        }

    }


    /// <summary>
    /// A simple container structure for text data
    /// </summary>
    private struct TextData
    {
        public TextDefinition textDefinition;
        public string dutch, german, english;

        public TextData(TextDefinition textDefinition, string dutch, string german, string english)
        {
            this.textDefinition = textDefinition;
            this.dutch = dutch;
            this.german = german;
            this.english = english;
        }
    }

}
