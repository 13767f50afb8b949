/*
 * Builds a round's progress data from a poem and a level, and applies one correct placement to it.
 * ResetFromPoemAndLevel sorts every word into the list or the poem by whether the level leaves it
 * unsolved. UpdateScoreCorrect moves one word across and scores it by combo length.
 */
using System.Collections.Generic;
using data;
using UnityEngine;
using gamesetup;

public class GameProgressDataUtil
{
	public GameProgressDataUtil ()
	{
	}
	
	public static void ResetFromPoemAndLevel(PoemVO poem, Level level, GameProgressData data)
	{
		data.currentScore = 0;
		data.wordsInPoem = new List<GameProgressData.WordDef>();
		data.wordsInList = new List<GameProgressData.WordDef>();
		data.currentCombo = new List<GameProgressData.WordDef>();
		
		// Visits words line by line, so both lists keep poem order.
		for (int lineIndex = 0; lineIndex < poem.NumberOfLines; ++lineIndex) {
			
			int wordCount = poem.GetNumberOfWords(lineIndex);
			for (int wordIndex = 0; wordIndex < wordCount; ++wordIndex )
			{
				WordVO wordVO = poem.getWordVO(lineIndex, wordIndex);
				
				bool unsolved = level.IsUnsolved(wordVO);
				
				if(unsolved)
				{
					data.wordsInList.Add(new GameProgressData.WordDef(lineIndex, wordIndex, wordVO.Word));					
				} else
				{
					data.wordsInPoem.Add(new GameProgressData.WordDef(lineIndex, wordIndex, wordVO.Word));					
				}
			}
        }
	}
	
	public static GameProgressStep UpdateScoreCorrect(WordVO inPoemWordVO, GameProgressData data)
	{
		GameProgressData.WordDef wordDef = new GameProgressData.WordDef(inPoemWordVO.LineIndex, inPoemWordVO.WordIndex, inPoemWordVO.Word);
		
		// Found by value through WordDef.Equals, since this WordDef was just built.
		int indexOfInList = data.wordsInList.IndexOf(wordDef);
		
		int indexOfInPoem = data.wordsInPoem.IndexOf(wordDef);
		
		// Returns null with data unchanged when the word is not waiting in the list or is already
		// in the poem.
		if(indexOfInList < 0 || indexOfInPoem != -1)		// should not happen...
		{
			Debug.LogError("Damn, worddef is not in list or already in poem..??");
			return null;
		}
		
		// in list => move to poem, add to combo, update score
		data.wordsInList.RemoveAt(indexOfInList);
		data.wordsInPoem.Add(wordDef);
		
		data.currentCombo.Add(wordDef);
		
		// Each word scores the combo length after it is added: three words in one combo score 1, 2
		// and 3, total 6.
		int comboScore = data.currentCombo.Count;
		
		data.currentScore += comboScore;
		
		bool poemComplete = data.wordsInList.Count == 0;
		
		// Passes a copy of the combo, so clearing it later does not change a step still being shown.
		GameProgressStep changeStep = new GameProgressStep(new List<GameProgressData.WordDef>(data.currentCombo), poemComplete);
		
		return changeStep;
	}
}
