using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades everything drawn in this RectTransform (every active Graphic on it and below it) to a
/// fraction of its own alpha and back, over time; used to let the visualisation show through the
/// poem. The fade multiplies each Graphic's own alpha, so the words keep their relative
/// transparency; when another script sets a Graphic's colour during the fade, that alpha becomes
/// the Graphic's own alpha and is faded in turn. Back at full opacity every Graphic has its own
/// alpha again.
/// </summary>
public class RectTransformTransparencyTweener : MonoBehaviour
{
    private float opacity = 1f;
    private float fromOpacity = 1f;
    private float toOpacity = 1f;
    private float tweenTime;
    private float tweenElapsed;
    private bool tweening;

    // The alpha each Graphic has without the fade, and the alpha this tweener last gave it.
    private Dictionary<Graphic, float> ownAlphas = new Dictionary<Graphic, float>();
    private Dictionary<Graphic, float> writtenAlphas = new Dictionary<Graphic, float>();

    /// <summary>
    /// The factor the Graphics' own alphas are multiplied by: 1 is fully shown.
    /// </summary>
    public float Opacity
    {
        get { return opacity; }
    }

    /// <summary>
    /// Fades out by percentage (0..1) in time seconds: 0.9 leaves 10% of each alpha.
    /// </summary>
    public void TweenToHide(float percentage, float time)
    {
        StartTween(1f - Mathf.Clamp01(percentage), time);
    }

    /// <summary>
    /// Fades back to full opacity in time seconds, starting from wherever the fade is now.
    /// </summary>
    public void TweenToShow(float time)
    {
        StartTween(1f, time);
    }

    private void StartTween(float targetOpacity, float time)
    {
        fromOpacity = opacity;
        toOpacity = targetOpacity;
        tweenTime = time;
        tweenElapsed = 0f;
        tweening = true;

        if (time <= 0f)
        {
            opacity = targetOpacity;
            tweening = false;
            ApplyOpacity();
        }
    }

    /// <summary>
    /// Runs after the Update of the word renderers, so a colour they set this frame is faded before
    /// it is drawn.
    /// </summary>
    private void LateUpdate()
    {
        if (tweening)
        {
            tweenElapsed += Time.deltaTime;
            float ip = Mathf.Clamp01(tweenElapsed / tweenTime);
            opacity = Mathf.Lerp(fromOpacity, toOpacity, ip);
            if (ip >= 1f)
            {
                tweening = false;
            }
        }

        if (opacity < 1f || ownAlphas.Count > 0)
        {
            ApplyOpacity();
        }
    }

    /// <summary>
    /// Leaving the screen mid-fade (the hold is never released on it) shows everything again.
    /// </summary>
    private void OnDisable()
    {
        tweening = false;
        if (opacity < 1f || ownAlphas.Count > 0)
        {
            opacity = 1f;
            ApplyOpacity();
        }
    }

    private void ApplyOpacity()
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            Color color = graphic.color;
            float ownAlpha;
            float writtenAlpha;
            bool known = ownAlphas.TryGetValue(graphic, out ownAlpha);
            if (!known || (writtenAlphas.TryGetValue(graphic, out writtenAlpha) && color.a != writtenAlpha))
            {
                ownAlpha = color.a;
                ownAlphas[graphic] = ownAlpha;
            }

            color.a = ownAlpha * opacity;
            graphic.color = color;
            writtenAlphas[graphic] = color.a;
        }

        if (opacity >= 1f)
        {
            // Every Graphic now has its own alpha again; the next fade measures them anew.
            RestoreGraphicsNotFound();
            ownAlphas.Clear();
            writtenAlphas.Clear();
        }
    }

    /// <summary>
    /// Graphics that were faded and have since been deactivated or moved out of this RectTransform
    /// are not found by GetComponentsInChildren, so they get their own alpha back here (unless
    /// something else set it meanwhile). For the Graphics just written this changes nothing.
    /// </summary>
    private void RestoreGraphicsNotFound()
    {
        foreach (KeyValuePair<Graphic, float> entry in ownAlphas)
        {
            Graphic graphic = entry.Key;
            float writtenAlpha;
            if (graphic != null && writtenAlphas.TryGetValue(graphic, out writtenAlpha) && graphic.color.a == writtenAlpha)
            {
                Color color = graphic.color;
                color.a = entry.Value;
                graphic.color = color;
            }
        }
    }
}
