using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the text with the localized version line; its format must contain placeholders {0} for
/// version and {1} for year.
/// </summary>
public class VersionTextController : MonoBehaviour {

	/// <summary>
	/// Not read here: the text comes from TextDictionary's current language.
	/// </summary>
	public Language language;

	private void Start() {
		var text = GetComponent<Text>();
		text.text = string.Format(
			TextDictionary.GetText(TextDefinition.VersionAndCopyrightText),
			AppSettings.Instance.versionNumber,
			AppSettings.Instance.copyrightYear
		);
	}
}
