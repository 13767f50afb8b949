namespace data.json {
	/// <summary>
	/// The "info" object of a poem JSON file.
	/// </summary>
	[System.Serializable]
	public class Info {
		public string writer;
	}
}
