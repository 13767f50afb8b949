namespace data.categories {
	public class CategoryUtil {

		/// <summary>
		/// Orders woordLengte descriptions by the number they hold, so "2" comes before "10" (a plain
		/// string sort would put "10" first). A description that is not a number comes after all
		/// numbers, and such descriptions are ordered as strings.
		/// </summary>
		public static int SortByWoordLengteString(string a, string b) {
			int lengthA;
			int lengthB;
			bool aIsNumber = int.TryParse(a, out lengthA);
			bool bIsNumber = int.TryParse(b, out lengthB);

			if (aIsNumber && bIsNumber) return lengthA.CompareTo(lengthB);
			if (aIsNumber) return -1;
			if (bIsNumber) return 1;
			return string.CompareOrdinal(a, b);
		}

	}
}
