/*
 * Sets the writer text font size and the layout element's minimum and preferred height once at
 * start, picking tablet or phone values from AppSettings.Instance.IsTablet; both heights get the
 * same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GedichtSchrijverViewController : MonoBehaviour {
	public Text writerText;
	public LayoutElement layoutElement;
	[Range(1, 40)]
	public int tabletFontSize = 22;
	public float tabletElementHeight = 40;
	[Range(1, 40)]
	public int phoneFontSize = 12;
	public float phoneElementHeight = 24;

	private void Start() {
		var isTablet = AppSettings.Instance.IsTablet;
		writerText.fontSize = isTablet ? tabletFontSize : phoneFontSize;
		layoutElement.minHeight = isTablet ? tabletElementHeight : phoneElementHeight;
		layoutElement.preferredHeight = isTablet ? tabletElementHeight : phoneElementHeight;
	}
}
