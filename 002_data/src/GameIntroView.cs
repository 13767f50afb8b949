/*
 * Fills a Unity panel with the current level's high score, poem title, writer and completion mark
 * each time it becomes active. The constructor stores itself as the static Instance, and Show and
 * Hide switch the panel on and off.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameIntroView : MonoBehaviour {
	
	public Text score;
	public Text title;
	public Text writer;
	public RectTransform checkMark;
	public PPButton recitePlay;

	public GameIntroView() : base() {
		Instance = this;
	}

	public static GameIntroView Instance {
		get; private set;
	}

	void Start () {
		RectTransform panelRectTransform = GetComponent<RectTransform>();
		var superMenuHeight = TopMenuBarView.Instance.Height;
		// Despite its name, this holds the root canvas's horizontal scale, not a height.
		var totalHeight = RectTransformExtensions.GetCanvas(gameObject.GetComponent<RectTransform>()).GetComponent<RectTransform>().localScale.x;
		// Turns the menu bar height into canvas units: height 120 at scale 2 gives 60.
		float topInMargin = superMenuHeight / totalHeight;
		panelRectTransform.offsetMax = new Vector2(0, -topInMargin);
		panelRectTransform.anchorMin = new Vector2(panelRectTransform.anchorMin.x, LayoutSettings.Instance.gameIntroLayoutBottomMargin);
	}
	
	public void Show() {
		gameObject.SetActive(true);
	}

	void OnEnable(){
		LevelProgress levelProgress = AppProgress.Instance.currentLevelProgress;
		PoemVO vo = levelProgress.poemSupplier.GetPoemVO();
		
		score.text = string.Format ("{0}",levelProgress.GetHighscore ());
		// Reciting is allowed only after the level is completed, the same flag that shows the
		// check mark.
		recitePlay.interactable = levelProgress.GetCompleted ();
		
		title.text = vo.Title;
		writer.text = vo.Writer;

		checkMark.gameObject.SetActive(levelProgress.GetCompleted());
	}


	public void Hide() {
		gameObject.SetActive(false);
		// Hiding the panel also stops any audio that is playing.
		AudioEngine.Instance.Stop();
	}
}
