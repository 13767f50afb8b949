/*
 * Renders one word object in the list, a poem or a slot according to its WordData status.
 * UpdateDisplay reads the status and sets text, background colour and alpha, text colour, padding,
 * raycast target and scale. The wanted image and text colours live in iCol and tCol and reach the
 * components through the visibility flag, which forces alpha to 0 while hidden. Text changes
 * briefly enable the content size fitters and turn them off on the next Update. Scale changes go
 * through an iTween value tween unless scale tweens are disabled.
 */
using data.categories;
using UnityEngine;
using UnityEngine.UI;

public class WordRenderController : MonoBehaviour
{
    public int paddingList = 6;
    /// <summary>
    /// Left and right padding for words placed correctly in a poem.
    /// </summary>
    public int paddingPoem;

    private RectTransform rectTransformComponent;

    private Image imageComponent;
    /// <summary>
    /// Wanted image colour; the Image receives it with alpha zeroed while hidden.
    /// </summary>
    private Color iCol;

	private Text textComponent;
    /// <summary>
    /// Wanted text colour, applied the same way as iCol.
    /// </summary>
    private Color tCol;

    private HorizontalLayoutGroup horizontalLayoutGroupComponent;

    /// <summary>
    /// All fitters in the hierarchy, enabled only until the frame after a text change.
    /// </summary>
    private ContentSizeFitter[] fitters;


    private readonly Color invisible = new Color(0f, 0f, 0f, 0f);

    /// <summary>
    /// Starts true so the SetVisible(false) in Start actually hides the word.
    /// </summary>
    private bool visible = true;

    /// <summary>
    /// In my-poem mode, decides whether a slot keeps its colour and shows black text.
    /// </summary>
    public bool isFilledMyPoemWord = false;

    /// <summary>
    /// Last text passed to ChangeText; null at start, so even an empty first text is applied.
    /// </summary>
    private string lastText = null;

    // Use this for initialization
    void Awake()
    {
        imageComponent = gameObject.GetComponent<Image>();
        iCol = imageComponent.color;

        rectTransformComponent = gameObject.GetComponent<RectTransform>();

		textComponent = gameObject.GetComponentInChildren<Text>();
        tCol = textComponent.color;

        horizontalLayoutGroupComponent = gameObject.GetRequiredComponent<HorizontalLayoutGroup>();
        fitters = GetComponentsInChildren<ContentSizeFitter>();
    }

    // Use this for initialization
    void Start()
    {
        // Words start hidden; UpdateDisplay shows them again for WordInList.
        SetVisible(false);
    }

    private const string SCALE_TWEEN_NAME = "scaleTween";
    /// <summary>
    /// Static, so it switches scale tweening for all words at once; when false, scales are set
    /// immediately.
    /// </summary>
    public static bool scaleTweensEnabled = true;

    public void SetVisible(bool visible)
    {
        // Only a change of state reapplies both colours.
        if (this.visible != visible)
        {
            this.visible = visible;
            UpdateTextColor();
            UpdateImageColorFromColorAndVisibility();
        }
    }

    private Color TextColor
    {
        get
        {
            return tCol;
        }
        set
        {
            tCol = value;
            UpdateTextColor();
        }
    }

    private void UpdateTextColor()
    {
        var col = tCol;
        // The wanted alpha stays in tCol, so showing again restores it.
        col.a = visible ? col.a : 0;
        textComponent.color = col;
    }

    private Color ImageColor
    {
        get
        {
            return iCol;
        }
        set
        {
            iCol = value;
            UpdateImageColorFromColorAndVisibility();
        }
    }

    private void UpdateImageColorFromColorAndVisibility()
    {
        var col = iCol;
        col.a = visible ? iCol.a : 0;
        imageComponent.color = col;
    }

    /// <summary>
    /// Returns early with an error when the object has no WordData; statuses without a case leave
    /// colours and text as they were.
    /// </summary>
    public void UpdateDisplay()
    {
        WordData wordData = GetComponent<WordData>();

        if (wordData == null)
        {
            Debug.LogError("No wordData -> Exiting UpdateDisplay()");
            return;
        }

        // Only the word type category drives the colours and solo checks below.
        CategoryType cat = CategoryType.woordSoort;
        WordProperty prop = null;
        WordProperty propWoordSoort;
        WordProperty propWoordLengte;

        float alpha;

        WordData.Status status = wordData.WordStatus;
        float scale = 1f;

        switch (status)
        {
            case WordData.Status.WordInList:
            case WordData.Status.WordInListTransparent:
                
                // Transparent list words are hidden through the visibility flag, so the colours
                // set below come back when shown.
                bool isInListTransparent = wordData.WordStatus == WordData.Status.WordInListTransparent;
                if (isInListTransparent)
                {
                    SetVisible(false);
                }
                else if(visible == false)
                {
                    SetVisible(true);
                }

                horizontalLayoutGroupComponent.padding = new RectOffset(6, 6, 1, 1);

                prop = wordData.WordVO.WordProperties.GetPropertyFor(cat);

                ChangeText(wordData.WordVO.Word);

                // Sets the full type colour including its alpha; the call below then overrides the
                // alpha.
                ImageColor = ColorsForWoordSoorten.Instance.GetColor(data.WoordSoortUtil.GetWoordSoortByName(prop.Description));

				// In solo mode, words of any other type are dimmed to alphaForNonSolo with the
				// non-solo text colour; without a GameViewController every word is full strength.
				if (GameViewController.Instance != null && GameViewController.Instance.WordTypeSolo &&
					!GameViewController.Instance.WordPropertyDescriptionForSolo.Equals(prop.Description))
				{
					TweenBackgroundAlphaAndText(WordRenderSettings.Instance.alphaForNonSolo, TextColors.Instance.wordInListNonSolo);    
				}
				else {
					TweenBackgroundAlphaAndText(1f, TextColors.Instance.wordInList);
				}
                imageComponent.raycastTarget = true;

                break;

            case WordData.Status.Dragging:
            case WordData.Status.DraggingTransparent:
                // Dragged words take the list's scale, e.g. 0.5 on phones, so they keep the size
                // they had in the list.
                scale = WordListViewController.Instance.CurrentScale;
                bool isDraggingTransparent = wordData.WordStatus == WordData.Status.DraggingTransparent;
                imageComponent.raycastTarget = true;

                if (!isDraggingTransparent)
                {
                    TweenBackgroundAlphaAndText(0.8f, TextColors.Instance.dragging);
                }
                else
                {
                    Color col = TextColors.Instance.dragging;
                    col.a = 0; // make tranparent
                    // Background and text become fully transparent, but the word stays a raycast
                    // target.
                    TweenBackgroundAlphaAndText(0f, col);
                }
                break;

            case WordData.Status.SpaceChunkInactive:
                ChangeText(string.Empty);
                imageComponent.raycastTarget = false;
                TextColor = invisible;
                ImageColor = invisible;
                break;
            case WordData.Status.SpaceChunkActive:
                // The space text gives the chunk its width in the layout while text and image stay
                // invisible.
                ChangeText(wordData.SpaceVO.Space);
                imageComponent.raycastTarget = false;
                TextColor = invisible;
                ImageColor = invisible;
                break;
            case WordData.Status.ExtraSpacer:
                imageComponent.raycastTarget = false;
                // Text is left untouched; only the background disappears.
                ImageColor = invisible;
                break;

            case WordData.Status.WordInPoemCorrect:
            case WordData.Status.WordInPoemCorrectWithoutCanvas:

                // Neighbours still Undefined become active space chunks, and extra spacers next to
                // this word are removed.
                HandleSpacesAndExtraSpacesForWordInPoemCorrect();

                if (wordData == null)
                {
                    return;
                }

                prop = wordData.WordVO.WordProperties.GetPropertyFor(cat);

                // In my-poem mode the text shown is left as it is.
                if (GameManagerZaldetor.Instance.playingMyPoem == false)
                {
                    ChangeText(wordData.WordVO.Word);
                }

                gameObject.name = wordData.WordVO.Word;
                imageComponent.raycastTarget = false;

                int groupPaddingTop = horizontalLayoutGroupComponent.padding.top;
                int groupPaddingBottom = horizontalLayoutGroupComponent.padding.bottom;
                horizontalLayoutGroupComponent.padding = new RectOffset(paddingPoem, paddingPoem, groupPaddingTop, groupPaddingBottom);

                Color newColor = TextColors.Instance.poemWithoutViz;

				// In solo mode the colours are left as they were.
				if (!GameViewController.Instance.WordTypeSolo)
				{
					if (wordData.WordStatus == WordData.Status.WordInPoemCorrectWithoutCanvas)
					{
						// Without the canvas the background goes transparent and the text white;
						// otherwise the text takes poemWithoutViz.
						TweenBackgroundAlphaAndText(0f, Color.white, RoundEndAnimationSettings.Instance.CanvasFadeOutTime);
					}
					else
					{
						TweenBackgroundAlphaAndText(0f, newColor);
					}
				}

                break;

            case WordData.Status.WordIsSlot:
            case WordData.Status.WordIsSlotSemiTrans:

                ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.left = 0;
                ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.right = 0;

                // This placeholder is overwritten by the markers further down, which run under the
                // same my-poem check.
                if (GameManagerZaldetor.Instance.playingMyPoem == false)
                {
                    ChangeText("abc");
                }

                prop = wordData.WordVO.WordProperties.GetPropertyFor(cat);
                propWoordSoort = wordData.WordVO.WordProperties.GetPropertyFor(CategoryType.woordSoort);
                propWoordLengte = wordData.WordVO.WordProperties.GetPropertyFor(CategoryType.woordLengte);

                switch (cat)
                {
                    case CategoryType.woordSoort:
                        // fade from currentColorState to colorForWoordSoort

                        if (GameManagerZaldetor.Instance.playingMyPoem == false || isFilledMyPoemWord == false)
                        {
                            // A filled slot in my-poem mode keeps its current colour; any other
                            // slot takes its word type colour.
                            TweenImageRGBTo(ColorsForWoordSoorten.Instance.GetColor(data.WoordSoortUtil.GetWoordSoortByName(prop.Description)));
                        }

                        // Special solo handling
                        if (GameViewController.Instance.WordTypeSolo && !GameViewController.Instance.WordPropertyDescriptionForSolo.Equals(prop.Description))
                        {
                              alpha = WordRenderSettings.Instance.alphaForNonSolo;
                        }
                        else
                        {
                              // Semi-transparent slots get half alpha; in solo mode other types
                              // get alphaForNonSolo either way.
                              alpha = status == WordData.Status.WordIsSlotSemiTrans ? 0.5f : 1f;
                        }

                        // Text is made invisible here and set again just below.
                        TweenBackgroundAlphaAndText(alpha, invisible);


                        if (GameManagerZaldetor.Instance.playingMyPoem == false)
                        {
                            TextColor = new Color(0, 0, 0, 0);
                        }
                        else if (isFilledMyPoemWord)
                        {
                            // Only a filled slot in my-poem mode shows its text, in black.
                            TextColor = new Color(0, 0, 0, 1f);
                        }
                        else
                        {
                            TextColor = new Color(0, 0, 0, 0);
                        }

                        string markers = string.Empty;
                        // One asterisk per unit of the word-length description, so "5" gives
                        // "*****"; a description that is not an integer makes int.Parse throw.
                        int numMarkers = int.Parse(propWoordLengte.Description);
                        for (int i = 0; i < numMarkers; i++)
                        {
                            markers += "*";
                        }

                        if (GameManagerZaldetor.Instance.playingMyPoem == false)
                        {
                            ChangeText(markers);
                        }

                        break;

                    default:
                        Debug.LogError("Implement me!");
                        break;
                }
                imageComponent.raycastTarget = true;


                // Slots shrink back to normal size, e.g. after being snappable.
                TweenScalingTo(
                    WordRenderSettings.Instance.slotScaleTweenTime,
                    1f);

                break;

            case WordData.Status.WordIsSlotSnappable:
                imageComponent.raycastTarget = true;

                // Together with the next check, the tween to 1.5 runs whether or not my-poem mode
                // is on.
                if (GameManagerZaldetor.Instance.playingMyPoem == true)
                {
                    TweenScalingTo(
                        WordRenderSettings.Instance.slotScaleTweenTime,
                        1.5f);
                }

                if (GameManagerZaldetor.Instance.playingMyPoem == false)
                {
                    TweenScalingTo(
                        WordRenderSettings.Instance.slotScaleTweenTime,
                        1.5f);
                }
                // Without scale tweens the slot is enlarged at once, and kept so below.
                if (!scaleTweensEnabled)
                {
                    scale = 1.5f;
                }

                // White for a filled slot, dark grey for an empty one, with alpha unchanged.
                if (wordData.isFilled)
                {
                    TweenImageRGBTo(new Color(1, 1, 1)); // white
                }
                else
                {
                    TweenImageRGBTo(new Color(0.2f, 0.2f, 0.2f));
                }

                break;

            case WordData.Status.MyPoemSlotted:

                imageComponent.raycastTarget = true;

                TweenScalingTo(
                    WordRenderSettings.Instance.slotScaleTweenTime,
                    1);

                TextColor = new Color(0, 0, 0, 1); // black text

                // A slot showing only "." gets no horizontal padding; any other text gets 2 on
                // each side.
                if (GameObjectExtensions.GetChildByName(gameObject, "Text").GetComponent<Text>().text != ".")
                {
                    ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.left = 2;
                    ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.right = 2;
                }
                else
                {
                    ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.left = 0;
                    ((HorizontalLayoutGroup)gameObject.GetComponent<HorizontalLayoutGroup>()).padding.right = 0;
                }

                TweenImageRGBTo(new Color(1, 1, 1)); // white
                break;

            case WordData.Status.EmptyLine:
                ChangeText(string.Empty);
                imageComponent.raycastTarget = false;
                // Colours the canvas renderer directly, bypassing iCol and the visibility flag.
                gameObject.GetComponent<CanvasRenderer>().SetColor(new Color(0, 0, 0, 0));
                gameObject.name = "EMPTY_LINE";
                break;
        }

        // Only the dragging states, and a snappable slot without scale tweens, change scale.
        // Every other status resets it to 1 here, even during a scale tween.
        rectTransformComponent.localScale = new Vector2(scale, scale);
    }


    /// <summary>
    /// Turns the fitters off one frame after a text change, once they have had a frame to resize
    /// the word.
    /// </summary>
    void Update()
    {
        if (disableLayoutBehavioursOnNextFrame)
        {
            DisableLayoutBehaviours();
            disableLayoutBehavioursOnNextFrame = false;
        }
    }

    /// <summary>
    /// Identical text is skipped, so the fitters are not re-enabled without need.
    /// </summary>
    private void ChangeText(string txt)
    {
        if (txt != lastText)
        {
            textComponent.text = txt;
            lastText = txt;
            EnableLayoutBehaviours();
            disableLayoutBehavioursOnNextFrame = true;
        }
    }

    private void EnableLayoutBehaviours()
    {
        foreach (ContentSizeFitter fitter in fitters)
        {
            fitter.enabled = true;
        }
    }

    private bool disableLayoutBehavioursOnNextFrame = false;
    private void DisableLayoutBehaviours()
    {
        foreach (ContentSizeFitter fitter in fitters)
        {
            fitter.enabled = false;
        }
    }

    /*************
	* 
	*      TWEEN
	* 
	* **************/

    #region TWEEN

    private void TweenScalingTo(float time, float scale)
    {
        if (scaleTweensEnabled == true)
        {
            // Starts from the current x scale, taking the scale as uniform.
            float startScale = rectTransformComponent.localScale.x;
            // Stops only this object's scale tween, leaving other tweens running; a scale already
            // at the target is not tweened again.
            iTween.StopByName(gameObject, SCALE_TWEEN_NAME);
            if (startScale != scale)
            {
                // iTween calls SetScale by name on each step, so renaming it breaks scaling.
                iTween.ValueTo(gameObject, iTween.Hash(
                    "name", SCALE_TWEEN_NAME,
                    "from", startScale,
                    "to", scale,
                    "onupdate", "SetScale",
                    "time", time));
            }
        }
        else
        {
            SetScale(scale);
        }
    }

    public void SetScale(float scale)
    {
        rectTransformComponent.localScale = new Vector2(scale, scale);
    }

    /// <summary>
    /// Sets the RGB immediately and keeps the current alpha.
    /// </summary>
    private void TweenImageRGBTo(Color color)
    {
        SetImageRGB(new Vector3(color.r, color.g, color.b));
    }

    public void SetImageRGB(Vector3 rgb)
    {
        iCol = new Color(rgb[0], rgb[1], rgb[2], iCol.a);
        UpdateImageColorFromColorAndVisibility();
    }

    /// <summary>
    /// Both overloads set the background alpha and text colour immediately.
    /// </summary>
    private void TweenBackgroundAlphaAndText(float backgroundAlpha, Color textColor, float time)
    {
        SetImageAlpha(backgroundAlpha);
        TextColor = textColor;
    }

    private void TweenBackgroundAlphaAndText(float backgroundAlpha, Color textColor)
    {
        SetImageAlpha(backgroundAlpha);
        TextColor = textColor;
    }

    /// <summary>
    /// Jumps straight to a1.
    /// </summary>
    public void TweenImageAlpha(float a0, float a1)
    {
        SetImageAlpha(a1);
    }

    public void SetImageAlpha(float alpha)
    {
        iCol.a = alpha;
        UpdateImageColorFromColorAndVisibility();
    }

    #endregion


    private void HandleSpacesAndExtraSpacesForWordInPoemCorrect()
    {
        WordData wordData = GetComponent<WordData>();

        // Only neighbours still Undefined are changed, so ones that already have a status keep it.
        if (wordData.wordDataLeft != null && wordData.wordDataLeft.WordStatus == WordData.Status.Undefined)
        {
            wordData.wordDataLeft.WordStatus = WordData.Status.SpaceChunkActive;
        }
        if (wordData.wordDataRight != null && wordData.wordDataRight.WordStatus == WordData.Status.Undefined)
        {
            wordData.wordDataRight.WordStatus = WordData.Status.SpaceChunkActive;
        }

        // Unity's object truth test skips missing or destroyed spacers.
        if (wordData.extraSpaceOnLeft)
        {
            wordData.extraSpaceOnLeft.DestroyExtraSpaceForNeightbouringWordsInPoemCorrect();
        }
        if (wordData.extraSpaceOnRight)
        {
            wordData.extraSpaceOnRight.DestroyExtraSpaceForNeightbouringWordsInPoemCorrect();
        }

    }
}
