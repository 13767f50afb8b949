/*
 * Turns pointer drags on the horizontally scrolling word list into either a list scroll or a word
 * pulled out of the list, and can animate the list so a chosen word type comes into view.
 * OnBeginDrag picks the word nearest the press. From the drag direction and whether the list may
 * scroll, it either claims the shared SingleTouchInteractonController block for scrolling or,
 * unless a word is falling back, asks that word's WordDragger to leave the list. OnDrag moves the
 * pulled-out word, or during a scroll pulls the pressed word out once the pointer rises above the
 * list height. OnEndDrag ends the word drag, releases the scroll block and recomputes
 * scrollability. Scrolling is switched off through the scroll rect's interruptDragging flag, and
 * auto-scrolling tweens the list's x position with iTween.
 */
using System.Linq;
using data.categories;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordListAutoScroller : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Parent of the rows, whose children are the word objects searched by GetClosestChild and
    /// GetLeftAndRightMostMultiRow; its width decides whether scrolling is possible.
    /// </summary>
    public RectTransform wordList;

    /// <summary>
    /// Its interruptDragging flag is the switch that stops list scrolling: it is set true while a
    /// word is pulled out and recomputed from widths by CheckScrollability.
    /// </summary>
    private StoppableScrollRect scrollRect;

    /// <summary>
    /// When true, a horizontal scroll can still turn into a word drag-out if the pointer moves
    /// above the list height during OnDrag.
    /// </summary>
    public bool allowDragOutWhileScrolling = true;

    public static WordListAutoScroller Instance { get; private set; }

    /// <summary>
    /// Word nearest the press of the current gesture; cleared once it is pulled out or the drag
    /// ends normally.
    /// </summary>
    private WordDragger downWordDragger;
    /// <summary>
    /// Word that has left the list and follows this pointer; set by a successful DragFromList and
    /// cleared in OnEndDrag.
    /// </summary>
    private WordDragger wordDragger;
    /// <summary>
    /// Word whose drag-out failed at drag start, or the dragged word when a new drag begins during
    /// one; OnEndDrag ends its drag when the normal end path is not taken.
    /// </summary>
    private WordDragger prevWordDragger;

    private PointerEventData previousPointer;

    /// <summary>
    /// True from OnBeginDrag to OnEndDrag; a begin that returns early for multi-touch or a foreign
    /// block does not set it, so OnEndDrag then skips the normal ending.
    /// </summary>
    public bool isBeingDragged = false;

    /// <summary>
    /// Read when a drag ends: with two or more touches down, this word's drag is ended with its own
    /// pointer id; it is set to null on every OnEndDrag.
    /// </summary>
    public WordDragger CurrentlyDraggedWordByOtherFinger;

    // Use this for initialization
    void Awake()
    {
        Instance = this;

        scrollRect = gameObject.GetRequiredComponent<StoppableScrollRect>();

        // Orientation changes alter the screen width, so scrollability is recomputed then.
        OrientationChangeDetector.Instance.AddListener(CheckScrollability);
    }

    /// <summary>
    /// Countdown for a delayed CheckScrollability; -1 means none is pending.
    /// </summary>
    private int checkScrollabilityFramesFromNow = -1;

    /// <summary>
    /// Disables scrolling when the whole list fits the screen: a list 900 wide on a 1024-wide
    /// screen gets interruptDragging = true, one 1500 wide gets false. Does nothing while the
    /// component is inactive.
    /// </summary>
    public void CheckScrollability()
    {
        if (isActiveAndEnabled)
        {
            scrollRect.interruptDragging = wordList.GetWidth() <= Screen.width;
        }
    }

    /// <summary>
    /// Schedules the check instead of running it now, replacing any pending count; 0 runs it on the
    /// next Update, 2 on the third.
    /// </summary>
    public void CheckScrollability(int framesFromNow)
    {
        checkScrollabilityFramesFromNow = framesFromNow;
    }

    void Update()
    {
        // works better with some delay (some frames) as list size is computed in parent
        if (checkScrollabilityFramesFromNow != -1)
        {
            if (checkScrollabilityFramesFromNow == 0)
            {
                CheckScrollability();
            }
            // Decrementing after the check drops the counter to -1, so the check runs once per
            // scheduling.
            checkScrollabilityFramesFromNow--;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Multi-touch gestures are handled neither as scroll nor as drag-out, and isBeingDragged
        // stays unchanged.
        if (Input.touchCount >= 2)
        {
            return;
        }

        if (!isBeingDragged)
        {
            // A word falling back to the list holds the block but does not prevent a new scroll.
            bool wordFallingBackBlock = SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.WordFallingBack);

            // If another source already blocks the input, don't allow scrolling
            if (SingleTouchInteractonController.IsBlocked && !wordFallingBackBlock)
            {
                return;
            }

            Vector3 dragStartPos = eventData.pressPosition;
            Vector3 dragEndPos = eventData.position;
            // Direction from press to current position decides scroll versus drag-out; press
            // (100,50) and position (130,60) give (30,10), mostly horizontal.
            Vector3 dragDistance = dragEndPos - dragStartPos;

            downWordDragger = null;
            // Picks the nearest word even when the press lies outside every word, so a drag-out
            // can start next to a word.
            RectTransform closestChild = GetClosestChild(eventData);
            if (closestChild != null)
            {
                downWordDragger = closestChild.GetComponent<WordDragger>();
            }

            var mostHorizontal = Mathf.Abs(dragDistance.x) > Mathf.Abs(dragDistance.y);
            // A horizontal drag scrolls only while scrolling is allowed; a vertical drag, or any
            // drag on a list that fits the screen, goes to the drag-out path.
            var newDragIsScroll = mostHorizontal && !scrollRect.interruptDragging;

            if (newDragIsScroll)
            {
                // Claiming the scroller block is how OnDrag and OnEndDrag recognise this gesture
                // as a scroll.
                SingleTouchInteractonController.Source = SingleTouchInteractonController.BlockSource.WordListScroller;
                scrollRect.interruptDragging = false;
            }
            else
            {
                // If a word is being dragging back to list (word fall-back), ignore dragging from list because direction changed
                if (!wordFallingBackBlock)
                {
                    var draggingOutListSucceeded = false;
                    // Only one word may be out per gesture, and with no word found nothing is
                    // pulled out.
                    if (wordDragger == null && downWordDragger != null)
                    {
                        draggingOutListSucceeded = downWordDragger.DragFromList(eventData);

						if (draggingOutListSucceeded)
						{
							wordDragger = downWordDragger;
							downWordDragger = null;

							// Stops the list from scrolling under the dragged word; the
							// CheckScrollability in OnEndDrag restores the width-based value.
							scrollRect.interruptDragging = true;
						}
						else
						{
							// NOT Dragging out -> is dragger.DraggeOutList NOT called, but did call when we return from touch screen.
							prevWordDragger = downWordDragger;
							downWordDragger = null;

							// Scrolling is blocked for this gesture even though no word left the
							// list.
							scrollRect.interruptDragging = true;
						}
                    }
                }
            }
        }
        else
        {
            // 2 fingers?
            prevWordDragger = wordDragger;
        }

        // Set even when neither path acted, e.g. a vertical drag while a word falls back, so
        // OnEndDrag still runs its cleanup.
        isBeingDragged = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount >= 2)
        {
            return;
        }
        previousPointer = eventData;

        // update position when dragging the word
        if (SingleTouchInteractonController.IsBlockedByWord(eventData.pointerId))
        {
            // The block belongs to a word on this pointer, but that word may not be one this class
            // pulled out, so wordDragger is checked.
            if (wordDragger != null)
            {
                wordDragger.UpdatePosition(eventData);
            }
        }
        else if (allowDragOutWhileScrolling && SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.WordListScroller))
        {
            if (wordDragger == null && downWordDragger != null)
            {
                var dragPosY = eventData.position.y;
                var listHeight = wordList.GetHeight();

                // Pointer screen y is compared with the list height: with a 200-high list, y 250
                // triggers the drag-out attempt while y 150 keeps scrolling.
                if (dragPosY > listHeight)
                {
                    // On failure downWordDragger is kept, so each later OnDrag above the list
                    // tries again.
                    var draggingOutListSucceeded = downWordDragger.DragFromList(eventData);

                    if (draggingOutListSucceeded)
                    {
                        wordDragger = downWordDragger;
                        downWordDragger = null;
                        scrollRect.interruptDragging = true;
                    }
                    else
                    {
						Debug.Log("failed dragging out");
                    }
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // With two or more touches, the word dragged by the other finger is ended with that word's
        // pointer id, not this event's.
        if (Input.touchCount >= 2 && CurrentlyDraggedWordByOtherFinger != null)
        {
            CurrentlyDraggedWordByOtherFinger.EndDragging(CurrentlyDraggedWordByOtherFinger.thisPointerId.pointerId);
        }

        CurrentlyDraggedWordByOtherFinger = null;

        // The normal ending needs a started drag and fewer than six touches; otherwise only a
        // pending prevWordDragger is ended.
        if (Input.touchCount < 6 && isBeingDragged)
        {
            if (SingleTouchInteractonController.IsBlockedByWord(eventData.pointerId))
            {
                if (wordDragger != null)
                {
                    wordDragger.EndDragging(eventData.pointerId);
                    wordDragger = null;
                }
                else
                {
                    // A missing wordDragger is expected when a failed drag-out left
                    // prevWordDragger set; only the case with neither is logged.
                    if (prevWordDragger == null)
                    {
                        Debug.LogError("Strange, drag target is word, but there is no worddragger to end");
                    }
                }
            }
            else if (SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.WordListScroller))
            {
                // Releases the scroll block so other single-touch interactions can start.
                SingleTouchInteractonController.Source = SingleTouchInteractonController.BlockSource.Nothing;
            }

            wordDragger = null;
            downWordDragger = null;

            // Restores interruptDragging from the list width, undoing the true set during a
            // drag-out.
            CheckScrollability();
        }
        else if (prevWordDragger != null)
        {
            prevWordDragger.EndDragging(eventData.pointerId);
            prevWordDragger = null;
        }

        isBeingDragged = false;
    }

    /// <summary>
    /// Scrolls so the words whose woordSoort description equals the given property's description
    /// come into view; if no such word is found, the list does not move.
    /// </summary>
    public void ScrollListToFirstWordOf(WordProperty wordProperty)
    {
        var listwidth = wordList.GetWidth();
        if (listwidth > Screen.width) // when no scrolling is allowed, don't try
        {
            RectTransform leftMost = null;
            RectTransform rightMost = null;

            var pair = GetLeftAndRightMostMultiRow(wordProperty);
            leftMost = pair[0];
            rightMost = pair[1];

            if (leftMost != null && rightMost != null)
            {
                // Span from the left edge of the leftmost found word to the right edge of the
                // rightmost.
                var widthOfSet = rightMost.GetRight() - leftMost.GetLeft();

                var widthFromStartListUntilLeftMostItem = -leftMost.position.x + ((leftMost.GetWidth() / 2));
                // Shifts the list by the leftmost word's x minus half its width: list x 0, word x
                // 900, width 100 give X = -850.
                var X = wordList.position.x + widthFromStartListUntilLeftMostItem;

                // Adds half the free screen width to centre the set: screen 1024 and set 400 give
                // -850 + 312 = -538.
                var elsewhereX = X + ((Screen.width - widthOfSet) / 2);

                var targetX = X;
                // OverRuleX if Size of wordSet < scrollRectWidth
                if (widthOfSet < Screen.width)
                {
                    // Centring and clamping apply only when the set is narrower than the screen; a
                    // wider set is aligned on X without clamping.
                    targetX = elsewhereX;

                    // limit targetX
                    if (targetX > 0)
                    {
                        targetX = 0;
                    }
                    // Clamps to [Screen.width - list width, 0] so no list edge leaves the screen;
                    // list 3000 and screen 1024 give [-1976, 0].
                    if (targetX < -wordList.GetWidth() + Screen.width)
                    {
                        targetX = Screen.width - wordList.GetWidth();
                    }
                }

                ScrollListTo(targetX);
            }
        }
    }

    /// <summary>
    /// Returns {leftmost, rightmost} among words whose woordSoort matches, both null when none
    /// match. Each row is scanned from its first child and stops at the first non-matching word, so
    /// only a leading run of matches counts. The scan ends after the first row without a
    /// non-matching word once any match has been seen.
    /// </summary>
    private RectTransform[] GetLeftAndRightMostMultiRow(WordProperty wordProperty)
    {
        var value = wordProperty.Description;
        var cat = CategoryType.woordSoort;

        RectTransform leftMost = null;
        RectTransform rightMost = null;

        float leftMostX = float.MaxValue;
        float rightMostX = float.MinValue;

        var retrieved = false;
        var i = 0;
        while (i < wordList.childCount)
        {
            var row = wordList.GetChild(i);
            var rowEnded = false;
            for (var j = 0; j < row.childCount; j++)
            {
                var candidate = row.GetChild(j);
                WordData wordData = candidate.gameObject.GetComponent<WordData>();
                if (wordData != null)
                {
                    string woordsoort = wordData.WordVO.WordProperties.GetPropertyFor(cat).Description;
                    if (woordsoort.Equals(value))
                    {
                        retrieved = true;

                        var rectTransform = (RectTransform)candidate;
                        var rectTransformLeft = rectTransform.GetLeft();
                        if (rectTransformLeft < leftMostX)
                        {
                            leftMostX = rectTransformLeft;
                            leftMost = rectTransform;
                        }

                        // The rightmost word is chosen by its left edge; ScrollListToFirstWordOf
                        // then uses that word's right edge.
                        if (rectTransformLeft > rightMostX)
                        {
                            rightMostX = rectTransformLeft;
                            rightMost = rectTransform;
                        }
                    }
                    else
                    {
                        // stop looking further this row
                        i++; // prepare for index with spacer (last from next row)
                        rowEnded = true;
                        break;
                    }
                }
            }

            if (rowEnded)
            {
                // Skips the increment at the bottom, since i was already advanced in the row loop.
                continue;
            }

            // break out of loop 
            if (retrieved)
            {
                break;
            }

            i++; // prepare for index with spacer (last from next row)
        }

        return new RectTransform[] { leftMost, rightMost };
    }

    private void ScrollListTo(float targetX)
    {
        // Cancels scroll-rect inertia and any tween on this object first, so only this animation
        // moves the list.
        scrollRect.StopMovement();

        var startX = wordList.position.x;

        iTween.Stop(gameObject);
        // iTween calls SetHorizontalPosition by name on every step, so renaming that method breaks
        // the animation.
        iTween.ValueTo(gameObject, iTween.Hash("from", startX, "to", targetX, "easetype", iTween.EaseType.easeInOutCubic, "time", WordListSettings.Instance.AutoScrollTime, "onupdate", "SetHorizontalPosition"));
    }

    public void SetHorizontalPosition(float x)
    {
        wordList.position = new Vector2(x, wordList.position.y);
    }

    /// <summary>
    /// Returns the word whose bounds contain the pointer, or else whose nearest corner is closest;
    /// ties keep the first found and an empty list gives null. The result need not carry a
    /// WordDragger.
    /// </summary>
    private RectTransform GetClosestChild(PointerEventData eventData)
    {
        RectTransform downWordTransform = null;

        // find the correct downWord
        Vector2 dragPos = eventData.position;
        float closestCornerDist = float.MaxValue;

        for (int i = 0; i < wordList.childCount; i++) // foreach row
        {
            Transform rowT = wordList.GetChild(i);
            RectTransform row = rowT.GetComponent<RectTransform>();
            for (int j = 0; j < row.childCount; j++) // foreach word in row
            {
                Transform childT = row.GetChild(j);
                RectTransform child = childT.GetComponent<RectTransform>();

                Bounds childBoundsWorld = child.GetWorldBounds();

                float closestCornerDistForChild = GetClosestCornerDistance(dragPos, childBoundsWorld);

                if (closestCornerDistForChild < closestCornerDist)
                {
                    downWordTransform = child;
                    closestCornerDist = closestCornerDistForChild;
                }
            }
        }

        return downWordTransform;
    }

    /// <summary>
    /// Measures to corners, not edges: bounds x 0..200, y 0..40 and pointer (100,60) give about
    /// 102, not 20.
    /// </summary>
    private float GetClosestCornerDistance(Vector2 dragPos, Bounds childBounds)
    {
        if (childBounds.Contains(dragPos))
        {
            return 0;
        }

        var topLeftDist = (dragPos - new Vector2(childBounds.min.x, childBounds.max.y)).magnitude;
        var topRightDist = (dragPos - new Vector2(childBounds.max.x, childBounds.max.y)).magnitude;

        var bottomLeftDist = (dragPos - new Vector2(childBounds.min.x, childBounds.min.y)).magnitude;
        var bottomRightDist = (dragPos - new Vector2(childBounds.max.x, childBounds.min.y)).magnitude;

        return Mathf.Min(topLeftDist, topRightDist, bottomLeftDist, bottomRightDist);
    }
}
