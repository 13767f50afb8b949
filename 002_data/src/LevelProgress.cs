/*
 * Keeps one progress record per language for a single poem's level. The public methods read or
 * change the entry for the language currently set on the LanguageManager. Calls that change
 * gameplay state write that entry to disk with BinaryFormatter. The file sits under the persistent
 * data path and is named from the poem ID and the language. LoadFromDisk reads the file back
 * through a restricting binder, and a missing or unreadable file is replaced by the in-memory
 * record. The dictionary is built in Awake, so every other call must come after Awake has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelProgress : MonoBehaviour {
    /// <summary>
    /// Supplies the poem and its poemID; the ID is part of the save file name, and
    /// GetFullPathOnDisk returns null while this is null.
    /// </summary>
    public MultiLanguagePoemSupplier poemSupplier;
    public gamesetup.Level defaultLevel;


    /// <summary>
    /// Holds one entry for every language in LanguageManager.Languages, each a separate
    /// ProgressData object, so changing one language's progress leaves the others untouched.
    /// </summary>
    private Dictionary<Language, ProgressData> progressDatas;

    /// <summary>
    /// Logs a missing poem supplier and then builds fresh default entries (unlocked, not in
    /// progress, highscore 0). Any dictionary present before Awake ends up replaced.
    /// </summary>
    private void Awake() {
        if (poemSupplier == null) {
            Debug.LogError("No poem supplier in " + gameObject.GetEditorPath());
        }
        if (progressDatas == null) {
            progressDatas = CreateProgressDataPerLanguage(new ProgressData());
        }
        
        
        progressDatas = CreateProgressDataPerLanguage(new ProgressData());
    }


    void Start() {


    }

    /// <summary>
    /// The level is initialized with the current poem before both are handed to the reset. The
    /// entry is marked in progress before the save, so the written file records the restart.
    /// </summary>
    public void RestartLevel() {
        var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
        PoemVO poem = poemSupplier.GetPoemVO();
        defaultLevel.Initialize(poem);
        progressDatas[language].inProgress = true;
        GameProgressDataUtil.ResetFromPoemAndLevel(poem, defaultLevel, progressDatas[language].gameProgressData);
        SaveToDisk(language);
    }

    public int GetHighscore() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].highScore;
    }

    public bool GetCompleted() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].completed;
    }

    public bool GetUnlocked() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].unlocked;
    }

    public bool GetInProgress() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].inProgress;
    }

    public void SetInProgress(bool inProgress) {
        progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].inProgress = inProgress;
    }

    public int GetInProgressCurrentScore() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.currentScore;
    }

    public int GetInProgressComboLength() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.currentCombo.Count;
    }
    

    public int GetInProgressWordsInListLength() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.wordsInList.Count;
    }

    /// <summary>
    /// A word counts as solved once it is in wordsInPoem, and the lookup uses WordDef's own
    /// equality.
    /// </summary>
    public bool IsSolved(GameProgressData.WordDef wordDef) {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.wordsInPoem.Contains(wordDef); 
    }


    public int GetInProgressWordsInPoemLength() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.wordsInPoem.Count;
    }

    /// <summary>
    /// Does not clear the combo; it only pushes the current combo length to the multiplier, so a
    /// three-word combo sets multiplier 3.
    /// </summary>
    public void resetCombo() {
		MultiplierController.Instance.SetMultiplier(progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.currentCombo.Count);
    }

    

    /// <summary>
    /// Completion and not-in-progress are set together before the save, so the file never holds a
    /// level that is both completed and in progress.
    /// </summary>
    public void SetCompletedAndSave() {
        var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
        progressDatas[language].completed = true;
        progressDatas[language].inProgress = false;
        SaveToDisk(language);
        InitiateMyPoemFiller();
    }

    private void InitiateMyPoemFiller() {
        PoemVO fillerPoemVO = GameManagerZaldetor.Instance.appProgress.currentLevelProgress.poemSupplier.GetPoemVO();
    }

    /// <summary>
    /// The highscore only ever rises, because it takes the larger value. With a highscore of 120, a
    /// current score of 90 leaves it at 120, while a current score of 150 raises it to 150.
    /// </summary>
    public GameProgressStep UpdateScoreCorrectAndSave(data.WordVO inPoemWordVO) {
        var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
        GameProgressStep gameProgressStep = GameProgressDataUtil.UpdateScoreCorrect(inPoemWordVO, progressDatas[language].gameProgressData);
        progressDatas[language].highScore = Mathf.Max(progressDatas[language].highScore, progressDatas[language].gameProgressData.currentScore);
        SaveToDisk(language);
        return gameProgressStep;
    }

    /// <summary>
    /// Clearing first means the multiplier is set from a count of 0, and only then is the result
    /// saved.
    /// </summary>
    public void ClearComboAndSave() {
        var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
        progressDatas[language].gameProgressData.currentCombo.Clear();
		MultiplierController.Instance.SetMultiplier(progressDatas[language].gameProgressData.currentCombo.Count);
        SaveToDisk(language);
    }

    public int GetComboLength() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].gameProgressData.currentCombo.Count;
    }

    /// <summary>
    /// Writes only the given language's record and creates the progress directory if needed.
    /// FileMode.Create truncates an existing file, so old content is fully replaced.
    /// </summary>
    private void SaveToDisk(Language language) {
        string fullPathOnDisk = GetFullPathOnDisk(language);

        Debug.Log(fullPathOnDisk);

        string directoryName = Path.GetDirectoryName(fullPathOnDisk);
        if (!Directory.Exists(directoryName)) {
            Directory.CreateDirectory(directoryName);
        }

        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

        using (Stream stream = File.Open(fullPathOnDisk, FileMode.Create)) {
            bf.Serialize(stream, progressDatas[language]);
        }
    }

    /// <summary>
    /// Loads only the current language's entry. With no file yet, the in-memory record is written
    /// so a file exists next time. If the poem is missing, the entry is left as it is and an error
    /// is logged.
    /// </summary>
    public void LoadFromDisk() {
        var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
        string fullPathOnDisk = GetFullPathOnDisk(language);

        if (!File.Exists(fullPathOnDisk)) {
            Debug.Log("Cant find file so creating new");
            SaveToDisk(language);
        } else {
            if (poemSupplier.GetPoemVO() != null) {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // Limits which types the stream may name; see ProgressDataBinder.
                bf.Binder = new ProgressDataBinder();
                using (Stream stream = File.Open(fullPathOnDisk, FileMode.Open)) {
                    try {
                        ProgressData progressData = (ProgressData) bf.Deserialize(stream);

                        // On a version mismatch the record is stamped with the running version,
                        // copied in and saved again at once. The stream is closed first because
                        // File.Open holds the file without sharing, and SaveToDisk reopens the
                        // same path. The return skips the copy below.
                        if (progressData.release != Application.version) {
                            progressData.release = Application.version;
                            stream.Close();
                            //Save New Progress
                            progressDatas[language].SetFrom(progressData);
                            SaveToDisk(language);
                            return;
                        } else {
                            Debug.Log(Application.version);
                        }


                        progressDatas[language].SetFrom(progressData);
                    } catch (System.Runtime.Serialization.SerializationException e) {
                        Debug.LogError("Can't deserialize ProgressData file (" + e.Message + "). Saving as default");
                        stream.Close();
                        SaveToDisk(language);
                    }
                }
            } else {
                Debug.LogError("Can't load progress from " + poemSupplier.poemID + " (" + language + "), cuz poem does not exist!!!");
            }
        }
    }

    /// <summary>
    /// Allows types from the assembly that holds LevelProgress, or mscorlib types whose name starts
    /// with System.Collections.Generic. A generic List from mscorlib passes, while a System.IO type
    /// from mscorlib throws.
    /// </summary>
    private sealed class ProgressDataBinder : System.Runtime.Serialization.SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            string ownAssembly = typeof(LevelProgress).Assembly.GetName().Name;
            // Parsing the name drops version, culture and key, so only simple assembly names are
            // compared.
            string requestedAssembly = new System.Reflection.AssemblyName(assemblyName).Name;
            bool allowed = requestedAssembly == ownAssembly
                || (requestedAssembly == "mscorlib" && typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal));
            if (!allowed) {
                throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
            }
            return Type.GetType(typeName + ", " + assemblyName);
        }
    }

    /// <summary>
    /// The record that is saved per language and file; its fields must stay serializable for
    /// BinaryFormatter.
    /// </summary>
    [Serializable]
    private class ProgressData {
        public bool unlocked;
        public bool inProgress;
        public int highScore;
        public bool completed;
        public GameProgressData gameProgressData = new GameProgressData();
        /// <summary>
        /// The app version the data was last saved by; new data starts at "1".
        /// </summary>
        public string release = "1";

        public ProgressData() {
            unlocked = true;
            inProgress = false;
            highScore = 0;
            completed = false;
            gameProgressData = new GameProgressData();
        }

        /// <summary>
        /// Copies every field and takes gameProgressData.Clone() rather than the source's
        /// reference, which is what lets the per-language entries start from one template.
        /// </summary>
        public void SetFrom(ProgressData source) {
            unlocked = source.unlocked;
            inProgress = source.inProgress;
            highScore = source.highScore;
            completed = source.completed;
            release = source.release;
            gameProgressData = source.gameProgressData.Clone();
        }

    }

    /// <summary>
    /// For poemID "p1" the path is persistentDataPath + "/progress/p1_" + the language's string
    /// form + ".progress".
    /// </summary>
    private string GetFullPathOnDisk(Language language) {
        if (poemSupplier == null) {
            return null;
        }

        return Application.persistentDataPath + "/progress/" + poemSupplier.poemID + "_" + language + ".progress";
    }

    /// <summary>
    /// Gives one entry per language with the same value; Add throws if LanguageManager.Languages
    /// repeats a language.
    /// </summary>
    private static Dictionary<Language, bool> CreateBoolsPerLanguage(bool val) {
        Dictionary<Language, bool> output = new Dictionary<Language, bool>();
        foreach (Language language in LanguageManager.Languages) {
            output.Add(language, val);
        }
        return output;
    }

    private static Dictionary<Language, int> CreateIntsPerLanguage(int val) {
        Dictionary<Language, int> output = new Dictionary<Language, int>();
        foreach (Language language in LanguageManager.Languages) {
            output.Add(language, val);
        }
        return output;
    }

    private static Dictionary<Language, GameProgressDataUtil> CreateGameProgressesPerLanguage() {
        Dictionary<Language, GameProgressDataUtil> output = new Dictionary<Language, GameProgressDataUtil>();
        foreach (Language language in LanguageManager.Languages) {
            output.Add(language, new GameProgressDataUtil());
        }
        return output;
    }

    /// <summary>
    /// The template pd is only read. Each language gets its own new ProgressData filled through
    /// SetFrom, so no two entries are the same object.
    /// </summary>
    private static Dictionary<Language, ProgressData> CreateProgressDataPerLanguage(ProgressData pd) {
        Dictionary<Language, ProgressData> output = new Dictionary<Language, ProgressData>();
        foreach (Language language in LanguageManager.Languages) {
            ProgressData newProgress = new ProgressData();
            newProgress.SetFrom(pd);
            output.Add(language, newProgress);
        }
        return output;
    }

    /// <summary>
    /// Returns the same flag as GetCompleted.
    /// </summary>
    public bool isCompleted() {
        return progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].completed;
    }



    public void wordCount() {


    }
    /// <summary>
    /// The maximum and the score both come from the current language.
    /// </summary>
    public float CalculateRank() {
        PoemVO score = poemSupplier.GetPoemVO();
        int currentScore = progressDatas[GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage].highScore;
        int maxScore = score.MaximumScore;
        // Float division gives the share of the maximum reached, for example 45 / 60 = 0.75.
        return (float)currentScore / (float)maxScore;
    }

}
