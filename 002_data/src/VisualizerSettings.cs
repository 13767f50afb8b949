using UnityEngine;

/// <summary>
/// Size and solo alpha of the visualisations.
/// </summary>
public class VisualizerSettings : MonoBehaviour
{
	/// <summary>
	/// Alpha of the quads and rings whose class is not the solo class.
	/// </summary>
	[Range(0f, 1f)]
	public float AlphaForNonSolo = 0.2f;

	/// <summary>
	/// Share of the screen height a visualisation may take.
	/// </summary>
	[Range(0f, 1f)]
	public float MaxHeightPercentage = 0.5f;

	/// <summary>
	/// Share of the screen width a visualisation may take.
	/// </summary>
	[Range(0f, 1f)]
	public float MaxWidthPercentage = 0.9f;

	public VisualizerSettings()
	{
		Instance = this;
	}

	public static VisualizerSettings Instance { get; private set; }
}
