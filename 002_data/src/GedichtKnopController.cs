/*
 * Drives one level button in a poem menu. On Start it fills its title and author labels for the
 * current language, wires the click to start its level, and reads its LevelProgress to show the
 * rank and up to three stars. A click hands level and levelProgress to GameManagerZaldetor, resets
 * the combo of the current level progress and turns the hamburger button into a back button.
 * makeActive and makeInactive switch the button's colour, its interactability and the
 * inactiveStars objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GedichtKnopController : MonoBehaviour {
	public int id;
	public GameObject background;
	public GameObject textContainer;
	public Text auteurText;
	public Text titleText;
	public Text scoreText;
	public Button button;
	public LevelProgress levelProgress;
	public int currentScore = 0;

	public float executionRank = 0;

	public GameObject[] stars;
	public GameObject[] inactiveStars;
	public int level;
	public string NL_title;
	public string NL_auteur;
	public string DE_title;
	public string DE_auteur;
	public Vector2 position;
	public bool playable = false;
	[Range(0,1)]
	public int textOrientation = 0;

	public GedichtenMenuController gedichtenMenuController;

	private void Start () {
		createKnopFromData();
		button.onClick.AddListener(buttonTriggered);

		// currentScore holds the high score, while the label shows the rank; updateScore then
		// writes the same rank again and stores it in executionRank.
		currentScore = levelProgress.GetHighscore();
		scoreText.text = levelProgress.CalculateRank().ToString();
		updateScore();
		updateStars();
	}
	public void createKnopFromData() {
		float height = background.GetComponent<RectTransform>().GetHeight();
		float width = background.GetComponent<RectTransform>().rect.width;
		// Only the level 0 button sizes the menu: a background height of 200 and position.y of 12
		// give SetHeight(2400).
		if(level==0) {
			gedichtenMenuController.SetHeight(height*position.y);
		}
		// Language 0 takes the NL_ fields; any other language takes the DE_ fields.
		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == 0) {
			titleText.text = NL_title;
			auteurText.text = NL_auteur;
		} else {
			titleText.text = DE_title;
			auteurText.text = DE_auteur;
		}
	}
	void Update () {
	}
	/// <summary>
	/// Any textOrientation other than exactly "left", including null, takes the right-aligned
	/// branch.
	/// </summary>
	public void changeButtonText(string title,string auteur,string textOrientation) {
		this.titleText.text = title;
		this.auteurText.text = auteur;
		// The shift is relative to the current position, so every call moves the container again:
		// 120 units to the right here, 130 to the left in the other branch.
		if(textOrientation == "left") {
			this.titleText.alignment = TextAnchor.MiddleLeft;
			this.auteurText.alignment = TextAnchor.LowerLeft;
			this.textContainer.transform.position = new Vector3(this.textContainer.transform.position.x+120, this.textContainer.transform.position.y, this.textContainer.transform.position.z);
		} else {
			this.titleText.alignment = TextAnchor.MiddleRight;
			this.auteurText.alignment = TextAnchor.LowerRight;
			// The new z is taken from the world position of auteurText's parent, not from the
			// container itself.
			this.textContainer.transform.position = new Vector3(this.textContainer.transform.position.x-130, this.textContainer.transform.position.y, this.auteurText.transform.parent.transform.position.z);
		}
	}
	public void loadData(GedichtKnopData data) {

	}
	/// <summary>
	/// The game is started first, and only then is the combo reset and the top button switched to
	/// back.
	/// </summary>
	public void buttonTriggered () {
		GameManagerZaldetor.Instance.StartGame(level, levelProgress);
		AppProgress.Instance.currentLevelProgress.resetCombo();
		HamburgerController.Instance.makeBack();
	}
	public bool checkIfFinished () {
		return levelProgress.isCompleted();
	}
	public void updateScore() {
		this.executionRank = levelProgress.CalculateRank();
		scoreText.text = levelProgress.CalculateRank().ToString();
	}
	/// <summary>
	/// stars needs at least three entries. For a completed level, star 0 is always on, star 1 is on
	/// above rank 0.05 and star 2 above 0.20, so a rank of 0.1 shows two stars; an unfinished level
	/// shows none.
	/// </summary>
	public void updateStars () {
		if(levelProgress.isCompleted()) {
			this.stars[0].SetActive(true);
			if(levelProgress.CalculateRank() > 0.05f) {
				this.stars[1].SetActive(true);
			} else {
        		this.stars[1].SetActive(false);
			}
			if(levelProgress.CalculateRank() > 0.20f) {
				this.stars[2].SetActive(true);
			} else {
        		this.stars[2].SetActive(false);
			}
		} else {
			this.stars[0].SetActive(false);
			this.stars[1].SetActive(false);
			this.stars[2].SetActive(false);
		}
		
	}
	public bool isPlayable () {
		return true;
	}
	public void changeButtonColor() {
		if(this.button != null) {
			this.button.image.color = new Color(1f, 1f, 1f);
		}
	}
	public void makeActive() {
		foreach(GameObject go in this.inactiveStars) {
			go.SetActive(true);
		}
		this.button.image.color = new Color(1f, 1f, 1f);
		this.button.interactable = true;
	}
	/// <summary>
	/// The button is tinted to RGB (50,114,116) and made unclickable; makeActive sets it back to
	/// white.
	/// </summary>
	public void makeInactive () {
		foreach(GameObject go in this.inactiveStars) {
			go.SetActive(false);
		}
		this.button.image.color = new Color(50/255f, 114/255f, 116/255f);
		this.button.interactable = false;
	}
}
