using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays the recitation of the current poem and the level-complete sound through the AudioSource
/// on its own object.
/// </summary>
public class AudioEngine : MonoBehaviour
{
	/// <summary>
	/// Recitations per language; a clip is found by its name, which is the poem id.
	/// </summary>
	public AudioClip[] dutchPoemClips;
	public AudioClip[] germanPoemClips;
	public AudioClip[] englishPoemClips;

	public AudioClip levelCompleteClip;

	/// <summary>
	/// Raised when a recitation starts.
	/// </summary>
	public UnityEvent PoemStartedEvent = new UnityEvent();

	/// <summary>
	/// Raised when a recitation is stopped, replaced by another sound, or comes to its end.
	/// </summary>
	public UnityEvent PoemStoppedEvent = new UnityEvent();

	public bool IsPoemAudioPlaying { get; private set; }

	private AudioSource audioSource;

	public AudioEngine()
	{
		Instance = this;
	}

	public static AudioEngine Instance { get; private set; }

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// The end of a recitation is seen here, in the first frame its source no longer plays.
	/// </summary>
	void Update()
	{
		if (IsPoemAudioPlaying && !audioSource.isPlaying) {
			IsPoemAudioPlaying = false;
			PoemStoppedEvent.Invoke();
		}
	}

	/// <summary>
	/// Starts the recitation of the current level's poem in the current language from the
	/// beginning. Without a clip for it nothing plays and no event is raised.
	/// </summary>
	public void PlayCurrentLevelPoemAudio()
	{
		string poemID = AppProgress.Instance.currentLevelProgress.poemSupplier.poemID;
		Language language = GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage;
		AudioClip clip = FindClip(ClipsFor(language), poemID);
		if (clip == null) {
			Debug.LogError("No recitation for " + poemID + " (" + language + ")");
			return;
		}

		audioSource.Stop();
		audioSource.clip = clip;
		audioSource.Play();
		IsPoemAudioPlaying = true;
		PoemStartedEvent.Invoke();
	}

	public void PlayLevelComplete()
	{
		Stop();
		if (levelCompleteClip == null) {
			return;
		}
		audioSource.clip = levelCompleteClip;
		audioSource.Play();
	}

	/// <summary>
	/// Stops whatever plays; PoemStoppedEvent is raised only when a recitation was playing.
	/// </summary>
	public void Stop()
	{
		audioSource.Stop();
		if (IsPoemAudioPlaying) {
			IsPoemAudioPlaying = false;
			PoemStoppedEvent.Invoke();
		}
	}

	private AudioClip[] ClipsFor(Language language)
	{
		switch (language) {
			case Language.Dutch:
				return dutchPoemClips;
			case Language.German:
				return germanPoemClips;
			default:
				return englishPoemClips;
		}
	}

	private static AudioClip FindClip(AudioClip[] clips, string poemID)
	{
		if (clips == null) {
			return null;
		}
		foreach (AudioClip clip in clips) {
			if (clip != null && clip.name == poemID) {
				return clip;
			}
		}
		return null;
	}
}
