/*
 * Applies inset, font size and height values to components on this object and its children. The
 * four insets become the HorizontalLayoutGroup padding, the font size goes to the Text found by
 * GetComponentInChildren, and the height becomes the LayoutElement minimum height. The fields are
 * not serialized, so their values come from the initializers or from a caller that sets them and
 * then calls DoValidate.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DichterTitleSettings : UIBehaviour {
	protected HorizontalLayoutGroup hLayoutGroup;
	protected LayoutElement layoutElement;
	protected Text dichterText;

	[NonSerialized]
	public int titleInsetLeft = 96;

	[NonSerialized]
	public int titleInsetRight = 96;

	[NonSerialized]
	public int titleInsetTop = 96;

	[NonSerialized]
	public int titleInsetBottom = 96;

	[NonSerialized]
	public int fontSize = 135;

	[NonSerialized]
	public float layoutElementHeight = 354;

	protected override void Awake()
	{
		base.Awake();
		EnsureComponents();
	}

	protected override void Start()
	{
		base.Start();
		EnsureComponents();
		AdjustAll();
	}

	public void DoValidate()
	{
		EnsureComponents();
		AdjustAll();
	}

	protected void EnsureComponents() {
		if (hLayoutGroup == null) {
			hLayoutGroup = GetComponent<HorizontalLayoutGroup>();
		}

		if (layoutElement == null) {
			layoutElement = GetComponent<LayoutElement>();
		}

		if (dichterText == null) {
			dichterText = GetComponentInChildren<Text>();
		}
	}

	protected void AdjustAll() {
		hLayoutGroup.padding = new RectOffset(titleInsetLeft, titleInsetRight, titleInsetTop, titleInsetBottom);

		dichterText.fontSize = fontSize;

		layoutElement.minHeight = layoutElementHeight;
	}
}
