/*
 * Eases one layout child from its last x position to a new one. The layout group calls
 * TweenChildAlongAxis on each horizontal pass. The first call snaps the child. Later calls stop
 * any running tween and either start a value tween from the old position or, if the position is
 * unchanged, re-place it at once. Each step calls back into the owning group to place the child.
 */
using UnityEngine;


public class TweenedHorizontalUpdater : MonoBehaviour
{

    public TweenedHorizontalLayoutGroup TweenedHorizontalLayoutGroup {
        get;
        set;
    }

    private UnityEngine.RectTransform child;
    private int axis;
    private float childSize;

    /// <summary>
    /// False until the first placement, and again after Reset, so the next placement snaps instead
    /// of tweening from a stale position.
    /// </summary>
    private bool oldPosIsSet;
    private float oldPos;

    public void Reset()
    {
        oldPosIsSet = false;
    }

    public void StopTween()
    {
        iTween.Stop(this.gameObject);
    }

    public void TweenChildAlongAxis(UnityEngine.RectTransform child, int axis, float pos, float childSize, float time)
    {
        this.child = child;
        this.axis = axis;
        this.childSize = childSize;
        if (!oldPosIsSet)
        {
            SetPosForTweenedGameObject(pos);
            this.oldPos = pos;
            this.oldPosIsSet = true;
        }
        else
        {
            // Stopping first keeps two tweens from writing the same child; the size is already
            // updated, so even an unchanged position is re-placed.
            iTween.Stop(this.gameObject);
            if (this.oldPos != pos)
            {
                // The tween calls the method named by onupdate on this object each frame, so that
                // method must keep its name and float parameter.
                iTween.ValueTo(this.gameObject,
                    iTween.Hash("from", oldPos, "to", pos, "time", time, "onupdate", "SetPosForTweenedGameObject")
                    );
                this.oldPos = pos;
            }
            else
            {
                SetPosForTweenedGameObject(pos);
            }
        }
    }

    /// <summary>
    /// Uses the child, axis and size from the latest TweenChildAlongAxis call; the group must be
    /// set first, which the layout group does before each tween call.
    /// </summary>
    public void SetPosForTweenedGameObject(float pos)
    {
        TweenedHorizontalLayoutGroup.SetChildAlongAxisOverride
            (child, axis, pos, childSize);
    }

}
