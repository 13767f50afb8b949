namespace data.json {
	/// <summary>
	/// Either a space (space holds the text between two words, for example " " or ", ") or a word
	/// (word with its word class name in wordtypename, which must be a WoordSoort member name).
	/// myPoem marks a word that goes into the treasure chest for the own poem.
	/// </summary>
	[System.Serializable]
	public class Chunk {
		public string space;
		public string word;
		public string wordtypename;
		public bool myPoem;
	}
}
