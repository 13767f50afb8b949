/*
 * Sizes the game intro layout once at start for one device type, and a copy whose deviceTarget
 * doesn't match AppSettings removes itself. Otherwise it raises the bottom of the poem info area
 * to clear the stacked buttons and applies the configured font sizes to the four texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameIntroLayoutSizeController : MonoBehaviour {

	[Serializable]
	public enum Device {
		Tablet,
		Phone
	}

	public Device deviceTarget;

	public RectTransform poemInfoAvailableArea;

	public Text writerText;
	public Text titleText;
	public Text scoreText;
	public Text checkText;

	public ButtonSizeController buttonSizeController;

	[Range(1, 100)]
	public int writerFontSize = 14;

	[Range(1, 100)]
	public int titleFontSize = 22;

	[Range(1, 100)]
	public int scoreFontSize = 14;

	[Range(1, 100)]
	public int checkFontSize = 10;

	void Start() {
		var isTablet = deviceTarget == Device.Tablet;

		if (AppSettings.Instance.IsTablet != isTablet) {
			Destroy(this);
			return;
		}

		var textButtons = buttonSizeController.TextButtons;
		var buttonDimensions = AppSettings.Instance.IsTablet ? buttonSizeController.tabletDimensions : buttonSizeController.phoneDimensions;

		var spacing = buttonSizeController.buttonGroup.spacing;
		// Height of n buttons plus n-1 gaps, e.g. 3 buttons of height 50 with spacing 10 give 3*50
		// + 2*10 = 170.
		poemInfoAvailableArea.offsetMin = new Vector2(0, textButtons.Length * buttonDimensions.y + (textButtons.Length -1) * spacing);

		writerText.fontSize = writerFontSize;
		titleText.fontSize = titleFontSize;
		checkText.fontSize = checkFontSize;
		scoreText.fontSize = scoreFontSize;
	}
}
