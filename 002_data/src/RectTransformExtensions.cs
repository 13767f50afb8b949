using System.Collections.Generic;
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Width of the rect in its own (local) units, scale not applied.
    /// </summary>
    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.rect.width;
    }

    /// <summary>
    /// Height of the rect in its own (local) units, scale not applied.
    /// </summary>
    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    /// <summary>
    /// World x of the left edge; with the overlay canvas this is in screen pixels.
    /// </summary>
    public static float GetLeft(this RectTransform rectTransform)
    {
        return rectTransform.GetWorldBounds().min.x;
    }

    /// <summary>
    /// World x of the right edge; with the overlay canvas this is in screen pixels.
    /// </summary>
    public static float GetRight(this RectTransform rectTransform)
    {
        return rectTransform.GetWorldBounds().max.x;
    }

    /// <summary>
    /// The box around the rect's four world corners, so scale, rotation and all parents are
    /// applied; with the overlay canvas it is in screen pixels (origin bottom-left).
    /// </summary>
    public static Bounds GetWorldBounds(this RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        Bounds bounds = new Bounds(corners[0], Vector3.zero);
        for (int i = 1; i < corners.Length; i++)
        {
            bounds.Encapsulate(corners[i]);
        }
        return bounds;
    }

    /// <summary>
    /// Every RectTransform below this one (children, their children, ...), depth first in sibling
    /// order, inactive ones included and this one left out.
    /// </summary>
    public static List<RectTransform> GetAllChildrenRecursively(this RectTransform rectTransform)
    {
        List<RectTransform> children = new List<RectTransform>();
        AddChildrenRecursively(rectTransform, children);
        return children;
    }

    private static void AddChildrenRecursively(Transform parent, List<RectTransform> children)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            RectTransform childRectTransform = child as RectTransform;
            if (childRectTransform != null)
            {
                children.Add(childRectTransform);
            }
            AddChildrenRecursively(child, children);
        }
    }

    /// <summary>
    /// The outermost Canvas this rect is in (itself or a parent), whose scale is the canvas
    /// scale; null when it is in no canvas.
    /// </summary>
    public static Canvas GetCanvas(this RectTransform rectTransform)
    {
        Canvas rootCanvas = null;
        Transform current = rectTransform;
        while (current != null)
        {
            Canvas canvas = current.GetComponent<Canvas>();
            if (canvas != null)
            {
                rootCanvas = canvas;
            }
            current = current.parent;
        }
        return rootCanvas;
    }

    /// <summary>
    /// Moves the pivot while the rect stays where it is on screen: the position moves along with
    /// the pivot by the pivot change times the rect's size, scaled and rotated as the rect is.
    /// </summary>
    public static void SetPivotWithoutChangingPosition(this RectTransform rectTransform, Vector2 pivot)
    {
        Vector2 size = rectTransform.rect.size;
        Vector2 pivotChange = pivot - rectTransform.pivot;
        Vector3 localOffset = new Vector3(pivotChange.x * size.x * rectTransform.localScale.x,
            pivotChange.y * size.y * rectTransform.localScale.y, 0f);
        rectTransform.pivot = pivot;
        rectTransform.localPosition += rectTransform.localRotation * localOffset;
    }
}
