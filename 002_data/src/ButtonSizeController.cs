/*
 * Sizes the buttons under this object for phone or tablet screens. On Start it reads the tablet
 * flag once. It then gives every direct child the matching font size and minimum width and height,
 * and sets the matching spacing on the layout group. Each child needs a Text in itself or below
 * it, plus a LayoutElement, or Start throws.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonSizeController : MonoBehaviour
{
    public HorizontalOrVerticalLayoutGroup buttonGroup;

    /// <summary>
    /// Built lazily on first read from the direct children only, then cached, so children added or
    /// removed after that first read are not reflected.
    /// </summary>
    public GameObject[] TextButtons
    {
        get
        {
            if (textButtons == null)
            {
                List<GameObject> buttons = new List<GameObject>();
                foreach (Transform transform in this.transform)
                {
                    buttons.Add(transform.gameObject);
                }
                textButtons = buttons.ToArray();
            }
            return textButtons;
        }
    }
    private GameObject[] textButtons;

    [Range(1, 100)]
    public int phoneFontSize = 10;
    public Vector2 phoneDimensions = new Vector2(100, 20);
    public float phoneSpacing = 3.5f;

    [Range(1, 100)]
    public int tabletFontSize = 18;
    public Vector2 tabletDimensions = new Vector2(160, 30);
    public float tabletSpacing = 5f;

    private void Start()
    {
        // Read once here, so changing the device type later does not resize anything;
        // AppSettings.Instance must already exist when Start runs.
        bool isTablet = AppSettings.Instance.IsTablet;

        foreach (GameObject childButton in TextButtons)
        {
            Text childText = childButton.GetComponentInChildren<Text>();
            LayoutElement layoutElement = childButton.GetComponent<LayoutElement>();

            // The same choice picks all three values, so a child never mixes tablet font with
            // phone dimensions.
            childText.fontSize = isTablet ? tabletFontSize : phoneFontSize;
            layoutElement.minWidth = isTablet ? tabletDimensions.x : phoneDimensions.x;
            layoutElement.minHeight = isTablet ? tabletDimensions.y : phoneDimensions.y;
        }
        buttonGroup.spacing = isTablet ? tabletSpacing : phoneSpacing;
    }
}
