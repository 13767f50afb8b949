/*
 * Drives the language start screen. Depending on the static viewMode, it either shows a title and
 * loads the main scene by itself, or shows three flag buttons. Choosing a flag disables all three
 * buttons, fades the other two out with iTween, then slides the chosen one to the centre and
 * scales it up. After that it loads the main scene asynchronously and feeds the load progress to a
 * progress bar. LoadGame is guarded, so only the first of Escape, the title path or the tween's
 * completion starts the load.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageSelector : MonoBehaviour 
{
	public enum ViewMode
	{
		Title = 0,
		Flags= 1
	}

	/// <summary>
	/// Being static, this keeps its value across scene loads; Start reads it to pick which elements
	/// to show.
	/// </summary>
	public static LanguageSelector.ViewMode viewMode = ViewMode.Flags;
	public static bool CHOOSE_LANGUAGE = false;

	public GameObject canvas;
	public GameObject titleImage;
	public Button dutch;
	public Button german;
	public Button english;
	public ProgressBarController progressBar;

	private Image dutchImage;
	private Image germanImage;
	private Image englishImage;
	private Image dutchBgImage;
	private Image germanBgImage;
	private Image englishBgImage;

	private Image[] imagesToFade;
	private RectTransform buttonToCenter;

	private bool loadGameAfterRender = false;
	private bool loadOnNextFrame = false;
	/// <summary>
	/// Set by the first LoadGame call. Later calls return early, so a second load never starts.
	/// </summary>
	private bool loadGameTriggered = false;

	void Awake()
	{
		GetImages(dutch, out dutchImage, out dutchBgImage);	
		GetImages(german, out germanImage, out germanBgImage);
		GetImages(english, out englishImage, out englishBgImage);
	}

	void GetImages(Button langButton, out Image buttonImage, out Image buttonBgImage)
	{
		// GetComponentsInChildren includes an Image on the button object itself, in hierarchy
		// order. Index 0 is the flag and index 1 the background, so each button needs at least two
		// Images.
		buttonImage 	= langButton.GetComponentsInChildren<Image>()[0];
		buttonBgImage 	= langButton.GetComponentsInChildren<Image>()[1];
	}
	
	void Start()
	{
		if (LanguageSelector.viewMode == ViewMode.Title)
		{
			titleImage.SetActive(true);
			dutch.gameObject.SetActive(false);
			german.gameObject.SetActive(false);
			english.gameObject.SetActive(false);
			progressBar.gameObject.SetActive(true);
			// The load is deferred through Update, so the title can be drawn before the scene load
			// begins.
			loadGameAfterRender = true;
		}
		else
		{
			titleImage.SetActive(false);
			dutch.gameObject.SetActive(true);
			german.gameObject.SetActive(true);
			english.gameObject.SetActive(true);
			progressBar.gameObject.SetActive(false);
		}

	}
	
	void Update()
	{
		// Escape skips selection and loads at once; the guard in LoadGame keeps this from starting
		// a second load.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			LoadGame();
		}

		// loadOnNextFrame is checked before loadGameAfterRender turns into it. On the title path,
		// the first Update only sets loadOnNextFrame, and LoadGame runs in the second Update,
		// leaving a rendered frame in between.
		if (loadOnNextFrame)
		{
			LoadGame();
			loadOnNextFrame = false;
		}

		if (loadGameAfterRender)
		{
			loadGameAfterRender = false;
			loadOnNextFrame = true;
		}


	}

	public void SelectDutchSaveAndContinue()
	{
		DisableButtons(dutch);
	}

	public void SelectGermanSaveAndContinue()
	{
		DisableButtons(german);
	}

	public void SelectEnglishSaveAndContinue()
	{
		DisableButtons(english);
	}

	void DisableButtons(Button chosen)
	{
		dutch.interactable = false;
		german.interactable = false;
		english.interactable = false;

		TweenLanguageButtons(chosen);
	}

	void TweenLanguageButtons(Button chosen)
	{
		// The images of the other two buttons fade; the chosen button is the one moved to the
		// centre.
		if (chosen == dutch)
			imagesToFade = new Image[] { germanImage,  germanBgImage, englishImage, englishBgImage };
		else if (chosen == german)
			imagesToFade = new Image[] { dutchImage, dutchBgImage, englishImage, englishBgImage };
		else
			imagesToFade = new Image[] { dutchImage, dutchBgImage, germanImage, germanBgImage };

		buttonToCenter = chosen.gameObject.GetComponent<RectTransform>();

		// Tweens a colour from opaque white to 0.8 grey with zero alpha over 0.4 s. iTween calls
		// SetButtonColor by name on this GameObject at each step, then calls ButtonToCenter, so
		// renaming either method breaks the sequence.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", new Color(1, 1, 1, 1),
			"to", new Color(0.8f, 0.8f, 0.8f, 0f),
			"time", 0.4f,
		    "easetype", iTween.EaseType.easeInCubic,
		    "onupdate", "SetButtonColor",
		    "oncomplete", "ButtonToCenter"
		));
	}

	/// <summary>
	/// Public because iTween reaches it by message name. It sets all four faded Images to the same
	/// tweened colour.
	/// </summary>
	public void SetButtonColor(Color c)
	{
		foreach (Image image in imagesToFade)
		{
			image.color = c;
		}
	}

	/// <summary>
	/// Starts two parallel 0.6 s tweens: x from its current value to 0, and scale from 1 to 1.2.
	/// Only the scale tween's completion calls LoadGame.
	/// </summary>
	void ButtonToCenter()
	{
		float from = buttonToCenter.localPosition.x;
		float to = 0;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", from,
			"to", to,
			"time", 0.6f,
		    "easetype", iTween.EaseType.easeInOutCubic,
		    "onupdate", "SetButtonX"
		));

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1,
			"to", 1.2f,
			"time", 0.6f,
		    "easetype", iTween.EaseType.easeOutCubic,
		    "onupdate", "ScaleButton",
		    "oncomplete", "LoadGame"
		));
	}

	public void SetButtonX(float x)
	{
		// The Vector2 becomes a Vector3 with z = 0.
		buttonToCenter.localPosition = new Vector2(x, buttonToCenter.localPosition.y);
	}

	public void ScaleButton(float scl)
	{
		buttonToCenter.localScale = new Vector2(scl, scl);
	}

	void LoadGame()
	{
		if (loadGameTriggered)
		{
			return;
		}

		loadGameTriggered = true;

		progressBar.gameObject.SetActive(true);
		StartCoroutine(LoadMainGame());
	}

	IEnumerator LoadMainGame()
	{
		// Single mode replaces the currently loaded scenes with the main game scene.
		AsyncOperation aop = SceneManager.LoadSceneAsync(SceneSettings.MainGame, LoadSceneMode.Single);
		while(!aop.isDone) 
		{
			yield return aop.isDone;
			// Copies the operation's progress to the bar once per frame until the load reports it
			// is done.
			progressBar.Progress = aop.progress;
		}
	}
}
