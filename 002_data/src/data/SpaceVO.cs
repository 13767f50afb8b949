/*
 * A poem chunk that carries its space text under its unique index.
 */
namespace data {
	public class SpaceVO : ChunkVO {

		public SpaceVO(int uniqueChunkIndex, string space) : base (uniqueChunkIndex) {
			this.Space = space;
		}

		public string Space {get; private set;}

	}
}
