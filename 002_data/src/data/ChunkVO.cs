namespace data {
	/// <summary>
	/// One piece of a poem line: a word (WordVO), the whitespace between words (SpaceVO), or, for a
	/// chunk that is neither, a plain ChunkVO. The index counts chunks across the whole poem, so it
	/// is unique within the poem and runs from 0 to PoemVO.UniqueChunkCount - 1.
	/// </summary>
	public class ChunkVO {

		public ChunkVO(int uniqueChunkIndex) {
			this.UniqueChunkIndex = uniqueChunkIndex;
		}

		public int UniqueChunkIndex {get; private set;}

	}
}
