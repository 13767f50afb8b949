/*
 * Lays out a two-column info panel: a left column with an image and its credit line, and a right
 * column with four text blocks for name, description, poems title and poem list. Awake finds the
 * elements by their position in the hierarchy. Start then sets the column split, the edge insets,
 * the left column's placement, the font settings and the root's minimum height, in that order.
 * DoValidate runs the same chain, but first writes the content strings and sprite into the found
 * elements. Each Adjust step checks its targets for null, so a hierarchy that is only partly found
 * is skipped where elements are missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Derives from UIBehaviour, which supplies the Awake and Start that are overridden below.
/// </summary>
public class DichterInfoSettings : UIBehaviour
{
	/////////////
	// REFERENCES

	// Self
	[HideInInspector]
	public LayoutElement m_RootLayoutElement;

	// Root
	[HideInInspector]
	public RectTransform m_Links;	
	/// <summary>
	/// Holds the RectTransform of the first Image found under the left column. It is used for
	/// sizing, and to reach the Image when the sprite is set.
	/// </summary>
	[HideInInspector]
	public RectTransform m_PoetImage;
	[HideInInspector]
	public Text m_PoetImageCredits; 

	/// <summary>
	/// The right column. Its anchorMin.x is set to the split point, so it starts where the left
	/// column ends.
	/// </summary>
	[HideInInspector]
	public RectTransform m_Rechts; 
	[HideInInspector]
	public Text m_PoetName;
	[HideInInspector]
	public Text m_PoetContent;
	[HideInInspector]
	public Text m_PoemsTitle;
	[HideInInspector]
	public Text m_Poems;
	
	////////////////
	// AUTOMATIC LAYOUT SETTINGS

	[HideInInspector]
	public int m_PoetNameHeight = 185;
	/// <summary>
	/// These four heights become the minHeight of each right-hand text's LayoutElement, and their
	/// sum becomes the root's minHeight: 185 + 1033 + 102 + 1526 = 2846.
	/// </summary>
	[HideInInspector]
	public int m_PoetContentHeight = 1033;
	[HideInInspector]
	public int m_PoemsTitleHeight = 102;
	[HideInInspector]
	public int m_PoemsHeight = 1526; 

	////////////////
	// MANUAL LAYOUT SETTINGS	( for quick customization )
	[System.NonSerialized]
	public float m_ColumnSplitPoint	= 0.32f;

	/// <summary>
	/// Like the split point above, these fields are NonSerialized, so their initializer values are
	/// used and not a stored scene value; changing a number here changes the layout.
	/// </summary>
	[System.NonSerialized]
	public float m_ColumnInsetLeft = 96;
	[System.NonSerialized]
	public float m_ColumnInsetRight = 96;

	/// <summary>
	/// One font size and one line spacing are applied to all four right-hand texts.
	/// </summary>
	[System.NonSerialized]
	public int m_ContentFontSize = 72;
	[System.NonSerialized]
	public float m_ContentFontLineSpacing = 1.04f;

	/// <summary>
	/// These strings reach the texts only through AdjustContent, which runs from DoValidate and not
	/// from Start.
	/// </summary>
	[HideInInspector]
	public string m_ContentPoetName			= "Pieter Vermeulen";
	[HideInInspector]
	public string m_ContentPoetDescription	= "Tussen 2006 en 2015 publiceerde dichter Pieter Vermeulen (geb. 1975 Nederland) vier dichtbundels en werkt momenteel aan een vijfde. Tevens droeg Vermeulen zijn gedichten voor op podia in Nederland, België en de Verenigde Staten. Naast zijn dichterschap organiseert en programmeert hij literaire festivals en poëzie-gerelateerde projecten. Sinds 2013 is Vermeulen verbonden aan museum De Voorbeeldzaal als huisdichter.";

	[HideInInspector]
	public string m_ContentPoemsTitle		= "Gedichten";
	[HideInInspector]
	public string m_ContentPoems			= "Geleden familieverleden\nUit: “Ontsla me van alles wat ik liefheb”, Arbeiderspers, Amsterdam 2015\n\nOost-westverhouding\nUit: “Ontsla me van alles wat ik liefheb”, Arbeiderspers, Amsterdam 2015\n\nDichters\nUit: “Ontsla me van alles wat ik liefheb”, Arbeiderspers, Amsterdam 2015\n\nDe gedichten zijn vertaald door:\nAnna Bakker (Engels)\nKlaus Becker (Duits)";

	/// <summary>
	/// The sprite and credit string are written into the left column by AdjustContent.
	/// </summary>
	public Sprite _poetImage;
	public string _poetImageCredit = "Fotograaf: Sanne de Vries";

	/// <summary>
	/// imageTopInset lowers the image's top edge through a negative offsetMax.y, imageWidth sets
	/// sizeDelta.x, and creditY sets the credit's local y.
	/// </summary>
	[System.NonSerialized]
	public float imageTopInset = 30;
	[System.NonSerialized]
	public float imageWidth = 570;
	[System.NonSerialized]
	public float creditY = -584;
	[System.NonSerialized]
	public int creditFontSize = 43;

	//////////////
	// GRABBING

	protected void TryGetElements()
	{
		// Controlling layout properties
		m_RootLayoutElement = GetComponent<LayoutElement>();

		// The root must have at least two direct children: index 0 is the left column and index 1
		// the right one. With fewer, the indexing throws ArgumentOutOfRangeException.
		var rootChildren = GetDirectChildren(transform);

		var links = rootChildren[0];
		{
			// Children
			m_Links = links.GetComponent<RectTransform>();

			// GetComponentInChildren checks the column object itself first, then its descendants,
			// and returns the first match.
			m_PoetImage = m_Links.GetComponentInChildren<Image>().GetComponent<RectTransform>();
			m_PoetImageCredits = m_Links.GetComponentInChildren<Text>();
		}

		var rechts = rootChildren[1];
		{
			// Children
			m_Rechts = rechts.GetComponent<RectTransform>();

			// The right column must yield at least four Text components. They are taken in
			// hierarchy order as name, description, poems title and poems.
			var texts = m_Rechts.GetComponentsInChildren<Text>();

			{
				m_PoetName = texts[0];
				m_PoetContent = texts[1];
				m_PoemsTitle = texts[2];
				m_Poems = texts[3];
			}
		}
	}

	/// <summary>
	/// Enumerating a Transform yields only its immediate children, in sibling order, so
	/// grandchildren are left out; a transform without children gives an empty list.
	/// </summary>
	protected System.Collections.Generic.List<Transform> GetDirectChildren(Transform root)
	{
		var buffer = new System.Collections.Generic.List<Transform>();

		foreach (Transform child in root)
		{
			buffer.Add(child);
		}
		return buffer;
	}

	//////////////
	// RUNTIME

	protected override void Awake()
	{
		base.Awake();
		// Grabbing in Awake gives Start its references before any layout is applied.
		TryGetElements();
	}

	protected override void Start()
	{
		base.Start();
		// Start applies layout only. AdjustContent is not called here, so the texts keep whatever
		// the scene holds.
		AdjustColumnSplitPoint();
		AdjustColumnEdgeInsets();
		AdjustLeft();
		AdjustFontSizesAndTextHeights();
		AdjustTotalHeight();
	}

	///////////////
	// EDITOR ONLY

	public void DoValidate()
	{
		// Each step checks for nulls, so an element that is not found is skipped.
		TryGetElements();
		// This is the one caller of AdjustContent, so changed strings or a changed sprite show up
		// in the hierarchy after validation.
		AdjustContent();
		AdjustColumnSplitPoint();
		AdjustColumnEdgeInsets();
		AdjustLeft();
		AdjustFontSizesAndTextHeights();
		AdjustTotalHeight();
	}

	///////////
	// ADJUST

	protected void AdjustContent()
	{
		if(m_PoetName != null)
		{
			m_PoetName.text = m_ContentPoetName;
		}

		if(m_PoetContent != null)
		{
			m_PoetContent.text = m_ContentPoetDescription;
		}

		if(m_PoemsTitle != null)
		{
			m_PoemsTitle.text = m_ContentPoemsTitle;
		}

		if(m_Poems != null)
		{
			m_Poems.text = m_ContentPoems;
		}

		if(m_PoetImage != null)
		{
			var image = m_PoetImage.GetComponent<Image>();

			if(image != null)
			{
				image.sprite = _poetImage;
			}
		}

		if(m_PoetImageCredits != null)
		{
			m_PoetImageCredits.text = _poetImageCredit;
		}
	}

	protected void AdjustColumnSplitPoint()
	{
		if(m_Links != null)
		{
			// Only x changes. The left column spans from its own anchorMin.x to the split, e.g. up
			// to 0.32 of the parent width, and keeps its vertical anchor.
			m_Links.anchorMax = new Vector2(m_ColumnSplitPoint, m_Links.anchorMax.y);
		}

		if(m_Rechts != null)
		{
			// The right column begins at the same fraction, so the two columns meet at one edge.
			m_Rechts.anchorMin = new Vector2(m_ColumnSplitPoint, m_Rechts.anchorMin.y);
		}
	}

	protected void AdjustColumnEdgeInsets()
	{
		if(m_Links != null)
		{
			// offsetMin.x = 96 moves the left column's left edge 96 units inward. Below,
			// offsetMax.x = -96 moves the right column's right edge 96 units inward.
			m_Links.offsetMin = new Vector2(m_ColumnInsetLeft, m_Links.offsetMin.y);
		}

		if(m_Rechts != null)
		{
			m_Rechts.offsetMax = new Vector2(-m_ColumnInsetRight, m_Rechts.offsetMax.y);
		}
	}

	protected void AdjustLeft()
	{
		if(m_PoetImage != null)
		{
			// A negative offsetMax.y lowers the top edge, e.g. 30 units below the top anchor.
			m_PoetImage.offsetMax = new Vector2(m_PoetImage.offsetMax.x, -imageTopInset);

			// sizeDelta.x is the width beyond the anchors' horizontal span, so the image is
			// exactly 570 wide only when its horizontal anchors coincide.
			m_PoetImage.sizeDelta = new Vector2(imageWidth, m_PoetImage.sizeDelta.y);
		}

		if(m_PoetImageCredits != null)
		{
			m_PoetImageCredits.fontSize = creditFontSize;

			var t = m_PoetImageCredits.GetComponent<RectTransform>();

			if(t != null)
			{
				// Assigning a Vector2 converts it to a Vector3 with z = 0, so this also resets z.
				t.localPosition = new Vector2(t.localPosition.x, creditY);
			}
		}
	}

	protected void AdjustFontSizesAndTextHeights()
	{
		SetLayoutSettings(m_PoetName, m_ContentFontSize, m_ContentFontLineSpacing, m_PoetNameHeight);
		SetLayoutSettings(m_PoetContent, m_ContentFontSize, m_ContentFontLineSpacing, m_PoetContentHeight);
		SetLayoutSettings(m_PoemsTitle, m_ContentFontSize, m_ContentFontLineSpacing, m_PoemsTitleHeight);
		SetLayoutSettings(m_Poems, m_ContentFontSize, m_ContentFontLineSpacing, m_PoemsHeight);
	}

	/// <summary>
	/// Null texts are skipped. The height becomes the LayoutElement's minHeight, so a layout group
	/// gives the text at least that much room; without a LayoutElement, only the font settings
	/// change.
	/// </summary>
	protected void SetLayoutSettings(Text text, int fontSize, float lineSpacing, float layoutHeight)
	{
		if(text != null)
		{
			// Font ( generic )
			text.fontSize = fontSize;
			text.lineSpacing = lineSpacing;

			// Layout ( specific )
			var layoutElement = text.GetComponent<LayoutElement>();

			if(layoutElement != null)
			{
				layoutElement.minHeight = layoutHeight;
			}
		}
	}

	protected void AdjustTotalHeight()
	{
		if(m_RootLayoutElement != null)
		{
			// The sum uses the configured heights, not the measured text sizes; with the defaults
			// it is 2846.
			m_RootLayoutElement.minHeight = m_PoetNameHeight + m_PoetContentHeight + m_PoemsTitleHeight + m_PoemsHeight;
		}
	}
}
