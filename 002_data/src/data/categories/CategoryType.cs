/*
 * The categories a word can be visualized by: woordSoort or woordLengte.
 */
namespace data.categories {
	public enum CategoryType {
		woordSoort, woordLengte
	}
}
