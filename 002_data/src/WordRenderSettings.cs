using UnityEngine;

/// <summary>
/// Alpha and tween times of the words in the list and in the poem.
/// </summary>
public class WordRenderSettings : MonoBehaviour
{
	/// <summary>
	/// Background alpha of a word whose class is not the solo class.
	/// </summary>
	[Range(0f, 1f)]
	public float alphaForNonSolo = 0.25f;

	public float alphaTweenTime = 0.3f;
	public float slotScaleTweenTime = 0.2f;

	public WordRenderSettings()
	{
		Instance = this;
	}

	public static WordRenderSettings Instance { get; private set; }
}
