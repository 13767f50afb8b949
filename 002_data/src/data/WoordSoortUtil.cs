/*
 * Translates word-type names from poem JSON into WoordSoort values and lists the word types
 * offered for each language. GetWoordSoortByName uses Enum.Parse, which matches member names
 * case-sensitively. Any name that fails to parse returns UNDEFINED instead of throwing, which lets
 * PoemVO log the word and continue. GetAllByLanguage hands out the shared static arrays
 * themselves: 12 Dutch, 13 German and 13 English entries.
 */
using UnityEngine;

namespace data
{
	public class WoordSoortUtil
	{
		private static WoordSoort[] woordSoortenDutch = new WoordSoort[] {
			WoordSoort.bijvoeglijkNaamwoord,
			WoordSoort.bijvoeglijkVoornaamwoord,
			WoordSoort.bijwoord,
			WoordSoort.interpunctie,
			WoordSoort.lidwoord,
			WoordSoort.telwoord,
			WoordSoort.voegwoord,
			WoordSoort.voornaamwoord,
			WoordSoort.voorzetsel,
			WoordSoort.werkwoord,
			WoordSoort.zelfstandigNaamwoord,
			WoordSoort.alles
		};
		private static WoordSoort[] woordSoortenGerman = new WoordSoort[] {
			WoordSoort.artikel,
			WoordSoort.adjektiv,
			WoordSoort.adverb,
			WoordSoort.interpunktion,
			WoordSoort.konjunktion,
			WoordSoort.partikel,
			WoordSoort.praposition,
			WoordSoort.praposition_artikel,
			WoordSoort.pronomen,
			WoordSoort.substantiv,
			WoordSoort.verb,
			WoordSoort.zahlwort,
			WoordSoort.eigenname
		};
		private static WoordSoort[] woordSoortenEnglish = new WoordSoort[] {
			WoordSoort.adjective,
			WoordSoort.adverb,
			WoordSoort.article,
			WoordSoort.conjunction,
			WoordSoort.noun,
			WoordSoort.noun_verb,
			WoordSoort.numeral,
			WoordSoort.preposition,
			WoordSoort.pronoun,
			WoordSoort.pronoun_verb,
			WoordSoort.punctuation,
			WoordSoort.verb,
			WoordSoort.verb_adverb
		};

		public static WoordSoort GetWoordSoortByName(string name)
		{
			try
			{
				// A numeric string such as "3" parses to the value 3 rather than failing, and a
				// null name throws ArgumentNullException, which this catch also handles.
				var woordSoort = (WoordSoort)System.Enum.Parse(typeof(WoordSoort), name);
				return woordSoort;
			}
			catch (System.ArgumentException e)
			{
				Null(e);
				return WoordSoort.UNDEFINED;
			}
		}

		public static WoordSoort[] GetAllByLanguage(Language language) {
			switch (language) {
				case Language.Dutch:
					return WoordSoortUtil.woordSoortenDutch;
				case Language.English:
					return WoordSoortUtil.woordSoortenEnglish;
				case Language.German:
					return WoordSoortUtil.woordSoortenGerman;
				default:
					// Any language other than the three listed gets null, not an empty array.
					return null;
			}
		}

		private static void Null(System.ArgumentException e)
		{
			//the word is not a WoordSoort, do whatever
		}
	}
}
