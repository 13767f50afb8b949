/*
 * Drives one poem select button: at start it shows the title of its LevelProgress poem, sized for
 * tablet or phone and drawn in a fixed translucent color, and a press asks WorldMenuNavigator to
 * open that level's intro. levelProgress must be set before Start, which reads it.
 */
using System.Collections.Generic;
using data.categories;
using UnityEngine;
using UnityEngine.UI;

public class GedichtSelectButtonController : MonoBehaviour {

	public Text title;
	public LevelProgress levelProgress;
	public Image previewVizImage;
	[Range(1, 40)]
	public int tabletFontSize = 22;
	[Range(1, 40)]
	public int phoneFontSize = 12;
	private Dictionary<CategoryType, Sprite> previewImages = new Dictionary<CategoryType, Sprite>();

	public GameObject getGameobject() {
		return gameObject;
	}

	private void Start() {
		title.text = levelProgress.poemSupplier.GetPoemVO().Title;
		title.fontSize =  AppSettings.Instance.IsTablet ? tabletFontSize : phoneFontSize;

		title.color = new Color(0.2f, 0.3f, 0.4f, 0.5f);

		UpdateFinishedState();
	}

	private void UpdateFinishedState() {
		if (levelProgress == null) {
			return;
		}
	}

	private void OnEnable() {
		UpdateFinishedState();
	}

	public void GoToLevelIntro() {
		WorldMenuNavigator.Instance.LevelSelect_To_LevelIntro(levelProgress);
	}
}
