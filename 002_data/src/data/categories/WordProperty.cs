namespace data.categories {
	/// <summary>
	/// A word's value in one category, as text: the word class name for woordSoort (for example
	/// "werkwoord") or the number of letters for woordLengte (for example "4").
	/// </summary>
	public class WordProperty {

		public WordProperty(CategoryType categoryType, string description) {
			this.CategoryType = categoryType;
			this.Description = description;
		}

		public CategoryType CategoryType {get; private set;}
		public string Description {get; private set;}

		public override string ToString () {
			return "[WordProperty (" + CategoryType + "=" + Description + ")]";
		}

	}
}
