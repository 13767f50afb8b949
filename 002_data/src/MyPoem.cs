/*
 * Stores the player's own poem: a custom title and a list of MyWord entries, each with its text,
 * type and the slots it fills. The data is written with JsonUtility to a per-language file under
 * persistentDataPath/progress. createWord appends words and saves when asked to. AddNewPosition
 * first clears whatever fills a slot and then records the new word there, and removeWord clears a
 * slot; both save right away. The column index of a slot is stored doubled. LoadFromDisk replaces
 * the data from the file, or writes the current data when there is no file.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using UnityEngine;


public class MyPoem : MonoBehaviour {

    public GameObject mulitplierContainer;
	public GameObject saveButton;
	public GameObject resetButton;
	
	public GameObject MyPoemTitleObj;
	public GameObject PoemTitleObj;
	
	public MyPoemData myPoemData;
	public AppProgress appProgress;

	/// <summary>
	/// Serializable so that JsonUtility writes its fields as part of MyPoemData.
	/// </summary>
	[System.Serializable]
	public class MyWord {
		public int id;
		
		public string wordType;
		public string word;
		/// <summary>
		/// Each entry is a slot, as a row and a stored (doubled) word index.
		/// </summary>
		public List<Position> wordPos = new List<Position>();
	}

	[System.Serializable]
	public class MyPoemData {
		public string customTitle;
		public bool test = true;

		public List<MyWord> myWords = new List<MyWord>();

		public MyPoemData () {
		}

		public List<Position> getWordPositions(int i)
		{
			return myWords[i].wordPos;
		}

		public void push(MyWord word)
		{
			myWords.Add(word);
		
		}

		/// <summary>
		/// Every word whose text equals word gets the position, so duplicate texts each get it, and
		/// unknown text adds nothing. The cast truncates, so 2.9 becomes 2.
		/// </summary>
		public void AddPos(string word, Vector2 pos) {
			foreach(MyWord w in myWords) {
				if(w.word == word) {
					if(w.wordPos == null) {
						w.wordPos = new List<Position>();
						Position n = new Position();
						n.row = (int)pos.x;
						n.word = (int)pos.y;
						w.wordPos.Add(n);
					} else {
						Position n = new Position();
						n.row = (int)pos.x;
						n.word = (int)pos.y;
						w.wordPos.Add(n);
					}
				}
			}
		}

		/// <summary>
		/// Throws when i is outside the list, like the list's indexer.
		/// </summary>
		public MyWord GetWord(int i)
		{
			
			MyWord word = myWords[i];
			return word;
		}

		public int wordLength()
		{
			return myWords.Count;
		}

		public void printAllWords()
		{
			foreach(MyWord word in myWords)
			{
				Debug.Log(word.word);
			}
		}
	}


	[System.Serializable]
	public struct Position {
		public int row;
		public int word;
	}

	void Awake () {
		foreach(MyWord w in myPoemData.myWords) {
			foreach(Position p in w.wordPos) {

			}
		}
		printAllWords();
	}
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void printAllWords () {
		myPoemData.printAllWords();

	}

	public MyWord GetWord(int i)
	{
		return myPoemData.myWords[i];
	}
	/// <summary>
	/// When several words match, the last one wins; when none match, a new empty MyWord that is not
	/// in the list is returned.
	/// </summary>
	public MyWord GetWordByWord(string word) 
	{
		MyWord rW = new MyWord();
		foreach(MyWord w in myPoemData.myWords) {
			if(word == w.word) {
				rW = w;
			}
		}
		return rW;
	}

	/// <summary>
	/// Trace: pos (2,3) gives slot row 2, word 6. Any entry at row 2, word 6 is removed from every
	/// word, then the slot is added to each word whose text matches, and the file is saved.
	/// </summary>
	public void AddNewPosition(string word, Vector2 pos) {
		Position p;
		p.row = (int) pos.x;
		p.word = (int) pos.y;

		//close if something is there
		foreach(MyWord mw in myPoemData.myWords) {

			// Matches are collected first and removed afterwards, because a List cannot change
			// while foreach is enumerating it.
			List<Position> stuffToRemove = new List<Position>();


			foreach(Position ps in mw.wordPos) {
				
				// The stored index is doubled, so the incoming word index is doubled before
				// comparing.
				if(ps.row == p.row && ps.word == (p.word*2)) {
					//remove ps
					stuffToRemove.Add(ps);

				}
			}
			foreach(Position withStuffToRemove in stuffToRemove) {
				mw.wordPos.Remove(withStuffToRemove);
			}
		}
		//then add new one
		this.myPoemData.AddPos(word, new Vector2(p.row, p.word*2));

		this.SaveContainer();
		
	}
	
	public void createWord (string word, string wordType, bool last = false) {
		MyWord newWord = new MyWord();

		newWord.word = word;
		newWord.wordType = wordType;
		this.UpdateContainer(newWord, last);
	}

	/// <summary>
	/// The file is only written when last is true, so a batch of words can be saved once at the
	/// end.
	/// </summary>
	public void UpdateContainer(MyWord word, bool last = false) {
		myPoemData.push(word);
		if (last) {
			SaveContainer();
		}
	}
	
	/// <summary>
	/// Uses the same doubling as AddNewPosition; each word loses at most one entry, the last match
	/// found.
	/// </summary>
	public void removeWord(Vector2 vpos) {
		Position pos;
		pos.row = (int)vpos.x;
		pos.word = (int)vpos.y;

		foreach(MyWord word in myPoemData.myWords)
		{
			Position posToCheck;
			posToCheck.row = -1;
			posToCheck.word = 0;
			foreach(Position wordPos in word.wordPos)
			{
				if(wordPos.row == pos.row && wordPos.word == pos.word*2)
				{
					posToCheck = wordPos;
				}
			}
			// If no slot matched, posToCheck stays at row -1, which no entry has.
			word.wordPos.Remove(posToCheck);
		}

		SaveContainer();
	}


	public string LoadCustomTitle() {
		return myPoemData.customTitle;
	}

	/// <summary>
	/// The title is read from the InputField child of MyPoemTitleObj, not from the argument, and
	/// then saved.
	/// </summary>
	public void ChangeCustomTitle(string tit) {
		myPoemData.customTitle = MyPoemTitleObj.GetChildByName("InputField").GetComponent<InputField>().text;
		SaveContainer();
	}

	/// <summary>
	/// Overwrites the whole file with the current data as JSON.
	/// </summary>
	public void SaveContainer()
	{
		
		string filePath = string.Empty;

		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == 0) {
		
			// Language 0 writes to progress/NL__0__myPoem.progress; any other language writes to
			// DE__0__myPoem.progress.
			filePath = Application.persistentDataPath + "/progress/NL__" + (0) + "__" + "myPoem" + ".progress";
		} else {
			filePath = Application.persistentDataPath + "/progress/DE__" + (0) + "__" + "myPoem" + ".progress";
		}
		// The progress folder is created on the first save.
		string saveDir = Path.GetDirectoryName(filePath);
		if (!Directory.Exists(saveDir))
		{
			Directory.CreateDirectory(saveDir);
		}		

		File.WriteAllText(filePath, JsonUtility.ToJson(myPoemData));
	}


	public void LoadFromDisk()
	{
		string filePath = string.Empty;
		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == 0) {
			filePath = Application.persistentDataPath + "/progress/NL__" + (0) + "__" + "myPoem" + ".progress";
		} else {
			filePath = Application.persistentDataPath + "/progress/DE__" + (0) + "__" + "myPoem" + ".progress";
		}
		// A missing file is created from the data already in memory.
		if(!File.Exists((filePath))) {
			this.SaveContainer();
		} else {
			try
			{
				// A null result or an ArgumentException leaves the data in memory unchanged; the
				// exception is only logged.
				MyPoemData loadedData = JsonUtility.FromJson<MyPoemData>(File.ReadAllText(filePath));
				if (loadedData != null) {
					myPoemData = loadedData;
				}
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Can't deserialize ProgressData file (" + e.Message + "). Saving as default");

			}
		}
	}
}
