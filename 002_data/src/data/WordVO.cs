/*
 * Describes one word chunk of a poem: its text, line and word position, word type and a flag, plus
 * a property set holding the type name and the word's length. Its ToString text is built once in
 * the constructor. Two comparers, each with a shared static instance, sort words by text, one
 * grouping by type first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Assertions;

namespace data
{
	public class WordVO : ChunkVO
	{
        public UnityEngine.GameObject poemSlot;

		public string Word { get; private set; }
		public int LineIndex { get; private set;}
		public int WordIndex{ get; private set;}
		public bool MyPoem	 {get; private set;}
        public WoordSoort wordType { get; private set; }
        public data.categories.WordProperties WordProperties { get; private set; }

		/// <summary>
		/// Properties are set only here, which keeps the prebuilt string accurate.
		/// </summary>
		public WordVO(int uniqueChunkIndex, string word, int lineIndex, int wordIndex, WoordSoort woordSoort, bool myPoem) : base(uniqueChunkIndex) {
			Word = word;
			LineIndex = lineIndex;
			WordIndex = wordIndex;
			this.MyPoem = myPoem;
            wordType = woordSoort;
            WordProperties = new data.categories.WordProperties();
            WordProperties.Add(new data.categories.WordProperty(data.categories.CategoryType.woordSoort, woordSoort.ToString()));
            // Length is stored as text: "tree" gives "4".
            WordProperties.Add(new data.categories.WordProperty(data.categories.CategoryType.woordLengte, word.Length.ToString()));

            stringRepresentation = "[WordVO (word=" + word + ", line/wordIndex=" + lineIndex + "/" + wordIndex + ")]";
        }

        private string stringRepresentation = "[WordVO]";
		public override string ToString () {
			return stringRepresentation;
		}

        public class CompareByTypeThenWordClass : IComparer<WordVO>
        {
            public int Compare(WordVO w0, WordVO w1)
            {
                // Orders by the Description of the word type property, then by word text;
                // string.Compare uses the current culture and puts null before any string.
                int typeComp = string.Compare(w0.WordProperties.GetPropertyFor(data.categories.CategoryType.woordSoort).Description, w1.WordProperties.GetPropertyFor(data.categories.CategoryType.woordSoort).Description);
                if (typeComp != 0) return typeComp;
                return string.Compare(w0.Word, w1.Word);
            }
        }

        public class CompareByWordClass : IComparer<WordVO>
        {
            public int Compare(WordVO w0, WordVO w1)
            {
                return string.Compare(w0.Word, w1.Word);
            }
        }

        /// <summary>
        /// The comparers hold no state, so one shared instance each can serve every sort.
        /// </summary>
        private static CompareByTypeThenWordClass compareByTypeThenWord = new CompareByTypeThenWordClass();
        public static CompareByTypeThenWordClass CompareByTypeThenWord
        {
            get { return compareByTypeThenWord; }
        }
        private static CompareByWordClass compareByWord = new CompareByWordClass();
        public static CompareByWordClass CompareByWord
        {
            get { return compareByWord; }
        }
    }
}
