/*
 * Result of one scored placement: the combo words at that moment and whether the list was left
 * empty.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameProgressStep
{

	public GameProgressStep(List<GameProgressData.WordDef> wordCombo, bool poemComplete)
	{
		WordCombo = wordCombo;
		PoemComplete = poemComplete;
	}

	public bool PoemComplete { get; private set; }

	public List<GameProgressData.WordDef> WordCombo { get; private set; }
}
