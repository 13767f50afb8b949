/*
 * Assigns a sprite supplied from code to a linked UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconSetup : MonoBehaviour {
	public Image image;
	public IconSetup(){}

	public void Setup(Sprite sprite) {
		image.sprite = sprite;
	}
}
