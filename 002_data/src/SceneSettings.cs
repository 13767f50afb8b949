using UnityEngine;

/// <summary>
/// Names of the scenes the game loads.
/// </summary>
public class SceneSettings : MonoBehaviour
{
	/// <summary>
	/// Static, so scenes without a SceneSettings object can still go back to the game.
	/// </summary>
	public static readonly string MainGame = "SnelMenuZonderViz";

	public string LanguageSelect = "LanguageSelect";
	public string EasterEgg = "Joepie";

	public SceneSettings()
	{
		Instance = this;
	}

	public static SceneSettings Instance { get; private set; }
}
