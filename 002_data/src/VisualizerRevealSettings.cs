using UnityEngine;

/// <summary>
/// Holding the poem reveals the visualisation behind it.
/// </summary>
public class VisualizerRevealSettings : MonoBehaviour
{
	/// <summary>
	/// Seconds a press must last before the poem is hidden.
	/// </summary>
	public float ButtonRevealDelay = 0.5f;

	/// <summary>
	/// Seconds the poem takes to come back.
	/// </summary>
	public float HideTime = 0.3f;

	/// <summary>
	/// How far the poem is faded out while the visualisation shows: 1 hides it fully.
	/// </summary>
	[Range(0f, 1f)]
	public float PoemHidePercentage = 0.9f;

	/// <summary>
	/// Seconds the poem takes to fade out.
	/// </summary>
	public float RevealTime = 0.3f;

	public VisualizerRevealSettings()
	{
		Instance = this;
	}

	public static VisualizerRevealSettings Instance { get; private set; }
}
