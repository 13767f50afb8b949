/*
 * Runs a tap-through intro over a scrolling background. Each continueIntro scrolls the
 * MainMenuScroller to the next label's scrollPos, fades out the previous label and fades in the
 * next. After the last label it fades that label out and asks GameManagerZaldetor to switch to the
 * main menu. The scroller's isAnimating flag serves as a shared lock, so taps made during a scroll
 * are ignored. Start translates the texts for German, starts the bouncing next icon and, when the
 * first level is not yet completed, advances the first step on its own after a short pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class IntroScreenController : MonoBehaviour {

	public GameManagerZaldetor gameManagerZaldetor;

	//des backgrounds
	private MainMenuScroller backgroundImageController;
	public GameObject backgroundImage;

	//Jsons
	public IntroTexts json;
	/// <summary>
	/// continueIntro does nothing while this is false.
	/// </summary>
	public bool introActive = false;
	public int introLevel = 0;
	private string introTextFilename = "introLabels.json";
	private string introText;

	public GameObject introLabel;
	public IntroLabelController[] introLabels;
	/// <summary>
	/// Indexed by introSection, which counts up with introLevel. The closing step uses the index
	/// equal to the number of labels, so four entries cover up to three labels.
	/// </summary>
	private float[] introSectionSpeeds = new float[4]{2.7f, 3f, 2.2f, 5f};
	/// <summary>
	/// x is the fade delay and y the fade duration, passed to the label's fadeIn and fadeOut.
	/// </summary>
	private Vector2[] introSectionFadeSpeeds = new Vector2[4]{new Vector2(0.2f,2), new Vector2(0.5f,1), new Vector2(0.5f,1), new Vector2(0.5f,1)};
	private int introSection  = 0;
	public Text skipText;
	public GameObject nextIcon;
	private Vector3 ogNextPos;

	public void Start() {
		backgroundImageController = backgroundImage.GetComponent<MainMenuScroller>();

		// Only German replaces the texts set on the labels in the scene.
		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == Language.German)
		{
			skipText.text = "Geschichte überschlagen";
			introLabels[0].title.text = "Ein dunkler Schatten fällt über die Welt.";
			introLabels[1].title.text = "Benutze deine Fantasie, löse die Poesie Puzzles.";
			introLabels[2].title.text = "Und verleihe die Welt wieder Farbe.";
		}

		startAnimation();
		// The button is looked up by its object name; its levelProgress decides whether the intro
		// starts by itself.
		GameObject gedichtMenuObject = GameObject.Find("Gedicht 1");
		ogNextPos = nextIcon.transform.position;
		// The automatic start happens only when the background is not already scrolling and the
		// first level is not completed.
		if(!backgroundImageController.isAnimating) {
			if(!gedichtMenuObject.GetComponent<GedichtKnopController>().levelProgress.isCompleted()) {
				StartCoroutine(delayedStart());
			}
		}
	}

	void Update() {
		
	}
	/// <summary>
	/// isAnimating is held true for 1.5 s so that taps are ignored, then cleared just before the
	/// first step runs.
	/// </summary>
	public IEnumerator delayedStart() {
		
		backgroundImageController.isAnimating = true;
		yield return new WaitForSeconds(1.5f);
		backgroundImageController.isAnimating = false;
		continueIntro();

	}
	/// <summary>
	/// JsonUtility cannot read a bare JSON array, so the text is wrapped in an object with one
	/// field: "[1,2]" becomes { "array": [1,2]} and the array is read back from that field.
	/// </summary>
	public class JsonHelper {

	    public static T[] getJsonArray<T>(string json) {
	        string newJson = "{ \"array\": " + json + "}";
	        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
	        return wrapper.array;
	    }

	    [System.Serializable]
	    private class Wrapper<T> {
	        public T[] array;
	    }
	}

	/// <summary>
	/// Starts an endless bounce: 10 units up over 1 s, then jumpDown and jumpUp call each other in
	/// turn.
	/// </summary>
	public void startAnimation () {
		iTween.Stop(gameObject);
		iTween.ValueTo( gameObject, iTween.Hash("from", nextIcon.transform.position.y,"to", nextIcon.transform.position.y+10,"delay", 0, "time", 1,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "move","oncomplete", "iTween_jumpDown") );
	}
	/// <summary>
	/// Keeps x, sets y to the tweened value and forces z to 0.
	/// </summary>
	void move(float a) {
		nextIcon.transform.position = new Vector3(nextIcon.transform.position.x, a, 0);
	}
	void iTween_jumpUp() {
		iTween.Stop(gameObject);
		iTween.ValueTo( gameObject, iTween.Hash("from", nextIcon.transform.position.y,"to", nextIcon.transform.position.y + 10, "delay", 0, "time", 1,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "move","oncomplete", "iTween_jumpDown") );
	}
	void iTween_jumpDown() {
		iTween.Stop(gameObject);
		iTween.ValueTo( gameObject, iTween.Hash("from", nextIcon.transform.position.y,"to", nextIcon.transform.position.y - 10, "delay", 0, "time", 1,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "move","oncomplete", "iTween_jumpUp") );
	}
	public void OnGUI() {
	}
	void onMouseDown() {
	}

	public void continueIntro() {
		if(introActive && !backgroundImageController.isAnimating) {
			// With three labels, calls one to three show labels 0 to 2, and the fourth call
			// reaches this branch.
			if(introLevel == introLabels.Length)
			{
				// introLevel is not increased here, so every later call repeats this closing step.
				introLabels[introLevel-1].GetComponent<IntroLabelController>().fadeOut(introSectionFadeSpeeds[introSection]);
				StartCoroutine(gameManagerZaldetor.ChangeMainMenu(0.3f));
				return;
			}

			// The scroll starts before the fades, and it sets isAnimating, which blocks the next
			// tap until the scroll ends.
			backgroundImageController.scroll(introLabels[introLevel].scrollPos, introSectionSpeeds[introSection]);
			if(introLevel != 0) {
				introLabels[introLevel-1].GetComponent<IntroLabelController>().fadeOut(introSectionFadeSpeeds[introSection]);
			}
			introLabels[introLevel].GetComponent<IntroLabelController>().fadeIn(introSectionFadeSpeeds[introSection]);
			introLevel++;
			introSection++;
		}
	}

	private void loadIntroTexts() {
	}
	private void createIntroLabels() {
	}

		/// <summary>
		/// Skips to the last label's position over 2 s and switches menus after 2.1 s, just after
		/// the scroll ends; a scroll already running makes this call do nothing.
		/// </summary>
		public void EndIntroScreen() {
			if(!backgroundImageController.isAnimating) {
				backgroundImageController.scroll(introLabels[introLabels.Length-1].scrollPos, 2f);
				
				StartCoroutine(gameManagerZaldetor.ChangeMainMenu(2.1f));
			}
		}
}
