using UnityEngine;

/// <summary>
/// Times of the closing animation of a poem, in seconds; the recitation starts when the fade-out
/// ends.
/// </summary>
public class RoundEndAnimationSettings : MonoBehaviour
{
	public float CanvasFadeOutDelay = 1f;
	public float CanvasFadeOutTime = 1.5f;

	public RoundEndAnimationSettings()
	{
		Instance = this;
	}

	public static RoundEndAnimationSettings Instance { get; private set; }
}
