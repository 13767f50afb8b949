using UnityEngine;

/// <summary>
/// App-wide settings set in the Inspector: the device kind that picks the phone or tablet layouts,
/// and the version line.
/// </summary>
public class AppSettings : MonoBehaviour
{
	/// <summary>
	/// Read once by each layout at its Start, so changing it later does not switch layouts.
	/// </summary>
	public bool IsTablet = false;

	/// <summary>
	/// Fills {0} of the version and copyright text.
	/// </summary>
	public string versionNumber = "1.0";

	/// <summary>
	/// Fills {1} of the version and copyright text.
	/// </summary>
	public int copyrightYear = 2017;

	public AppSettings()
	{
		Instance = this;
	}

	public static AppSettings Instance { get; private set; }
}
