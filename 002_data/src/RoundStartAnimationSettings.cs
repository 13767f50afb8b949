using UnityEngine;

/// <summary>
/// Times of the opening animation of a poem, in seconds.
/// </summary>
public class RoundStartAnimationSettings : MonoBehaviour
{
	public float BeginDelay = 0.5f;
	public float CanvasFadeInTime = 1f;
	public float TitleFadeInTime = 1f;
	public float WordsAppearTime = 1.5f;

	public RoundStartAnimationSettings()
	{
		Instance = this;
	}

	public static RoundStartAnimationSettings Instance { get; private set; }
}
