/*
 * Responds to size changes of the poem's RectTransform. Each change recomputes
 * PoemSizeController's pinch limits. Unless ignore is set, it also asks for an out-of-range scale
 * to be eased back, deferring that until the shared touch controller is free.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PoemUISizeChangeHandler : UIBehaviour
{
    public bool ignore = true;
    public static PoemUISizeChangeHandler Instance { get; private set; }

    public PoemUISizeChangeHandler()
    {
        Instance = this;
    }

    bool handleOverAndUnderScaleOnNextInputModeNothing;
    protected override void OnRectTransformDimensionsChange()
    {
        if (!ignore)
        {
            if (SingleTouchInteractonController.IsBlocked)
            {
                handleOverAndUnderScaleOnNextInputModeNothing = true;
            }
            else
            {
                PoemSizeController.Instance.HandleOverAndUnderScaleOnNextFrame();
            }
        }

        PoemSizeController.Instance.SetSmallestAndLargestScale();
    }

    /// <summary>
    /// Polls every frame for a deferred request, so the scale is corrected only after the current
    /// gesture ends.
    /// </summary>
    void Update()
    {
        if (handleOverAndUnderScaleOnNextInputModeNothing && SingleTouchInteractonController.IsFree)
        {
            handleOverAndUnderScaleOnNextInputModeNothing = false;
            Debug.Log("handingling size!?");
            PoemSizeController.Instance.HandleOverAndUnderScaleOnNextFrame();
        }
    }
}
