using UnityEngine;

/// <summary>
/// Tween times of the word list, in seconds.
/// </summary>
public class WordListSettings : MonoBehaviour
{
	public float AutoScrollTime = 0.5f;
	public float PutBackGapOpenTime = 0.25f;
	public float TakeOutGapFillTime = 0.25f;

	public WordListSettings()
	{
		Instance = this;
	}

	public static WordListSettings Instance { get; private set; }
}
