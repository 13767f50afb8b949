using UnityEngine;

/// <summary>
/// Margins of the level intro screen as fractions of the screen height; the visualisations leave
/// the same room free.
/// </summary>
public class LayoutSettings : MonoBehaviour
{
	/// <summary>
	/// Top and bottom together must stay below 1, or no height is left for the visualisations.
	/// </summary>
	[Range(0f, 1f)]
	public float gameIntroLayoutTopMargin = 0.05f;

	/// <summary>
	/// Also the bottom anchor of the intro panel, above the buttons.
	/// </summary>
	[Range(0f, 1f)]
	public float gameIntroLayoutBottomMargin = 0.3f;

	public LayoutSettings()
	{
		Instance = this;
	}

	public static LayoutSettings Instance { get; private set; }
}
