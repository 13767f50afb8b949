using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colour of each word length of the current poem, on a gradient from the shortest to the
/// longest word.
/// </summary>
public class ColorsForWoordLengte : MonoBehaviour
{
	public Color shortestWordColor = new Color(1f, 0.85f, 0.3f, 1f);
	public Color longestWordColor = new Color(0.55f, 0.1f, 0.45f, 1f);

	/// <summary>
	/// Filled by InitGradients; the rings read it by word length.
	/// </summary>
	public Dictionary<int, Color> colorDictionary = new Dictionary<int, Color>();

	public ColorsForWoordLengte()
	{
		Instance = this;
	}

	public static ColorsForWoordLengte Instance { get; private set; }

	/// <summary>
	/// Replaces the colours with one for every length from the shortest to the longest of
	/// wordLengths, lengths between included, so rings for any of them find a colour. With lengths
	/// 2, 3 and 6, length 4 lies a half of the way from the shortest to the longest colour. A poem
	/// whose words all have one length gets the shortest colour.
	/// </summary>
	public void InitGradients(int[] wordLengths)
	{
		colorDictionary.Clear();
		if (wordLengths == null || wordLengths.Length == 0) {
			return;
		}

		int min = wordLengths[0];
		int max = wordLengths[0];
		foreach (int length in wordLengths) {
			min = Mathf.Min(min, length);
			max = Mathf.Max(max, length);
		}

		for (int length = min; length <= max; length++) {
			float t = max == min ? 0f : (length - min) / (float)(max - min);
			colorDictionary[length] = Color.Lerp(shortestWordColor, longestWordColor, t);
		}
	}
}
