namespace data.json {
	/// <summary>
	/// A poem as stored in a poem JSON file (one file per poem and language), read with
	/// JsonUtility.FromJson; the field names are the JSON keys, so renaming one breaks the read.
	/// </summary>
	[System.Serializable]
	public class Poem {
		/// <summary>
		/// The same for every language of the poem, for example "campert_nacht".
		/// </summary>
		public string id;
		public string title;
		public Info info;
		public Line[] lines;
	}
}
