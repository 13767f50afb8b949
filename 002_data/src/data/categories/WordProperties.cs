using System.Collections.Generic;

namespace data.categories {
	/// <summary>
	/// The properties of one word, at most one per category.
	/// </summary>
	public class WordProperties {

		private Dictionary<CategoryType, WordProperty> propertiesByCategory = new Dictionary<CategoryType, WordProperty>();

		/// <summary>
		/// Throws an ArgumentException when the word already has a property for that category.
		/// </summary>
		public void Add(WordProperty wordProperty) {
			propertiesByCategory.Add(wordProperty.CategoryType, wordProperty);
		}

		/// <summary>
		/// Returns null when the word has no property for the category.
		/// </summary>
		public WordProperty GetPropertyFor(CategoryType categoryType) {
			WordProperty wordProperty;
			if (propertiesByCategory.TryGetValue(categoryType, out wordProperty)) {
				return wordProperty;
			}
			return null;
		}

	}
}
