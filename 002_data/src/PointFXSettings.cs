using UnityEngine;

/// <summary>
/// Times of the point popups, in seconds.
/// </summary>
public class PointFXSettings : MonoBehaviour
{
	/// <summary>
	/// Delay of the popup farthest from the combo centre; nearer popups start earlier.
	/// </summary>
	public float ComboRippleTotalTime = 0.5f;

	public float MoveUpAnimationTime = 1f;

	public PointFXSettings()
	{
		Instance = this;
	}

	public static PointFXSettings Instance { get; private set; }
}
