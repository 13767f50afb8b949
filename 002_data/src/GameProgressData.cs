/*
 * Holds one round's progress: a score plus WordDef lists for words placed in the poem, words still
 * in the list and the current combo. WordDef identifies a word by line index, word index and text
 * and compares by those values. Both classes can be deep-copied.
 */
using System.Collections.Generic;
using data;
using gamesetup;

[System.Serializable]
public class GameProgressData
{
	public int currentScore = 0;
	public List<WordDef> wordsInPoem = new List<WordDef>();
	public List<WordDef> wordsInList = new List<WordDef>();
	public List<WordDef> currentCombo = new List<WordDef>();

	public GameProgressData()
	{
		Reset();
	}

	public void Reset()
	{
		currentScore = 0;
		// Fresh lists rather than Clear, so lists already handed out keep their contents.
		wordsInPoem = new List<WordDef>();
		wordsInList = new List<WordDef>();
		currentCombo = new List<WordDef>();
	}


	[System.Serializable]
	public class WordDef
	{
		public int lineIndex;
		public int wordIndex;
		public string word;

		public WordDef(int lineIndex, int wordIndex, string word)
		{
			this.lineIndex = lineIndex;
			this.wordIndex = wordIndex;
			this.word = word;
		}

		public override string ToString()
		{
			return string.Format("[WordDef word={0}, lineIndex={1}, wordIndex={2}]", word, lineIndex, wordIndex);
		}

		public WordDef Clone()
		{
			return new WordDef(lineIndex, wordIndex, word);
		}
		/// <summary>
		/// Value equality on all three fields lets List.IndexOf find a WordDef built from fresh
		/// values.
		/// </summary>
		public override bool Equals (object obj)
		{
			if(obj == null)
			{
				return false;
			}
			
			WordDef other = obj as WordDef;
			
			if((object) other == null)
			{
				return false;
			}
			
			return (this.lineIndex == other.lineIndex) &&
				(this.wordIndex == other.wordIndex) &&
				(this.word == other.word);
		}
		
		public bool Equals (WordDef other)
		{
			if(other == null)
			{
				return false;
			}
			
			return (this.lineIndex == other.lineIndex) &&
				(this.wordIndex == other.wordIndex) &&
				(this.word == other.word);
		}
		
		public override int GetHashCode ()
		{
			int hash = 13;
			hash = hash*7 + lineIndex;
			hash = hash*7 + wordIndex;
			hash = hash*7 + word.GetHashCode ();
			
			return hash;
		}
	}

	private List<WordDef> Clone(List<WordDef> wd)
	{
		List<WordDef> ret = new List<WordDef>();
		foreach(WordDef def in wd)
		{
			ret.Add(def.Clone());
		}
		return ret;
	}

	/// <summary>
	/// Deep copy: new lists and new WordDefs, so changing the clone leaves this object unchanged.
	/// </summary>
	public GameProgressData Clone()
	{
		return new GameProgressData {
			currentScore = this.currentScore,
			wordsInPoem = Clone(this.wordsInPoem),
			wordsInList = Clone(this.wordsInList),
			currentCombo = Clone(this.currentCombo)
		};	
	}
}
