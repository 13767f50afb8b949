/*
 * Lets one or two fingers drag the poem up and down and pinch it to scale, inside the band between
 * the top menu bar and the word list. Each Update refreshes the poem's world bounds, then tracks
 * fingers by id in two dictionaries, but only when the shared SingleTouchInteractonController is
 * free or held by Mover or Zoomer. SetDownPos and UnsetDownPos pass the finger count to
 * SwitchInputMode, which runs start and stop actions and stores the new Mover, Zoomer or Nothing
 * source in the shared controller. Drags past an edge are damped and eased back with iTween,
 * pinches past the fit scales are softened and eased back, and a released drag coasts with
 * decaying speed. Double taps, orientation changes and the public zoom methods center the poem and
 * zoom it to fit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PoemSizeController : MonoBehaviour
{
    RectTransform root; // Main poem object

    /// <summary>
    /// Y in screen (below top menu bar).
    /// X = 0; Y = TopMenuBarViewController.Height
    /// 
    /// Height in screen (above word list, below top menu bar)
    /// WordListView = wordList height
    /// 
    /// Width = screen width
    /// </summary>
    Bounds availableArea;
    /// <summary>
    /// Both heights are cached by UpdateAvailableArea and serve as the bottom and top screen-space
    /// limits for dragging, snapping back and coasting.
    /// </summary>
    float topMenuBarHeight;
    float wordListHeight;

    /// <summary>
    /// World-space bounds of the poem rect, refreshed at the start of every Update before input is
    /// handled; poemDimensions is its size and feeds the fit factors.
    /// </summary>
    Bounds poemBounds;
    Vector2 poemDimensions;

    /// <summary>
    /// Pinch limits set by SetSmallestAndLargestScale: the current scale times the smaller and the
    /// larger of the fit and fit-width factors.
    /// </summary>
    protected float smallestScale;
    protected float largestScale;

    /// <summary>
    /// Set in the constructor, so it refers to the most recently constructed instance.
    /// </summary>
    public static PoemSizeController Instance { get; private set; }

    void Awake()
    {
        root = GetComponent<RectTransform>();
        Debug.Log("testing disabled");
    }

    void Start()
    {
        OrientationChangeDetector.Instance.AddListener(OnOrientationChanged);
        UpdateAvailableArea();

        UpdatePoemBounds();
    }


    public PoemSizeController()
    {
        Instance = this;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Gesture state is cleared directly rather than through UnsetDownPos, so no
        // SwitchInputMode start or stop actions run while the object is being disabled.
        UnsetAllDownPosWithoutSwitchAction();
        lastContinuousTouchById.Clear();
        StopAutoMovement();
        StopScaleAndPositionTween();
        // A drag or pinch cut off here releases the shared block it held.
        if (SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.Mover) ||
            SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.Zoomer))
        {
            SingleTouchInteractonController.Free();
        }
    }

    protected static readonly Vector2 NULL_TOUCH_POS = new Vector2(-1111, -2222);
    /// <summary>
    /// Default-valued Touch used in place of a finger that is absent or filtered out, so t0 and t1
    /// always hold a value.
    /// </summary>
    protected static Touch nullTouch;
    /// <summary>
    /// Finger id to the screen position the drag offset is measured from; its count of 0, 1 or 2 is
    /// what decides the gesture state in HandleTouchInput.
    /// </summary>
    protected Dictionary<int, Vector2> downPosById = new Dictionary<int, Vector2>();
    /// <summary>
    /// Finger id to last seen position, used to tell whether a finger really moved since the
    /// previous call.
    /// </summary>
    protected Dictionary<int, Vector2> lastContinuousTouchById = new Dictionary<int, Vector2>();

    /// <summary>
    /// Poem world position captured in StartMoving; the drag target y is this plus the finger's y
    /// offset from its down position.
    /// </summary>
    protected Vector2 downPosition = Vector2.zero;

    /// <summary>
    /// Seconds, measured on Time.fixedTime, within which a second single-finger down counts as a
    /// double tap.
    /// </summary>
    public float doubleClickTime = 0.2f;

    public float autoTweenTime = 0.5f;
    public iTween.EaseType autoTweenEaseType = iTween.EaseType.easeInOutQuad;
    public float overEdgeTweenTime = 0.2f;
    public iTween.EaseType overEdgeEaseType = iTween.EaseType.easeOutQuad;

    /// <summary>
    /// A pinch may push the scale past largestScale up to this ratio (1.2 allows 20% more) and
    /// below smallestScale down to minUnderScaleRatio, damped by LimitScale.
    /// </summary>
    public float maxOverScaleRatio = 1.2f;
    public float minUnderScaleRatio = 0.83f;
    public float maxOverEdgeScale = 0.3f;

    /// <summary>
    /// Share of an over-edge gap that is kept while dragging; with 0.3, a poem dragged 100 px past
    /// a limit is shown 30 px past it.
    /// </summary>
    public float maxOverEdgePercentage = 0.3f;

    protected float downTwoFingerDistance;
    protected float downScaleFactor;

    protected float singleTouchDownTime;

    /// <summary>
    /// Per-second multiplier for the coasting speed: with 0.135, one second later only 13.5% of the
    /// speed remains. Coasting stops once the speed falls below autoMovementMin.
    /// </summary>
    public float autoMoveDecelerationRate = 0.135f;
    public float autoMovementMin = 1;
    /// <summary>
    /// Coasting speed in world units per second, smoothed during a drag and decayed after release.
    /// </summary>
    float movement;

    void Update()
    {
        // Bounds come first so this frame's hit tests and edge limits use the poem's current size
        // and position.
        UpdatePoemBounds();

        if (SingleTouchInteractonController.IsFree ||
            SingleTouchInteractonController.Source == SingleTouchInteractonController.BlockSource.Mover || 
            SingleTouchInteractonController.Source == SingleTouchInteractonController.BlockSource.Zoomer)
        {
            HandleTouchInput();
        }

        // Runs every frame, but it only moves the poem while no finger is tracked and no touch is
        // on screen.
        UpdateAutoMovement();
    }

    /// <summary>
    /// Only the first two touches that Input reports are considered. After filtering to poem
    /// touches, exactly one branch below runs, chosen by the number of tracked fingers, the number
    /// of poem touches and their phases.
    /// </summary>
    protected void HandleTouchInput()
    {
        int c = Input.touchCount;
        
        var t0 = c > 0 ? Input.GetTouch(0) : nullTouch;
        var t1 = c > 1 ? Input.GetTouch(1) : nullTouch;

        if (c > 0)
        {
            var poemTouches = new List<Touch>();
            // A touch that begins outside the poem or outside the free area is dropped, but one
            // this gesture tracks is kept even if it has slid out, so a drag or pinch never loses
            // a finger mid-gesture.
            if ((poemBounds.Contains(t0.position) && availableArea.Contains(t0.position) && t0.phase == TouchPhase.Began) || downPosById.ContainsKey(t0.fingerId))
            {
                poemTouches.Add(t0);
            }

            if (c > 1)
            {
                if ((poemBounds.Contains(t1.position) && availableArea.Contains(t1.position) && t1.phase == TouchPhase.Began) || downPosById.ContainsKey(t1.fingerId))
                {
                    poemTouches.Add(t1);
                }
            }

            // A single kept touch always becomes t0, even if it was Input's second touch.
            t0 = poemTouches.Count > 0 ? poemTouches[0] : nullTouch;
            t1 = poemTouches.Count > 1 ? poemTouches[1] : nullTouch;

            c = poemTouches.Count;
        }


        // Nothing down and single pointer down
        if (DownPosCount() == 0 && c == 1 && t0.phase == TouchPhase.Began)
        {
            SetDownPos(t0);
        }
        // Nothing down and two pointers down
        else if (DownPosCount() == 0 && c == 2 && t0.phase == TouchPhase.Began && t1.phase == TouchPhase.Began)
        {
            SetDownPos(t0);
            SetDownPos(t1);
        }
        // Single pointer down and second pointeer down
        else if (DownPosCount() == 1 && c == 2 && (t0.phase == TouchPhase.Began || t1.phase == TouchPhase.Began))
        {
            SetDownPos(t1);
        }// Two pointers down and one or both up
        else if (DownPosCount() == 2 && c == 2 && (Lifted(t0) || Lifted(t1)))
        {
            // Both fingers can end in the same frame; each UnsetDownPos recomputes the mode, so
            // the state steps from Zoomer to Mover and then to Nothing.
            var ended0 = Lifted(t0);
            var ended1 = Lifted(t1);

            if (ended0) UnsetDownPos(t0);
            if (ended1) UnsetDownPos(t1);
        }
        // Single pointer down and pointer up
        else if (DownPosCount() == 1 && c == 1 && Lifted(t0))
        {
            UnsetDownPos(t0);
        }
        // Single pointer down and touch slides
        else if (DownPosCount() == 1 && c == 1 && t0.phase == TouchPhase.Moved)
        {
            ContinuousMove(t0);
        }
        // Two pointers down and one or both slide
        else if (DownPosCount() == 2 && c == 2 && (t0.phase == TouchPhase.Moved || t1.phase == TouchPhase.Moved))
        {
            // The two-touch overload checks for real movement against lastContinuousTouchById
            // itself.
            ContinuousZoom(t0, t1);
        }
    }

    /// <summary>
    /// A finger lifted or a touch the system cancelled both end the finger's part in the gesture.
    /// </summary>
    static bool Lifted(Touch touch)
    {
        return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
    }

    protected void SetDownPos(Touch touch)
    {
        SetDownPos(touch.fingerId, touch.position);
    }
    
    /// <summary>
    /// Records the finger, then reacts to the new count: a first finger either completes a double
    /// tap or enters Mover mode, and a second finger enters Zoomer mode.
    /// </summary>
    protected void SetDownPos(int id, Vector2 pos)
    {



        downPosById[id] = pos;

        if (downPosById.Count == 1)
        {
            // A down within doubleClickTime of the previous single down is a double tap. Example:
            // with 0.2, downs at 3.00 and 3.15 double-tap, but a down at 3.25 starts a new first
            // tap. singleTouchDownTime 0 means no tap is pending, so a third tap starts a fresh
            // pair.
            float time = Time.fixedTime;

            if (singleTouchDownTime != 0 && time < singleTouchDownTime + doubleClickTime)
            {
                UnsetAllDownPosWithoutSwitchAction();
                lastContinuousTouchById.Clear();
                singleTouchDownTime = 0;
                StopAutoMovement();
                DoubleClick();
            }
            else
            {
                this.singleTouchDownTime = time;
                SwitchInputMode(SingleTouchInteractonController.BlockSource.Mover);
            }
        }

        if (downPosById.Count == 2)
        {
            // A second finger cancels any pending double tap.
            this.singleTouchDownTime = 0;
            SwitchInputMode(SingleTouchInteractonController.BlockSource.Zoomer);
        }
    }

    // not used, left for readability
    protected bool DownPosIsSet(int id)
    {
        return downPosById.ContainsKey(id);
    }

    protected int DownPosCount()
    {
        return downPosById.Count;
    }

    protected void UnsetDownPos(Touch t)
    {
        UnsetDownPos(t.fingerId);
    }

    /// <summary>
    /// Removes the finger from both maps, then switches to Mover if one finger remains or to
    /// Nothing if none remain; the id is passed on so that a switch from Zoomer to Mover can drop
    /// that finger's last position.
    /// </summary>
    protected void UnsetDownPos(int id)
    {
        if (downPosById.ContainsKey(id))
        {
            downPosById.Remove(id);
        }
        if (lastContinuousTouchById.ContainsKey(id))
        {
            lastContinuousTouchById.Remove(id);
        }

        if (downPosById.Count == 1)
        {
            SwitchInputMode(SingleTouchInteractonController.BlockSource.Mover, id);
        }
        else if (downPosById.Count == 0)
        {
            SwitchInputMode(SingleTouchInteractonController.BlockSource.Nothing, id);
        }
    }

    protected void UnsetAllDownPosWithoutSwitchAction()
    {
        downPosById.Clear();
    }

    /// <summary>
    /// Start and stop actions run only on a real change, and the new source is then written to
    /// SingleTouchInteractonController.Source, which Update and other handlers read. A change whose
    /// pair matches no branch below only stores the source.
    /// </summary>
    void SwitchInputMode(SingleTouchInteractonController.BlockSource newSource, int removedID = -1)
    {
        var oldSource = SingleTouchInteractonController.Source;
        var BS_nth = SingleTouchInteractonController.BlockSource.Nothing;
        var BS_mov = SingleTouchInteractonController.BlockSource.Mover;
        var BS_zoo = SingleTouchInteractonController.BlockSource.Zoomer;
                        
        if (oldSource != newSource)
        {
                     if (oldSource == BS_nth && newSource == BS_mov)
            {
                StartMoving();
            }
            else if (oldSource == BS_nth && newSource == BS_zoo)
            {
                StartZooming();
            }
            else if (oldSource == BS_mov && newSource == BS_zoo)
            {
                StopMoving();
                StartZooming();
            }
            else if (oldSource == BS_zoo && newSource == BS_mov)
            {
                // The lifted finger's last position is dropped before StartMoving, so the only
                // finger still tracked is the one that keeps moving. The scale springs back after
                // StartMoving, which stops running tweens.
                lastContinuousTouchById.Remove(removedID);
                CenterPivot();
                StartMoving();
                HandleOverAndUnderScale();
            }
            else if (oldSource == BS_zoo && newSource == BS_nth)
            {
                // Both fingers lifted at once: stored positions are cleared, and StopZooming
                // recentres the pivot and eases an out-of-range scale back.
                lastContinuousTouchById.Clear();
                StopZooming();
            }
            else if (oldSource == BS_mov && newSource == BS_nth)
            {
                lastContinuousTouchById.Clear();
                StopMoving();
            }
            SingleTouchInteractonController.Source = newSource;
        }

    }

    /// <summary>
    /// Expects exactly one entry in downPosById, since the arrays hold one element.
    /// </summary>
    protected void StartMoving()
    {
        Vector2[] values = new Vector2[1];
        int[] keys = new int[1];
        int i = 0;
        foreach (KeyValuePair<int, Vector2> entry in downPosById)
        {
            values[i] = entry.Value;
            keys[i] = entry.Key;
            i++;
        }

        // A finger left from a pinch moves on from where it is now, not from where it came down.
        if (lastContinuousTouchById.ContainsKey(keys[0]))
        {
            downPosById[keys[0]] = lastContinuousTouchById[keys[0]];
        }
        // Seeds the last position so that the first ContinuousMove counts as movement only once
        // the finger leaves this point.
        lastContinuousTouchById[keys[0]] = downPosById[keys[0]];

        // Grabbing the poem stops any easing and coasting, so the drag starts from where the poem
        // actually is.
        StopScaleAndPositionTween();
        StopAutoMovement();
        // The drag offset is measured from the poem position when moving starts, not from the
        // previous frame.
        this.downPosition = root.position;
    }

    protected void StopMoving()
    {
        // If a snap-back tween starts, TweenPosition zeroes the coasting speed; otherwise the
        // speed built up during the drag carries into UpdateAutoMovement.
        MovementTweenIfOverOrUnder();
    }

    protected void StartZooming()
    {
        StopAutoMovement();
        StopScaleAndPositionTween();

        Vector2[] values = new Vector2[2];
        int[] keys = new int[2];
        int i = 0;
        foreach (KeyValuePair<int, Vector2> entry in downPosById)
        {
            values[i] = entry.Value;
            keys[i] = entry.Key;
            i++;
        }

        lastContinuousTouchById[keys[0]] = values[0];
        lastContinuousTouchById[keys[1]] = values[1];

        // Pinch scale is measured against this starting state: scale = downScaleFactor × current
        // distance / downTwoFingerDistance.
        downTwoFingerDistance = (values[1] - values[0]).magnitude;
        downScaleFactor = root.localScale.x;

        // Limits are recomputed from the scale at the start of the pinch.
        SetSmallestAndLargestScale();
    
        // Only the pivot's y moves to the point between the fingers, so the scale grows around the
        // height of the pinch centre.
        MovePivot(values[0], values[1]);
    }

    protected void StopZooming()
    {
        CenterPivot();
        HandleOverAndUnderScale();
    }

    public void SetSmallestAndLargestScale()
    {
        var currentPoemScale = root.localScale.x;

        smallestScale = currentPoemScale * GetMinimumPoemScaleChangeFactor();
        largestScale = currentPoemScale * GetMaximumPoemScaleChangeFactor();
    }

    protected void MovePivot(Vector2 p0, Vector2 p1)
    {
        // The midpoint is turned into local space and then into a normalized pivot by dividing by
        // the rect size and adding 0.5, which relies on the pivot being centred beforehand.
        // Example: a local y of 50 on a 400-high rect gives a pivot y of 0.625.
        Vector2 middlePos = (p0 + p1) * 0.5f;
        Vector2 localPos = this.root.InverseTransformPoint(middlePos);

        // https://stackoverflow.com/questions/50131316/moving-scaling-and-rotating-the-pivot-point-of-a-rect-transform/50134465#50134465

        float x = localPos.x / this.root.sizeDelta.x;
        float y = localPos.y / this.root.sizeDelta.y;

        Vector2 center = new Vector2(x + 0.5f, y + 0.5f);

        this.root.SetPivotWithoutChangingPosition(new Vector2(this.root.pivot.x, center.y));

    }

    /// <summary>
    /// Updates one finger's last position, then zooms from the two stored positions; expects
    /// exactly two entries in lastContinuousTouchById.
    /// </summary>
    protected void ContinuousZoom(Touch t)
    {
        int id = t.fingerId;
        Vector2 pos = t.position;

        if (!lastContinuousTouchById.ContainsKey(id))
        {
            Debug.LogError("ERR SOMETHIGN WRONG");
            return;
        }

        lastContinuousTouchById[id] = pos;

        Vector2[] values = new Vector2[2];
        int[] keys = new int[2];
        int i = 0;
        foreach (KeyValuePair<int, Vector2> entry in lastContinuousTouchById)
        {
            values[i] = entry.Value;
            keys[i] = entry.Key;
            i++;
        }

        ContinuousZoom(values[0], keys[0], values[1], keys[1]);

    }

    protected void ContinuousZoom(Touch t0, Touch t1)
    {
        ContinuousZoom(t0.position, t0.fingerId, t1.position, t1.fingerId);
    }

    /// <summary>
    /// Skips scaling when neither finger changed position and only refreshes the stored positions.
    /// Otherwise the scale follows the finger distance: 200 px at the start, 300 px now and a start
    /// scale of 1 give 1.5, which LimitScale then softens.
    /// </summary>
    protected void ContinuousZoom(Vector2 touchPos0, int touchId0, Vector2 touchPos1, int touchId1)
    {
        bool moved0 = lastContinuousTouchById.ContainsKey(touchId0) && lastContinuousTouchById[touchId0] != touchPos0;
        bool moved1 = lastContinuousTouchById.ContainsKey(touchId1) && lastContinuousTouchById[touchId1] != touchPos1;

        if (!moved0 && !moved1)
        {
            lastContinuousTouchById[touchId0] = touchPos0;
            lastContinuousTouchById[touchId1] = touchPos1;
            return;
        }


        float dist = (touchPos1 - touchPos0).magnitude;

        if (dist != 0 && dist != downTwoFingerDistance)
        {
            float factor = dist / downTwoFingerDistance;
            float scale = downScaleFactor * factor;

            scale = LimitScale(scale);
            root.localScale = new Vector2(scale, scale);
        }

        lastContinuousTouchById[touchId0] = touchPos0;
        lastContinuousTouchById[touchId1] = touchPos1;
    }

    /// <summary>
    /// Past a limit, the excess is capped at the allowed range and passed through TransferFunc, so
    /// the poem resists more the further it is pushed. Example: largestScale 2 and ratio 1.2 give a
    /// range of 0.4; a target of 2.2 is an excess of 0.2, p is 0.5, TransferFunc gives about 0.45,
    /// and the result is 2.18.
    /// </summary>
    protected float LimitScale(float targetScale)
    {
        if (targetScale > largestScale)
        {
            float overLimitScale = largestScale * maxOverScaleRatio;
            float overRange = overLimitScale - largestScale;

            float target = targetScale - largestScale;

            target = Mathf.Min(target, overRange);

            float p = target / overRange;

            float pt = TransferFunc(p);
            target = overRange * pt;

            targetScale = largestScale + target;
        }
        else if (targetScale < smallestScale)
        {
            float underLimitScale = smallestScale * minUnderScaleRatio;
            float underRange = smallestScale - underLimitScale;

            float target = smallestScale - targetScale;

            target = Mathf.Min(target, underRange);

            float p = target / underRange;

            float pt = TransferFunc(p);
            target = underRange * pt;

            targetScale = smallestScale - target;
        }

        return targetScale;
    }

    /// <summary>
    /// Maps 0..1 onto 0..2/π (about 0.637) along a quarter sine that is steepest near 0, so even
    /// the largest overshoot shows only about 64% of the allowed range.
    /// </summary>
    protected float TransferFunc(float x)
    {
        return 2 * Mathf.Sin((Mathf.PI * x) / 2) / Mathf.PI;
    }

    protected void ContinuousMove(Touch touch)
    {
        ContinuousMove(touch.position, touch.fingerId);
    }

    /// <summary>
    /// Drag is vertical only: x stays where it is, and y is the start position plus the finger's
    /// total y offset since it came down, so small errors don't build up frame to frame.
    /// </summary>
    protected void ContinuousMove(Vector2 touchPos, int id)
    {
        bool moved = lastContinuousTouchById.ContainsKey(id) && lastContinuousTouchById[id] != touchPos;

        // A frame where the finger stays still zeroes the coasting speed, so holding still before
        // lifting prevents a fling.
        if (!moved)
        {
            StopAutoMovement();
            lastContinuousTouchById[id] = touchPos;
            return;
        }

        if (!lastContinuousTouchById.ContainsKey(id))
        {
            Debug.LogError("No last point..??");
        }
        else if (downPosById.ContainsKey(id))
        {
            Vector2 delta = touchPos - downPosById[id];

            float dy = delta.y;

            Vector2 targetPosition = new Vector2(root.position.x,
                                                 downPosition.y + dy);
            bool limited = false;
            targetPosition = LimitPosition(targetPosition, out limited);

            // Speed is learned only from moves that were not clamped. limited is also true
            // whenever the poem is shorter than the band, so a short poem never coasts.
            if (!limited)
                UpdateAutoMovementSpeed(targetPosition.y, root.position.y);
            else
                StopAutoMovement();

            root.position = targetPosition;
        }

        lastContinuousTouchById[id] = touchPos;
    }

    /// <summary>
    /// Tests the target against the band from wordListHeight up to Screen.height minus
    /// topMenuBarHeight, using the poem's size at the target. For a poem shorter than the band, the
    /// band shrinks by half the spare height on each side to the poem's own height, so any move
    /// away from the centre is damped. A gap at the top is corrected only while moving down, and a
    /// gap at the bottom only while moving up.
    /// </summary>
    protected Vector2 LimitPosition(Vector2 targetPosition, out bool limited)
    {
        var poemBounds = new Bounds(targetPosition, this.poemBounds.size);

        float delta = targetPosition.y - root.position.y;

        float maxY = Screen.height - topMenuBarHeight;
        float minY = wordListHeight;

        limited = false;

        if (this.poemBounds.size.y < availableArea.size.y)
        {
            var extraHeight = availableArea.size.y - this.poemBounds.size.y;

            var half = extraHeight / 2;
            maxY -= half;
            minY += half;

            limited = true;
        }

        // Positive when the poem's top sits below the top limit. Example: limit 1000 and top 900
        // give a gap of 100; 30 of it is kept, so the top is placed at 970.
        float maxY_dif = maxY - poemBounds.Top();
        if (maxY_dif > 0 && delta < 0)
        {
            float overY = ScaleMoveDistance(maxY_dif);
            float newMaxY = maxY - overY;
            float newCenterY = newMaxY - poemBounds.extents.y;

            targetPosition.y = newCenterY;
            limited = true;
        }

        // Positive when the poem's bottom sits above the word list; the bottom is placed a damped
        // share of that gap above minY.
        float minY_dif = poemBounds.Bottom() - minY;
        if (minY_dif > 0 && delta > 0)
        {
            float overY = ScaleMoveDistance(minY_dif);
            float newMinY = minY + overY;
            float newCenterY = newMinY + poemBounds.extents.y;

            targetPosition.y = newCenterY;
            limited = true;
        }

        return targetPosition;
    }

    protected float ScaleMoveDistance(float distance)
    {
        return distance * maxOverEdgePercentage;
    }

    /// <summary>
    /// Damps by the gap's share of the band height, capped at maxOverEdgePercentage and eased
    /// through TransferFunc, then turned back into a distance.
    /// </summary>
    protected float ScaleMoveDistanceOld(float distance)
    {

        float overPercent = distance / availableArea.size.y;
        overPercent = Mathf.Min(overPercent, maxOverEdgePercentage);
        float points = overPercent / maxOverEdgePercentage;
        float overPercentNew = TransferFunc(points);

        float newOverPercent = overPercentNew * maxOverEdgePercentage;
        float newOverY = availableArea.size.y * newOverPercent;

        return newOverY;
    }

    /// <summary>
    /// Eases the poem back after a drag. A poem taller than the band is raised by the gap when its
    /// top sits below the top limit, or lowered by the gap when its bottom sits above the word
    /// list. A shorter poem is eased to the band centre when it shows a gap at either limit.
    /// </summary>
    protected void MovementTweenIfOverOrUnder()
    {
        var noNeedToCenter = this.poemBounds.size.y < availableArea.size.y;

        float maxY_dif = (Screen.height - topMenuBarHeight)
            - this.poemBounds.Top();

        float minY_dif = this.poemBounds.Bottom() - wordListHeight;

        if (!noNeedToCenter)
        {
            if (maxY_dif > 0 && this.poemBounds.Bottom() < wordListHeight)
            {
                // MOVE Down
                Vector2 v0 = root.position;
                Vector2 v1 = new Vector2(v0.x, v0.y + maxY_dif);
                TweenPosition(v0, v1, overEdgeTweenTime, overEdgeEaseType, true);
            }

            if (minY_dif > 0 && this.poemBounds.Top() > (Screen.height - topMenuBarHeight))
            {
                // MOVE Up
                Vector2 v0 = root.position;
                Vector2 v1 = new Vector2(v0.x, v0.y - minY_dif);
                TweenPosition(v0, v1, overEdgeTweenTime, overEdgeEaseType, true);
            }
        }
        else if (maxY_dif > 0 || minY_dif > 0)
        {
            TweenPosition(root.position, availableArea.center, overEdgeTweenTime, overEdgeEaseType, true);
        }
    }

    protected void StopAutoMovement()
    {
        movement = 0;
    }

    /// <summary>
    /// Speed is this frame's y change divided by unscaled frame time, blended into the running
    /// value by dT×10; at 60 fps each frame closes about one sixth of the difference.
    /// </summary>
    protected void UpdateAutoMovementSpeed(float currentY, float previousY)
    {
        float dT = Time.unscaledDeltaTime;

        float movement = (currentY - previousY) / dT;
        this.movement = Mathf.Lerp(this.movement, movement, dT * 10);
    }

    /// <summary>
    /// Speed decays as rate^dt, so the decay does not depend on frame rate: with 0.135, a speed of
    /// 1000 falls to 135 after one second. If the step would open a gap at the bottom while moving
    /// up, or at the top while moving down, the poem is pinned to that edge and coasting stops.
    /// </summary>
    protected void UpdateAutoMovement()
    {
        if (DownPosCount() == 0 && Input.touchCount == 0)
        {

            float localDeltaTime = Time.unscaledDeltaTime;
            movement *= Mathf.Pow(autoMoveDecelerationRate, localDeltaTime);

            if (Mathf.Abs(movement) < autoMovementMin)
            {
                movement = 0;
            }

            Vector2 targetPosition = new Vector2(root.position.x,
                                                 root.position.y + movement * localDeltaTime);

            // Move distance down?
            float yBottomDif = targetPosition.y - poemBounds.extents.y - wordListHeight;

            if (yBottomDif > 0 && movement > 0)
            {
                StopAutoMovement();
                targetPosition.y -= yBottomDif;
            }

            // Move distance up?

            float yTopDif = (Screen.height - topMenuBarHeight) - (targetPosition.y + poemBounds.extents.y);
            if (yTopDif > 0 && movement < 0)
            {
                StopAutoMovement();
                targetPosition.y += yTopDif;
            }

            root.position = targetPosition;
        }
    }

    /// <summary>
    /// Set by the public request methods and consumed once in LateUpdate, so the work runs after
    /// this frame's Updates.
    /// </summary>
    private bool handleOverAndUnderScaleOnNextFrame;
    private bool handleZoomToFitOnNextFrame;

    void LateUpdate()
    {
        if (handleOverAndUnderScaleOnNextFrame)
        {
            handleOverAndUnderScaleOnNextFrame = false;
            HandleOverAndUnderScale();
        }

        if (handleZoomToFitOnNextFrame)
        {
            handleZoomToFitOnNextFrame = false;
            ZoomToFit();
        }
    }


    public void HandleOverAndUnderScaleOnNextFrame()
    {
        handleOverAndUnderScaleOnNextFrame = true;
    }

    public void HandleZoomToFitOnNextFrame()
    {
        handleZoomToFitOnNextFrame = true;
    }

    /// <summary>
    /// The band is refreshed first so centring and fit factors use the current bar and list
    /// heights; both changes apply at once.
    /// </summary>
    public void ZoomToFit()
    {
        UpdateAvailableArea();
        CenterPoem(false);
        Zoom(ZoomMode.ToFit, false);
    }

    public void ZoomToFitTweened()
    {
        UpdateAvailableArea();
        CenterPoem(true);
        Zoom(ZoomMode.ToFit, true);
    }

    public void ZoomToFitWidthTweened()
    {
        UpdateAvailableArea();
        CenterPoem(true);
        Zoom(ZoomMode.ToFitWidth, true);
    }

    /// <summary>
    /// An out-of-range scale is eased back to the nearest limit. A scale below the smallest is also
    /// recentred, because at the smallest scale the whole poem fits the band.
    /// </summary>
    protected void HandleOverAndUnderScale()
    {
        var scl = root.localScale.x;
        if (scl < smallestScale)
        {
            var yDiff = this.root.position.y - this.availableArea.center.y;
            bool notCenteredYet = yDiff != 0;

            if (notCenteredYet)
            {
                CenterPoem(true);
            }
            ZoomToSmallestScale(true);
        }
        else if (scl > largestScale)
        {
            ZoomToLargestScale(true);
        }
    }

    public void DoubleClick()
    {
        CenterPoem(true);
        ZoomToClosestZoomMode(true);
    }


    /// <summary>
    /// Factors are relative to the current scale. If one option is already reached, the other is
    /// used; if both grow, the smaller growth wins; if both shrink, the smaller shrink wins. If one
    /// grows and one shrinks, the option farther from the current scale wins: current 1, fit 0.8
    /// and fit-width 1.1 give changes of 0.2 and 0.1, so fit is chosen.
    /// </summary>
    protected void ZoomToClosestZoomMode(bool tweened)
    {
        SetSmallestAndLargestScale();
        float currentPoemScale = root.localScale.x;

        float optionA = GetPoemScaleChangeFactor(ZoomMode.ToFit);
        float optionAAbs = currentPoemScale * optionA;

        float optionB = GetPoemScaleChangeFactor(ZoomMode.ToFitWidth);
        float optionBAbs = currentPoemScale * optionB;

        float smaller = Mathf.Min(optionA, optionB);
        float larger = Mathf.Max(optionA, optionB);

        if (optionA == 1)
        {
            DoScaleChange(optionB, tweened);
        }
        else if (optionB == 1)
        {
            DoScaleChange(optionA, tweened);
        }
        else if (optionA > 1 && optionB > 1)
        {
            DoScaleChange(smaller, tweened);
        }
        else if (optionA < 1 && optionB < 1)
        {
            DoScaleChange(larger, tweened);
        }
        else
        {
            var changeA = Math.Abs(currentPoemScale - optionAAbs);
            var changeB = Math.Abs(currentPoemScale - optionBAbs);

            if (changeA < changeB)
            {
                DoScaleChange(optionB, tweened);
            }
            else
            {
                DoScaleChange(optionA, tweened);
            }
        }
    }

    protected void ZoomToSmallestScale(bool tweened)
    {
        SetSmallestAndLargestScale();
        float factor = GetMinimumPoemScaleChangeFactor();
        DoScaleChange(factor, tweened);
    }

    protected void ZoomToLargestScale(bool tweened)
    {
        SetSmallestAndLargestScale();
        float factor = GetMaximumPoemScaleChangeFactor();
        DoScaleChange(factor, tweened);
    }

    protected void Zoom(ZoomMode zoomMode, bool tweened)
    {

        float scaleFactor = GetPoemScaleChangeFactor(zoomMode);
        DoScaleChange(scaleFactor, tweened);
    }

    /// <summary>
    /// Factors are relative, and 1 means no change. The immediate path skips 0 and NaN; the tweened
    /// path eases from the current x scale to that scale times the factor and recentres the pivot
    /// when done.
    /// </summary>
    protected void DoScaleChange(float scaleChangeFac, bool tweened)
    {
        if (scaleChangeFac == 1)
        {
            return;
        }

        if (!tweened)
        {
            if (scaleChangeFac != 0 && !float.IsNaN(scaleChangeFac))
            {
                root.localScale *= scaleChangeFac;
            }
        }
        else
        {

            float scale0 = root.localScale.x;
            float scale1 = scale0 * scaleChangeFac;
            TweenScale(scale0, scale1, autoTweenTime, autoTweenEaseType);
        }
    }

    /// <summary>
    /// The tweened path starts a tween only when the poem is off centre, and the pivot is recentred
    /// when it ends.
    /// </summary>
    protected void CenterPoem(bool tweened)
    {
        if (!tweened)
        {
            root.position = availableArea.center;
        }
        else if (root.position.x != availableArea.center.x || root.position.y != availableArea.center.y)
        {
            TweenPosition(root.position, availableArea.center, autoTweenTime, autoTweenEaseType, true);
        }
    }

    /// <summary>
    /// Does nothing while inactive. Gesture state is dropped without mode switch actions, tweens
    /// and coasting stop, and the pivot is recentred before the poem is fitted at once.
    /// </summary>
    protected void OnOrientationChanged()
    {
        if (gameObject.activeInHierarchy)
        {
            UpdateAvailableArea();

            UnsetAllDownPosWithoutSwitchAction();
            lastContinuousTouchById.Clear();
            StopAutoMovement();
            StopScaleAndPositionTween();
            root.SetPivotWithoutChangingPosition(new Vector2(0.5f, 0.5f));


            ZoomToFit();
        }
    }

    /// <summary>
    /// The band spans the full screen width between the word list and the top menu bar. Example: a
    /// 1920-high screen with a 120 bar and a 400 list gives a height of 1400 and a centre y of
    /// 1100.
    /// </summary>
    protected void UpdateAvailableArea()
    {
        WordListViewController.Instance.AdjustBackgroundHeightFromWordList();

        float w = Screen.width;

        topMenuBarHeight = TopMenuBarView.Instance.Height;
        wordListHeight = WordListViewController.Instance.Height;

        float h = Screen.height - topMenuBarHeight - wordListHeight;
        Vector2 v = new Vector2(w / 2, wordListHeight + h / 2);

        Vector2 size = new Vector2(w, h);
        availableArea = new Bounds(v, size);
    }

    protected void UpdatePoemBounds()
    {
       
        // Fit factors divide by this size, so they reflect the poem's scaled world size as of the
        // last refresh.
        poemBounds = RectTransformExtensions.GetWorldBounds(root);
        poemDimensions = poemBounds.size;
    }

    protected float GetMinimumPoemScaleChangeFactor()
    {
        return Mathf.Min(GetPoemScaleChangeFactor(ZoomMode.ToFit),
                         GetPoemScaleChangeFactor(ZoomMode.ToFitWidth));
    }

    protected float GetMaximumPoemScaleChangeFactor()
    {
        return Mathf.Max(GetPoemScaleChangeFactor(ZoomMode.ToFit),
                         GetPoemScaleChangeFactor(ZoomMode.ToFitWidth));
    }

    /// <summary>
    /// Returns the multiplier that makes the poem's current world size fit the band: the width
    /// ratio for fit-width, and the smaller of the width and height ratios for fit. Example: a
    /// 1080×1400 band and a 1200×1000 poem give 0.9 for both.
    /// </summary>
    protected float GetPoemScaleChangeFactor(ZoomMode zoomMode)
    {
        float maxSampleValue = availableArea.size.x / poemDimensions.x;

        if (zoomMode == ZoomMode.ToFitWidth)
        {
            return maxSampleValue;
        }
        else if (zoomMode == ZoomMode.ToFit)
        {
            return Mathf.Min(maxSampleValue,
                             availableArea.size.y / poemDimensions.y);
        }
        else throw new NotImplementedException("Not implemented: " + zoomMode);
    }

    public enum ScaleTweenStatus
    {
        Inactive,
        Active
    };
    /// <summary>
    /// Marked Active by TweenScale and Inactive by StopScaleTween.
    /// </summary>
    public ScaleTweenStatus scaleTweenStatus;

    protected enum ZoomMode
    {
        ToFit,
        ToFitWidth
    };

    /// <summary>
    /// iTween names used to stop a running scale or position tween on this object.
    /// </summary>
    protected const string POEM_SIZE_TWEEN = "poemSizeTween";
    protected const string POEM_POS_TWEEN = "poemPosTween";

    protected void StopScaleAndPositionTween()
    {
        StopScaleTween();
        StopPositionTween();
    }

    protected void StopScaleTween()
    {
        scaleTweenStatus = ScaleTweenStatus.Inactive;
        iTween.StopByName(gameObject, POEM_SIZE_TWEEN);
    }

    /// <summary>
    /// iTween calls UpdateSetLocalScale with each eased value and CenterPivot at the end, both by
    /// method name on this GameObject; equal start and end values skip the tween and only recentre
    /// the pivot.
    /// </summary>
    protected void TweenScale(float scale0, float scale1, float time, iTween.EaseType easeType)
    {
        StopScaleTween();

        if (scale0 != scale1)
        {
            scaleTweenStatus = ScaleTweenStatus.Active;

            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "name", POEM_SIZE_TWEEN,
                    "time", time,
                    "from", scale0,
                    "to", scale1,
                    "easetype", easeType,
                    "onupdate", UPDATE_SET_LOCAL_SCALE,
                    "oncomplete", POST_CENTER_PIVOT
                )
            );
        }
        else
        {
            CenterPivot();
        }
    }

    public void CenterPivot()
    {
        root.SetPivotWithoutChangingPosition(new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Method names that iTween invokes by message, so renaming those methods breaks the tweens.
    /// </summary>
    const string POST_CENTER_PIVOT = "CenterPivot";
    const string UPDATE_SET_LOCAL_SCALE = "UpdateSetLocalScale";
    const string UPDATE_SET_POSITION = "UpdateSetPosition";
    public void UpdateSetLocalScale(float scl)
    {
        root.localScale = new Vector2(scl, scl);
    }

    protected void StopPositionTween()
    {
        iTween.StopByName(gameObject, POEM_POS_TWEEN);
    }

    /// <summary>
    /// Replaces any running position tween and zeroes coasting; postCenterPivot recentres the pivot
    /// once the tween ends.
    /// </summary>
    protected void TweenPosition(Vector2 pos0, Vector2 pos1, float time, iTween.EaseType easeType, bool postCenterPivot)
    {
        StopPositionTween();
        StopAutoMovement();

        var list = new List<object>(new object[] {
            "name", POEM_POS_TWEEN,
            "time", time,
            "from", pos0,
            "to", pos1,

            "easetype", easeType,
            "onupdate", UPDATE_SET_POSITION});

        if (postCenterPivot)
        {
            list.AddRange(new object[] { "oncomplete", POST_CENTER_PIVOT });
        }

        iTween.ValueTo(gameObject, iTween.Hash(list.ToArray()));
    }

    public void UpdateSetPosition(Vector2 pos)
    {
        root.position = pos;
    }
}
