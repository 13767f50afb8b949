/*
 * Shifts parallaxRect vertically with this RectTransform's on-screen position. Its world y, the
 * screen height and zero, and an offset of parallaxPercentage times its own height, go to
 * MathUtils.Map. The height is cached until the screen height changes.
 */
using UnityEngine;

public class TextParallaxController : MonoBehaviour {
	public bool disabled;
	public RectTransform parallaxRect;

	public float parallaxPercentage = 0.15f;

	private RectTransform root;

	private float rectHeight;

	private int lastH = -1;

	private void Awake() {
		root = GetComponent<RectTransform>();

		if (disabled) {
			Destroy(this);
		}
	}

	private void Update() {
		if (rectHeight == 0f || lastH != Screen.height) {
			lastH = Screen.height;
			rectHeight = root.GetHeight();
		}

		DoParallax();
	}

	protected void DoParallax() {
		var worldTop = root.position.y;
		var offset = rectHeight * parallaxPercentage;
		var newAnchorPosition = MathUtils.Map(worldTop, Screen.height, 0f, -offset, offset);

		// A negative result raises the bottom edge and a positive one lowers the top edge, while
		// the other edge is reset to zero.
		if (newAnchorPosition < 0) {
			parallaxRect.offsetMin = new Vector2(parallaxRect.offsetMin.x, -newAnchorPosition);
			parallaxRect.offsetMax = new Vector2(parallaxRect.offsetMax.x, 0f);
		}
		else {
			parallaxRect.offsetMin = new Vector2(parallaxRect.offsetMin.x, 0f);
			parallaxRect.offsetMax = new Vector2(parallaxRect.offsetMax.x, -newAnchorPosition);
		}
	}
}
