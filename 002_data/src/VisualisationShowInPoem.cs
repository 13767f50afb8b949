/*
 * Makes a button a tap-or-hold control. A press takes the single-touch lock, and holding past the
 * reveal delay fades the poem to reveal the visualizer. On release the visualizer is hidden again
 * if it is shown; otherwise NextVisualisation is called. The lock is freed on every release that
 * this component started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VisualisationShowInPoem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Button button;
    bool downPressing;
    float downTime;
    bool showing;

    void Awake()
    {
        button = gameObject.GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (SingleTouchInteractonController.IsBlocked)
        {
            return;
        }

        if (button.interactable)
        {
            downPressing = true;
            // Update reads the same fixedTime clock to measure the hold.
            downTime = Time.fixedTime;
            SingleTouchInteractonController.Source = SingleTouchInteractonController.BlockSource.VisualisationSwitch;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only a press this component started, marked by its lock source, is completed here; other
        // releases are ignored.
        if (!SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.VisualisationSwitch))
        {
            return;
        }

        // The press ends and the lock is released even when the button stopped being
        // interactable meanwhile.
        downPressing = false;
        if (button.interactable)
        {
            if (showing)
            {
                HideVisualiser();
            }
            else
            {
                VisualisationSwitchController.Instance.NextVisualisation();
            }
        }
        SingleTouchInteractonController.Free();
    }

    void Update()
    {
        // Fires once per press, because downPressing is cleared here. Example: with a 0.5 s delay
        // and a press at 10.0 s, it fires on the first frame after 10.5 s.
        if (downPressing && Time.fixedTime > (downTime + VisualizerRevealSettings.Instance.ButtonRevealDelay))
        {
            downPressing = false;

            // During poem reading a long press reveals nothing, so the release calls
            // NextVisualisation instead of hiding.
            if (GameBeginEndAnimator.Instance != null &&
                !GameBeginEndAnimator.Instance.IsPoemReading)
            {
                ShowVisualiser();
            }
        }
    }

    private void ShowVisualiser()
    {
        if (GameViewController.Instance && GameViewController.Instance.gameObject.activeInHierarchy)
        {
            GameViewController.Instance.gameObject.GetComponentInChildren<RectTransformTransparencyTweener>().TweenToHide(VisualizerRevealSettings.Instance.PoemHidePercentage, VisualizerRevealSettings.Instance.RevealTime);
            // showing is set only when the fade-out actually starts; without an active game view,
            // the release calls NextVisualisation.
            showing = true;
        }
    }

    private void HideVisualiser()
    {
        if (GameViewController.Instance && GameViewController.Instance.gameObject.activeInHierarchy && !GameBeginEndAnimator.Instance.IsPoemReading)
        {
            GameViewController.Instance.gameObject.GetComponentInChildren<RectTransformTransparencyTweener>().TweenToShow(VisualizerRevealSettings.Instance.HideTime);
        }
        // showing is cleared even when no fade runs, so the next tap calls NextVisualisation.
        showing = false;
    }
}
