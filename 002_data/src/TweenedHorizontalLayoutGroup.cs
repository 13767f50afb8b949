/*
 * Horizontal layout group that animates its children's x positions when they shift. Layout inputs
 * are computed as in a standard horizontal group, summing sizes along x and taking the maximum
 * along y. In play mode, horizontal placement is handed to a TweenedHorizontalUpdater on each
 * child, which eases the child to its new slot; in edit mode children snap. The vertical pass also
 * tracks the group's preferred height and raises heightChangedAction once after it changes. Tween
 * length depends on whether the child count dropped since the last horizontal pass.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Layout/Horizontal Layout Group", 150)]
public class TweenedHorizontalLayoutGroup : LayoutGroup
{
    [SerializeField]
    protected float m_Spacing;

    [SerializeField]
    protected bool m_ChildForceExpandWidth = true;

    [SerializeField]
    protected bool m_ChildForceExpandHeight = true;

    /// <summary>
    /// Child count seen at the end of the last horizontal placement; -1 means no pass yet, so the
    /// first pass uses the put-back time.
    /// </summary>
    private int lastChildCount = -1;

    /// <summary>
    /// Raised from SetLayoutVertical when the preferred height computed in CalcAlongAxis differs
    /// from the height last reported.
    /// </summary>
    public UnityEngine.Events.UnityAction heightChangedAction;
    private float lastHeight;
    private float currentHeight = 0f;

    /// <summary>
    /// The spacing to use between layout elements in the layout group.
    /// </summary>
    public float spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }

    /// <summary>
    /// Whether to force the children to expand to fill additional available space.
    /// </summary>
    public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { SetProperty(ref m_ChildForceExpandWidth, value); } }

    /// <summary>
    /// Whether to force the children to have the same height as the layout group (or as large as possible).
    /// </summary>
    public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { SetProperty(ref m_ChildForceExpandHeight, value); } }

    public TweenedHorizontalLayoutGroup() { }

    public override void CalculateLayoutInputHorizontal()
    {
        // The base call gathers rectChildren, which both CalcAlongAxis passes then read.
        base.CalculateLayoutInputHorizontal();
        CalcAlongAxis(0);
    }

    public override void CalculateLayoutInputVertical()
    {
        CalcAlongAxis(1);
    }

    public override void SetLayoutHorizontal()
    {
        SetChildrenAlongAxis(0);
    }

    /// <summary>
    /// Height change is checked after the children are placed, so listeners see the new layout.
    /// </summary>
    public override void SetLayoutVertical()
    {
        SetChildrenAlongAxis(1);
        if (lastHeight != currentHeight)
        {
            if (heightChangedAction != null)
                heightChangedAction();
            // Recording the reported height stops the action firing again until CalcAlongAxis sees
            // a different preferred height.
            lastHeight = currentHeight;
        }
    }

    /// <summary>
    /// Axis 0 sums child sizes plus spacing, with padding added once. Axis 1 takes the largest
    /// child plus padding. Children count as flexible 1 or more when forced to expand.
    /// </summary>
    protected void CalcAlongAxis(int axis)
    {
        float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
        float totalMin = combinedPadding;
        float totalPreferred = combinedPadding;
        float totalFlexible = 0;

        // True only for axis 1, so the vertical axis uses the maximum branch and the horizontal
        // axis uses the sum branch.
        bool alongOtherAxis = (0 ^ axis) == 1;
        for (int i = 0; i < rectChildren.Count; i++)
        {
            RectTransform child = rectChildren[i];
            float min = LayoutUtility.GetMinSize(child, axis);
            float preferred = LayoutUtility.GetPreferredSize(child, axis);
            float flexible = LayoutUtility.GetFlexibleSize(child, axis);

            if ((axis == 0 ? childForceExpandWidth : childForceExpandHeight))
                flexible = Mathf.Max(flexible, 1);

            if (alongOtherAxis)
            {
                totalMin = Mathf.Max(min + combinedPadding, totalMin);
                totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                totalFlexible = Mathf.Max(flexible, totalFlexible);
            }
            else
            {
                totalMin += min + spacing;
                totalPreferred += preferred + spacing;
                totalFlexible += flexible;
            }
        }

        // One spacing was added per child, so one is removed: mins 30, 40, 50 with spacing 5 and
        // padding 10 give 10+35+45+55-5 = 140.
        if (!alongOtherAxis && rectChildren.Count > 0)
        {
            totalMin -= spacing;
            totalPreferred -= spacing;
        }

        // Compared before clamping to totalMin, and against lastHeight rather than currentHeight,
        // so a height already reported does not start another change.
        if (axis == 1 && totalPreferred != lastHeight)
        {
            lastHeight = currentHeight;
            currentHeight = totalPreferred;

        }
        totalPreferred = Mathf.Max(totalMin, totalPreferred);
        SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
    }

    protected void SetChildrenAlongAxis(int axis)
    {
        // Children are sized from the group's current rect, so the layout input pass must already
        // have given this rect its size.
        float size = rectTransform.rect.size[axis];
        bool alongOtherAxis = (0 ^ axis) == 1;
        if (alongOtherAxis)
        {
            float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                float min = LayoutUtility.GetMinSize(child, axis);
                float preferred = LayoutUtility.GetPreferredSize(child, axis);
                float flexible = LayoutUtility.GetFlexibleSize(child, axis);
                if ((axis == 0 ? childForceExpandWidth : childForceExpandHeight))
                    flexible = Mathf.Max(flexible, 1);

                // A flexible child fills the inner height. Otherwise the height is capped at
                // preferred, and it never drops below min.
                float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);

                float startOffset = GetStartOffset(axis, requiredSpace);

                SetChildAlongAxis(child, axis, startOffset, requiredSpace);
            }
        }
        else
        {
            float pos = (axis == 0 ? padding.left : padding.top);
            // With nothing flexible and spare room, the row is started where the child alignment
            // puts it instead of at the left padding.
            if (GetTotalFlexibleSize(axis) == 0 && GetTotalPreferredSize(axis) < size)
                pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));

            float minMaxLerp = 0;
            // Shrinks children between min and preferred when space is short: size 300, total min
            // 200 and total preferred 400 give 0.5, so a child with min 50 and preferred 100 gets
            // 75.
            if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

            float extraWidth = 0;
            // Room beyond preferred is shared per flexible unit: size 500, preferred 400 and total
            // flexible 2 give 50 extra per unit.
            if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0)
                extraWidth = (size - GetTotalPreferredSize(axis)) / GetTotalFlexibleSize(axis);

            // A smaller child count than last time means a child was taken out, so the gap-closing
            // time is used; otherwise the gap-opening time is used.
            bool getAllowGapTime = (rectChildren.Count < lastChildCount);
            float tweenTime = getAllowGapTime ? WordListSettings.Instance.TakeOutGapFillTime : WordListSettings.Instance.PutBackGapOpenTime;

            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                float min = LayoutUtility.GetMinSize(child, axis);
                float preferred = LayoutUtility.GetPreferredSize(child, axis);
                float flexible = LayoutUtility.GetFlexibleSize(child, axis);
                if ((axis == 0 ? childForceExpandWidth : childForceExpandHeight))
                    flexible = Mathf.Max(flexible, 1);

                float childSize = Mathf.Lerp(min, preferred, minMaxLerp);
                childSize += flexible * extraWidth;
                // In the editor outside play mode children snap straight into place, because no
                // tween runs there.
                if (UnityEngine.Application.isPlaying == false)
                {
                    SetChildAlongAxis(child, axis, pos, childSize);
                }
                else
                {
                    // Each child gets an updater on first need; it calls back into this group
                    // through SetChildAlongAxisOverride to move the child each tween frame.
                    var tu = child.gameObject.GetComponent<TweenedHorizontalUpdater>();
                    if (tu == null)
                        tu = child.gameObject.AddComponent<TweenedHorizontalUpdater>();

                    tu.TweenedHorizontalLayoutGroup = this;
                    tu.TweenChildAlongAxis(child, axis, pos, childSize, tweenTime);
                }
                // Positions advance by the target sizes, not the tweened ones, so each child
                // tweens toward its final slot.
                pos += childSize + spacing;
            }
            // Updated only in the horizontal branch, so the take-out test compares horizontal
            // passes with each other.
            lastChildCount = rectChildren.Count;
        }
    }

    /// <summary>
    /// Exposes the protected base placement so the updater can set positions during its tween.
    /// </summary>
    public void SetChildAlongAxisOverride(RectTransform rect, int axis, float pos, float size)
    {
        SetChildAlongAxis(rect, axis, pos, size);
    }
}
