/*
 * Word-type values in Dutch, German and English sets, followed by alles and UNDEFINED.
 */
namespace data {

	/// <summary>
	/// The visualizers map property descriptions to these values through
	/// WoordSoortUtil.GetWoordSoortByName.
	/// </summary>
	public enum WoordSoort {
	// dutch
		bijvoeglijkNaamwoord,
		bijvoeglijkVoornaamwoord,
		bijwoord,
		interpunctie,
		lidwoord,
		naam,
		telwoord,
		voegwoord,
		voornaamwoord,
		voorzetsel,
		werkwoord,
		zelfstandigNaamwoord,
	// german
		adjektiv,
		artikel,
		eigenname,
		interpunktion,
		konjunktion,
		partikel,
		praposition,
		praposition_artikel,
		pronomen,
		substantiv,
		zahlwort,
	// english
		adjective,
		adverb,
		article,
		conjunction,
		noun,
		noun_verb,
		numeral,
		punctuation,
		preposition,
		pronoun,
		pronoun_verb,
		verb,
		verb_adverb,

		alles, UNDEFINED
	}
}
