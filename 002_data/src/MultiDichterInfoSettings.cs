/*
 * Holds one set of layout values in the inspector and copies them into child components. The first
 * direct child with DichterTitleSettings gets the title values, and every direct child with
 * DichterInfoSettings gets the column, image, credit and content values, each followed by a
 * DoValidate call that applies them. DoLayout runs in both Awake and Start and rescans the
 * children each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MultiDichterInfoSettings : UIBehaviour {
	public bool ___TITLE_SETTINGS___;
	protected DichterTitleSettings titleSettings;
	public int titleInsetLeft = 96;
	public int titleInsetRight = 96;
	public int titleInsetTop = 96;
	public int titleInsetBottom = 96;
	public int fontSize = 135;
	public float layoutElementHeight = 354;

	public bool ___DICHTER_INFO_SETTINGS___;
	protected DichterInfoSettings[] infoSettings;
	[Range(0f, 1f)]
	public float columnSplitPoint = 0.32f;
	public float columnInsetLeft = 96;
	public float columnInsetRight = 380;
	public float imageTopInset = 30;
	public float imageWidth = 570;
	public float creditY = -584;
	public int creditFontSize = 43;
	public int contentFontSize = 72;
	public float contentFontLineSpacing = 1.04f;

	public bool _____LEFT_____;
	public bool _____RIGHT_____;

	protected override void Awake()
	{
		base.Awake();
		DoLayout();
	}

	protected override void Start()
	{
		base.Start();
		DoLayout();
	}

	/// <summary>
	/// The title component is looked up only while unset, but the info list is rebuilt on every
	/// call, so children added or removed later are picked up by the next DoLayout.
	/// </summary>
	protected void EnsureComponents() {
		if (titleSettings == null) {
			if (titleSettings == null) {
				// Only direct children are checked, not deeper descendants, and the first match
				// wins.
				foreach (Transform child in transform) {
					DichterTitleSettings childDichterTitleSettings = child.GetComponent<DichterTitleSettings>();
					if (childDichterTitleSettings != null) {
						titleSettings = childDichterTitleSettings;
						break;
					}
				}
			}
		}

		var foundInfos = new List<DichterInfoSettings>();
		foreach (Transform child in transform) {
			DichterInfoSettings childDichterTitleSettings = child.GetComponent<DichterInfoSettings>();
			if (childDichterTitleSettings != null) {
				foundInfos.Add(childDichterTitleSettings);
			}
		}
		infoSettings = foundInfos.ToArray();
	}

	protected void DoLayout() {
		EnsureComponents();

		if (titleSettings != null) {
			titleSettings.titleInsetLeft = titleInsetLeft;
			titleSettings.titleInsetRight = titleInsetRight;
			titleSettings.titleInsetTop = titleInsetTop;
			titleSettings.titleInsetBottom = titleInsetBottom;
			titleSettings.fontSize = fontSize;
			titleSettings.layoutElementHeight = layoutElementHeight;

			// DoValidate looks up the child's own components first, so this also works when the
			// child's Awake has not run yet.
			titleSettings.DoValidate();
		}

		if (infoSettings != null) {
			foreach (DichterInfoSettings infoSetting in infoSettings) {
				infoSetting.m_ColumnInsetLeft = columnInsetLeft;
				infoSetting.m_ColumnInsetRight = columnInsetRight;
				infoSetting.m_ColumnSplitPoint = columnSplitPoint;
				infoSetting.m_ContentFontLineSpacing = contentFontLineSpacing;
				infoSetting.m_ContentFontSize = contentFontSize;
				infoSetting.creditFontSize = creditFontSize;
				infoSetting.creditY = creditY;
				infoSetting.imageTopInset = imageTopInset;
				infoSetting.imageWidth = imageWidth;

				infoSetting.DoValidate();
			}
		}
	}
}
