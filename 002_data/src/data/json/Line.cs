namespace data.json {
	/// <summary>
	/// One line of a poem; a line without chunks is an empty line.
	/// </summary>
	[System.Serializable]
	public class Line {
		public Chunk[] chunks;
	}
}
