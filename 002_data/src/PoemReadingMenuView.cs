/*
 * Shows either the play or the pause audio button. On enable it picks one from AudioEngine's
 * current playing state, and from Start on it listens for poem start and stop events to swap them.
 * The static Instance is set in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoemReadingMenuView : MonoBehaviour {

	public static PoemReadingMenuView Instance {
		get; private set;
	}

	public PoemReadingMenuView() {
		Instance = this;
	}

	public Button playAudioButton;

	public Button pauseAudioButton;

	void Start() {
		AudioEngine.Instance.PoemStartedEvent.AddListener(SwitchPlayToPauseButton);
		AudioEngine.Instance.PoemStoppedEvent.AddListener(SwitchPauseToPlayButton);
	}

	void OnEnable() {
		if(AudioEngine.Instance.IsPoemAudioPlaying) {
			SwitchPlayToPauseButton();
		}
		else {
			SwitchPauseToPlayButton();
		}
	}

	public void SwitchPlayToPauseButton() {
		this.playAudioButton.gameObject.SetActive(false);
		this.pauseAudioButton.gameObject.SetActive(true);
	}

	public void SwitchPauseToPlayButton() {
		this.playAudioButton.gameObject.SetActive(true);
		this.pauseAudioButton.gameObject.SetActive(false);
	}
}
