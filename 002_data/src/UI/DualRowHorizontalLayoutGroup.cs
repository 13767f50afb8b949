/*
 * Lays children out left to right in up to two rows. The horizontal input pass picks the split
 * that makes the two rows' preferred widths as even as possible and stores where row two starts.
 * SetLayoutHorizontal then restarts x at that index, and the vertical passes stack the rows using
 * the tallest child of each. The vertical passes depend on that stored index, so the horizontal
 * input must be computed first. While isHoldWordDrags is set, the vertical passes are skipped and
 * horizontal placement only resizes children that have a slot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class DualRowHorizontalLayoutGroup : UnityEngine.UI.LayoutGroup
    {
        [SerializeField]
        protected float m_SpacingHorizontal;
        [SerializeField]
        protected float m_SpacingVertical;

        [SerializeField]
        protected bool m_ChildForceExpandWidth = true;
        [SerializeField]
        protected bool m_ChildForceExpandHeight = true;

        [SerializeField]
        protected bool m_ForceDualRowHeight = false;
        /// <summary>
        /// Index of the first child in row two; -1 means one row. It is set only in
        /// CalculateLayoutInputHorizontal.
        /// </summary>
        private int row2StartIndexPreferred;

        /// <summary>
        /// While set, normal placement and vertical layout are skipped so dragged words are not
        /// pulled back into the rows.
        /// </summary>
        public bool isHoldWordDrags = false;

        protected DualRowHorizontalLayoutGroup() { }

        /// <summary>
        /// The spacing to use between layout elements in the layout group.
        /// </summary>
        public float spacingHorizontal { get { return m_SpacingHorizontal; } set { SetProperty(ref m_SpacingHorizontal, value); } }
        /// <summary>
        /// Gap between the two rows; it is added only when there are two or more children or
        /// forceDualRowHeight is set.
        /// </summary>
        public float spacingVertical { get { return m_SpacingVertical; } set { SetProperty(ref m_SpacingVertical, value); } }

        /// <summary>
        /// Whether to force the children to expand to fill additional available horizontal space.
        /// </summary>
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { SetProperty(ref m_ChildForceExpandWidth, value); } }

        /// <summary>
        /// Whether to force the children to expand to fill additional available vertical space.
        /// </summary>
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { SetProperty(ref m_ChildForceExpandHeight, value); } }

        /// <summary>
        /// Forces the height of the DualRowHorizontalLayoutGroup to match twice the calculated gargest childcontrol height + spacing
        /// </summary>
        public bool forceDualRowHeight { get { return m_ForceDualRowHeight; } set { SetProperty(ref m_ForceDualRowHeight, value); } }

        #region implementation

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();

            float minWidth = padding.horizontal;
            float preferredWidth = padding.horizontal;
            float flexibleWidth = 0;

            float[] childMinSizes = GetMinSizes(rectChildren, 0);
            float[] childPreferredSizes = GetPreferredSizes(rectChildren, 0);
            float[] childFlexibleSizes = GetFlexibleSizes(rectChildren, 0, childForceExpandWidth);

            // Reset before each count case, so zero children leave one row with only padding as
            // size.
            row2StartIndexPreferred = -1;

            if (rectChildren.Count == 0)
            { // zero elements
            }
            else if (rectChildren.Count == 1)
            { // one element
                row2StartIndexPreferred = -1;

                minWidth += childMinSizes[0];
                preferredWidth += childPreferredSizes[0];
                flexibleWidth += childFlexibleSizes[0];
            }
            else if (rectChildren.Count == 2)
            { // two elements
                // Two children always go one per row, so the group's widths are the larger of the
                // two, not their sum.
                row2StartIndexPreferred = 1;

                minWidth += Mathf.Max(childMinSizes[0], childMinSizes[1]);
                preferredWidth += Mathf.Max(childPreferredSizes[0], childPreferredSizes[1]);
                flexibleWidth += Mathf.Max(childFlexibleSizes[0], childFlexibleSizes[1]);
            }
            else { // more than two elements.

                // Min, preferred and flexible are each split on their own, but only the preferred
                // split is stored and used for placement.
                float widthOfBestSolution = 0;

                BuildBestDistributionFor(childMinSizes, spacingHorizontal, out widthOfBestSolution);
                minWidth += widthOfBestSolution;

                BuildBestDistributionFor(childPreferredSizes, spacingHorizontal, out widthOfBestSolution, out row2StartIndexPreferred);
                preferredWidth += widthOfBestSolution;

                // Spacing is left out here because flexible values are weights, not lengths.
                BuildBestDistributionFor(childFlexibleSizes, 0, out widthOfBestSolution);
                flexibleWidth += widthOfBestSolution;
            }

            // Keeps preferred from falling below min, since the two came from different splits.
            preferredWidth = Mathf.Max(minWidth, preferredWidth);

            SetLayoutInputForAxis(minWidth, preferredWidth, flexibleWidth, 0);
        }

        public override void SetLayoutHorizontal()
        {
            float width = rectTransform.rect.size[0];

            float xPos = padding.left;
            if (GetTotalFlexibleSize(0) == 0 && GetTotalPreferredSize(0) < width)
                xPos = GetStartOffset(0, GetTotalPreferredSize(0) - padding.horizontal);

            // Remembered so row two starts at the same x as row one.
            float oldXPos = xPos;

            // Shrinks widths between min and preferred when the rect is narrower than preferred,
            // in the same way the vertical pass does for heights.
            float alpha = 0;
            if (GetTotalMinSize(0) != GetTotalPreferredSize(0))
                alpha = Mathf.Clamp01((width - GetTotalMinSize(0)) / (GetTotalPreferredSize(0) - GetTotalMinSize(0)));

            float extraWidth = 0;
            if (width > GetTotalPreferredSize(0) && GetTotalFlexibleSize(0) > 0)
                extraWidth = (width - GetTotalPreferredSize(0)) / GetTotalFlexibleSize(0);

            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];

                float minWidth = UnityEngine.UI.LayoutUtility.GetMinSize(child, 0);
                float preferredWidth = UnityEngine.UI.LayoutUtility.GetPreferredSize(child, 0);
                float flexibleWidth = UnityEngine.UI.LayoutUtility.GetFlexibleSize(child, 0);

                if (childForceExpandWidth)
                    flexibleWidth = Mathf.Max(flexibleWidth, 1);

                float childWidth = Mathf.Lerp(minWidth, preferredWidth, alpha);
                childWidth += flexibleWidth * extraWidth;


                if (!isHoldWordDrags)
                {
                    SetChildAlongAxis(child, 0, xPos, childWidth);
                }

                // Only children whose WordData has a slot object are touched; each keeps its left
                // edge and gets the computed width.
                if (isHoldWordDrags && child.GetComponent<WordData>().slotObj != null)
                {
                    Vector2 slotPosition = child.GetComponent<WordData>().slotObj.transform.position;
                    child.offsetMin = new Vector2((child.offsetMin.x), (child.offsetMin.y));
                    child.offsetMax = new Vector2(child.offsetMin.x + childWidth, child.offsetMax.y);
                }

                // x advances for every child even during drags, so the later children's widths
                // stay in step with the layout.
                xPos += childWidth + spacingHorizontal;

                // After the last row-one child, x goes back to the row start so row two is placed
                // under row one.
                if (i == row2StartIndexPreferred - 1)
                {
                    xPos = oldXPos;
                }
            }
        }

        /// <summary>
        /// Row heights come from the tallest child in each row; the vertical input is not updated
        /// while words are dragged.
        /// </summary>
        public override void CalculateLayoutInputVertical()
        {
            if (!isHoldWordDrags)
            {
                float minRow1Height = 0;
                float preferredRow1Height = 0;
                float flexibleRow1Height = 0;

                float minRow2Height = 0;
                float preferredRow2Height = 0;
                float flexibleRow2Height = 0;

                // With -1 this loop runs zero times, so a single child is measured only into row
                // two.
                for (int i = 0; i < row2StartIndexPreferred; i++)
                {
                    RectTransform child = rectChildren[i];
                    minRow1Height = Mathf.Max(minRow1Height, UnityEngine.UI.LayoutUtility.GetMinSize(child, 1));
                    preferredRow1Height = Mathf.Max(preferredRow1Height, UnityEngine.UI.LayoutUtility.GetPreferredSize(child, 1));

                    float childFlexibleHeight = UnityEngine.UI.LayoutUtility.GetFlexibleSize(child, 1);
                    if (childForceExpandHeight)
                        childFlexibleHeight = Mathf.Max(childFlexibleHeight, 1);

                    flexibleRow1Height = Mathf.Max(flexibleRow1Height, childFlexibleHeight);
                }

                // Max with 0 makes every child belong to row two when there is a single row.
                for (int i = Mathf.Max(0, row2StartIndexPreferred); i < rectChildren.Count; i++)
                {
                    RectTransform child = rectChildren[i];
                    minRow2Height = Mathf.Max(minRow2Height, UnityEngine.UI.LayoutUtility.GetMinSize(child, 1));
                    preferredRow2Height = Mathf.Max(preferredRow2Height, UnityEngine.UI.LayoutUtility.GetPreferredSize(child, 1));

                    float childFlexibleHeight = UnityEngine.UI.LayoutUtility.GetFlexibleSize(child, 1);
                    if (childForceExpandHeight)
                        childFlexibleHeight = Mathf.Max(childFlexibleHeight, 1);

                    flexibleRow2Height = Mathf.Max(flexibleRow2Height, childFlexibleHeight);
                }

                var i_spacing = rectChildren.Count > 1 ? spacingVertical : 0; // if only one child, use no spacing

                // Reserves the gap even for one child, and copies row two's heights into row one,
                // so the group keeps two rows' height.
                if (forceDualRowHeight)
                {
                    i_spacing = spacingVertical;

                    // If less than 2 children, the only child was measured into row 2; row 1
                    // gets the same heights
                    if (rectChildren.Count == 1)
                    {
                        minRow1Height = minRow2Height;
                        preferredRow1Height = preferredRow2Height;
                        flexibleRow1Height = flexibleRow2Height;
                    }
                }

                // Example: padding 10, rows 30 and 40, spacing 5 give min height 85.
                float totalMin = padding.vertical + minRow1Height + i_spacing + minRow2Height;
                float totalPreferred = padding.vertical + preferredRow1Height + i_spacing + preferredRow2Height;
                float totalFlexible = flexibleRow1Height + flexibleRow2Height;

                totalPreferred = Mathf.Max(totalMin, totalPreferred);
                SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, 1);
            }
        }

        public override void SetLayoutVertical()
        {
            if (!isHoldWordDrags)
            {
                float height = rectTransform.rect.size[1];



                // Row one starts at the top padding, or at the aligned offset when nothing is
                // flexible and there is spare height.
                float yPos = padding.top;
                if (GetTotalFlexibleSize(1) == 0 && GetTotalPreferredSize(1) < height)
                    yPos = GetStartOffset(1, GetTotalPreferredSize(1) - padding.vertical);

                float alpha = 0;
                if (GetTotalMinSize(1) != GetTotalPreferredSize(1))
                    alpha = Mathf.Clamp01((height - GetTotalMinSize(1)) / (GetTotalPreferredSize(1) - GetTotalMinSize(1)));

                float extraHeight = 0;
                if (height > GetTotalPreferredSize(1) && GetTotalFlexibleSize(1) > 0)
                    extraHeight = (height - GetTotalPreferredSize(1)) / GetTotalFlexibleSize(1);

                float row1Height = 0;


                for (int i = 0; i < rectChildren.Count; i++)
                {
                    RectTransform child = rectChildren[i];

                    float minHeight = UnityEngine.UI.LayoutUtility.GetMinSize(child, 1);
                    float preferredHeight = UnityEngine.UI.LayoutUtility.GetPreferredSize(child, 1);

                    float flexibleHeight = UnityEngine.UI.LayoutUtility.GetFlexibleSize(child, 1);
                    if (childForceExpandHeight)
                        flexibleHeight = Mathf.Max(flexibleHeight, 1);

                    float childHeight = Mathf.Lerp(minHeight, preferredHeight, alpha);
                    childHeight += flexibleHeight * extraHeight;

                    SetChildAlongAxis(child, 1, yPos, childHeight);
                    // Keeps the tallest row-one child so far; after the row break it keeps
                    // growing, but it is not read again.
                    row1Height = Mathf.Max(row1Height, childHeight);

                    // Every row-one child is placed at the same y; y moves down one row only after
                    // the last row-one child, by the tallest child in the row.
                    if (i == row2StartIndexPreferred - 1)
                    {
                        // Row two starts below the tallest row-one child plus the vertical gap;
                        // with -1 this never runs and every child stays at the first y.
                        yPos += row1Height + spacingVertical;
                    }
                }
            }
        }

        // --------- HELPER METHODS :) ---------

        protected static float[] GetMinSizes(List<RectTransform> rects, int axis)
        {
            // One entry per child in child order, so indices match rectChildren.
            float[] minSizes = new float[rects.Count];
            for (int i = 0; i < minSizes.Length; i++)
            {
                minSizes[i] = UnityEngine.UI.LayoutUtility.GetMinSize(rects[i], axis);
            }

            return minSizes;
        }

        protected static float[] GetPreferredSizes(List<RectTransform> rects, int axis)
        {
            float[] preferredSizes = new float[rects.Count];
            for (int i = 0; i < preferredSizes.Length; i++)
            {
                preferredSizes[i] = UnityEngine.UI.LayoutUtility.GetPreferredSize(rects[i], axis);
            }

            return preferredSizes;
        }

        protected static float[] GetFlexibleSizes(List<RectTransform> rects, int axis, bool childForceExpandWidth)
        {
            float[] flexibleSizes = new float[rects.Count];

            for (int i = 0; i < flexibleSizes.Length; i++)
            {
                float flexibleSize = UnityEngine.UI.LayoutUtility.GetFlexibleSize(rects[i], axis);

                // Forcing expansion treats each child as at least 1 unit flexible, as the
                // placement passes do.
                if (childForceExpandWidth) flexibleSize = Mathf.Max(flexibleSize, 1);

                flexibleSizes[i] = flexibleSize;
            }

            return flexibleSizes;
        }

        /// <summary>
        /// Used where only the width is needed; the split index is discarded.
        /// </summary>
        protected static void BuildBestDistributionFor(float[] sizes, float spacing, out float widthOfBestSolution)
        {
            int row2StartIndex = 0;
            BuildBestDistributionFor(sizes, spacing, out widthOfBestSolution, out row2StartIndex);
        }


        /// <summary>
        /// Tries every split that leaves one or more children in each row and keeps the one with
        /// the smallest width difference between the rows. Its width is that of the wider row. With
        /// fewer than two sizes no split is tried, so the width stays 0 and the index -1.
        /// </summary>
        protected static void BuildBestDistributionFor(float[] sizes, float spacing, out float widthOfBestSolution, out int bestSolutionRow2StartIndex)
        {
            int sizeCount = sizes.Length;

            bestSolutionRow2StartIndex = -1;
            float totalDiffOfBestSolution = float.MaxValue;

            widthOfBestSolution = 0f;

            for (int i = 0; i < sizeCount - 1; i++)
            {
                // Children before this index form row one, the rest form row two.
                int optionRow2StartIndex = i + 1; // generates positions of distributions 1: [0,1,2,3,4]; 2:[0|1,2,3,4]; 3:[0,1|2,3,4]; 4:[0,1,2|3,4]; 5:[0,1,2,3|4];

                float totalRow1 = 0f;
                float totalRow2 = 0f;

                int[] row1 = new int[optionRow2StartIndex];
                int[] row2 = new int[sizeCount - optionRow2StartIndex];

                for (int j = 0; j < sizeCount; j++)
                {
                    if (j < optionRow2StartIndex)
                    {
                        row1[j] = j;
                        // Spacing is added after each item and the trailing one is removed below.
                        totalRow1 += sizes[j] + spacing;
                    }
                    else
                    {
                        row2[j - optionRow2StartIndex] = j;
                        totalRow2 += sizes[j] + spacing;
                    }
                }

                // remove spacing at end of list of one row
                totalRow1 -= spacing;
                totalRow2 -= spacing;

                var diff = Mathf.Abs(totalRow1 - totalRow2);

                // Strict less-than keeps the earliest split on ties.
                if (diff < totalDiffOfBestSolution)
                {
                    bestSolutionRow2StartIndex = optionRow2StartIndex;
                    totalDiffOfBestSolution = diff;
                    // Example: sizes 40, 60, 30, 50 with spacing 10. Split 2 gives rows 110 and
                    // 90, a difference of 20, which beats split 1 (120) and split 3 (100), so the
                    // width is 110.
                    widthOfBestSolution = Mathf.Max(totalRow1, totalRow2);
                }
            }
        }

        #endregion
    }
}
