/*
 * Reads a poem from one of three JSON text assets (Dutch, German or English) and turns it into a
 * PoemVO for that language, stored in poemVOs under the language. Awake parses only the current
 * language. CreatePoemVOsAndAudioPaths parses every language in LanguageManager.Languages. After
 * each parse, SetPoemID checks the poem's id against poemID, so all language versions must share
 * one id. GetPoemVO then returns the parsed poem for whatever language is current at call time.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiLanguagePoemSupplier : MonoBehaviour {
	public string poemID;

	public TextAsset dutchJSON;
	public TextAsset germanJSON;
	public TextAsset englishJSON;
	PoemVO dutchPoemVO;
	PoemVO germanPoemVO;
	PoemVO englishPoemVO;

	/// <summary>
	/// Remembers the last logged parse error, so the same error repeated back to back is logged
	/// only once.
	/// </summary>
	string lastErrorMessage = string.Empty;

	/// <summary>
	/// Static and readonly, so it is built once by CreatePropertiesPerLanguage and shared by every
	/// instance; each language maps to the name of its TextAsset field.
	/// </summary>
	public static readonly Dictionary<Language, string> propertiesPerLanguage = CreatePropertiesPerLanguage();
	private Dictionary<Language, PoemVO> poemVOs = new Dictionary<Language, PoemVO>();

	private Dictionary<Language, string> streamingAudioAbsoluteURLs = new Dictionary<Language, string>();
	private Dictionary<Language, string> streamingAudioAbsolutePaths = new Dictionary<Language, string>();
	private Dictionary<Language, string> streamingAudioRelativePaths = new Dictionary<Language, string>();

	private static Dictionary<Language, string> CreatePropertiesPerLanguage() {
		var propertiesPerLanguageLocal = new Dictionary<Language, string>();
		propertiesPerLanguageLocal.Add(Language.Dutch, "dutchJSON");
		propertiesPerLanguageLocal.Add(Language.German, "germanJSON");
		propertiesPerLanguageLocal.Add(Language.English, "englishJSON");
		return propertiesPerLanguageLocal;
	}

	void Awake() {
		// GameManagerZaldetor.Instance must already hold a LanguageManager when this component
		// awakes.
		var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
		CreatePoemVO(language);
	}

	public void CreatePoemVOsAndAudioPaths() {
		foreach (var language in LanguageManager.Languages) {
			CreatePoemVOAndAudioPath(language);
		}
	}

	/// <summary>
	/// A language without a case throws instead of reading a JSON.
	/// </summary>
	public void CreatePoemVO(Language language) {
		var json = string.Empty;
		switch (language) {
			case Language.Dutch:
				json = dutchJSON.text;
				break;

			case Language.German:
				json = germanJSON.text;
				break;

			case Language.English:
				json = englishJSON.text;
				break;

			default:
				throw new UnityException("Not implemented: " + language);
		}
		// JsonUtility throws ArgumentException on malformed JSON; the catch then leaves any
		// poemVOs entry stored earlier for this language in place.
		try {
			var vo = new PoemVO(JsonUtility.FromJson<data.json.Poem>(json));
			poemVOs[language] = vo;
			SetPoemID(vo);
		}
		catch (System.ArgumentException e) {
			string path = this.gameObject.GetEditorPath();
			// The log shows at most the first 40 characters of the JSON; Mathf.Min keeps Substring
			// in range, so a 25-character text is shown whole.
			string error = "Error reading json in " + path + "\n(" + e.Message + ")\n" + json.Substring(0, Mathf.Min(40, json.Length)) + "...";
			if (error != lastErrorMessage) {
				Debug.LogError(error);
				lastErrorMessage = error;
			}
		}
		// poemID is cleared only while no language has parsed, so one failed language leaves an id
		// set by another.
		if (poemVOs.Count == 0) {
			poemID = null;
		}
	}

	/// <summary>
	/// Runs the same selection, parse and id check as CreatePoemVO for one language.
	/// </summary>
	public void CreatePoemVOAndAudioPath(Language language) {
		var json = string.Empty;
		switch (language) {
			case Language.Dutch:
				json = dutchJSON.text;
				break;

			case Language.German:
				json = germanJSON.text;
				break;

			case Language.English:
				json = englishJSON.text;
				break;

			default:
				throw new UnityException("Not implemented: " + language);
		}
		try {
			var vo = new PoemVO(JsonUtility.FromJson<data.json.Poem>(json));
			poemVOs[language] = vo;
			SetPoemID(vo);
		}
		catch (System.ArgumentException e) {
			string path = this.gameObject.GetEditorPath();
			string error = "Error reading json in " + path + "\n(" + e.Message + ")\n" + json.Substring(0, Mathf.Min(40, json.Length)) + "...";
			if (error != lastErrorMessage) {
				Debug.LogError(error);
				lastErrorMessage = error;
			}
		}
		if (poemVOs.Count == 0) {
			poemID = null;
		}
	}

	void SetPoemID(PoemVO poem) {
		// The first parsed poem claims the id when poemID is null or empty; later ones must match.
		// The poem is stored before this check, so a mismatching one is kept and only logged.
		if (poemID == null || poemID == string.Empty || poemID == poem.Id) {
			poemID = poem.Id;
		}
		else {
			Debug.LogError("Trying to link a poem with wrong id " + poem.Id + " onto this id " + poemID + " at " + this.gameObject.GetEditorPath());
		}
	}

	public PoemVO GetPoemVO() {
		var language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
		// Null when the current language was never parsed.
		if (poemVOs.ContainsKey(language) && poemVOs[language] != null) {
			return poemVOs[language];
		}
		else {
			return null;
		}
	}
}
