/*
 * A single top-bar button that switches between three sprites and states, hamburger, close and
 * back, and acts according to the current state when clicked. Awake picks the sprites from
 * knopGraphics and sets the two menu labels for the current language, and Start shows the
 * hamburger sprite. Other scripts call makeBack through the static Instance when a level starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HamburgerController : MonoBehaviour
{
	/// <summary>
	/// Set in the constructor, so the most recently constructed instance is the one others reach.
	/// </summary>
	public static HamburgerController Instance {get; private set;}
	Image bg;

	public GameObject menuObject;

	Image buttonImage;

	/// <summary>
	/// Needs at least three sprites: index 0 hamburger, 1 back, 2 close.
	/// </summary>
	public Sprite[] knopGraphics;
	Sprite backKnop;
	Sprite hamburgerKnop;
	Sprite closeKnop;

	string currentState;

	public Text colofonText;
	public Text dichtersText;

	public string[] colofonButtonTexts = new string[2];
	public string[] dichtersButtonTexts = new string[2];
	
	public HamburgerController() {
		Instance = this;
	}

	void Awake() {
		bg = this.gameObject.GetComponent<Image>();
		backKnop = knopGraphics[1];
		hamburgerKnop = knopGraphics[0];
		closeKnop = knopGraphics[2];

		// bg and buttonImage both refer to the same Image on this object.
		buttonImage = gameObject.GetComponent<Image>();

		// Language 0 uses index 0 of both text arrays; any other language uses index 1.
		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == 0)
		{
			colofonText.text = colofonButtonTexts[0];
			dichtersText.text = dichtersButtonTexts[0];
		}
		else
		{
			colofonText.text = colofonButtonTexts[1];
			dichtersText.text = dichtersButtonTexts[1];
		}

	}

	void Start()
    {
    	makeHamburger();   	
    }

    void Update() {

    }

    public void SetShow(bool state) {
    	if(state) {
    		menuObject.SetActive(true);
    	} else {
    		menuObject.SetActive(false);
    	}
    }
	/// <summary>
	/// The flag is stored in PlayerPrefs before the scene loads, so the language selection scene
	/// can read it.
	/// </summary>
	public void backToLangSelect() {
		PlayerPrefs.SetInt("wantToSelectLang", 1);
		SceneManager.LoadScene("LanguageSelect");
	}
    public void makeHamburger() {

    	this.buttonImage.sprite = hamburgerKnop;

		currentState = "hamburger";
	}
	
	public void makeBack() {
		this.buttonImage.sprite = backKnop;

		currentState = "back";

	}

	public void makeClose() {
		this.buttonImage.sprite = closeKnop;
		
		currentState = "close";
	}



	public void clicked(){
				// Taps made with two or more fingers are ignored.
				if(Input.touchCount < 2) {
					// In the hamburger state the menu opens and the icon becomes close; in the
					// close state the colofon fades out and the menu hides.
					if(currentState == "hamburger") {
			    		makeClose();
			    		SetShow(true);
	    			} else if(currentState == "close") {
						makeHamburger();
			    		ColofonController.Instance.fadeOut();
	    				SetShow(false);
	    			} else {
	    				// Any other state, including back or a state not yet set, returns to the
	    				// main screen and restores the hamburger icon.
	    				makeHamburger();
	    				GameManagerZaldetor.Instance.BackToMain();
	    			}
	    		}
	}
}
