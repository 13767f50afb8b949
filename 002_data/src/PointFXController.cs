using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Point popup spawned per combo word: after a per-combo delay it rises two of its own heights
/// while fading out, then destroys itself.
/// </summary>
public class PointFXController : MonoBehaviour
{
    public Color plusColor;
    public Color minusColor;

    private float r;
    private float g;
    private float b;

    private RectTransform rectTransformComponent;
    private Image textComponent;

    private float delayTime;
    private int comboIndex;

    // posistion informatie
    private float y0;
    private float dy;

    public AudioClip[] muntjesGeluiden;

    private void Awake()
    {
        GetComponent<AudioSource>().enabled = true;
        // Picks one coin clip at random per popup; an empty muntjesGeluiden array makes
        // Random.Range(0, 0) return 0 and the index throws.
        GetComponent<AudioSource>().clip = muntjesGeluiden[UnityEngine.Random.Range(0, muntjesGeluiden.Length)];
    }

    private void Start()
    {
        rectTransformComponent = gameObject.GetRequiredComponent<RectTransform>();
        textComponent = gameObject.GetRequiredComponent<Image>();
        // Runs in Start, a frame after instantiation, so AnimatePlus has already set comboIndex
        // and delayTime by then.
        AnimateUp();
    }

    /// <summary>
    /// Only stores the values; text is ignored and nothing animates until Start calls AnimateUp.
    /// </summary>
    public void AnimatePlus(string text, int comboIndex, float delayTime)
    {
        this.comboIndex = comboIndex;
        this.delayTime = delayTime;
    }

    private void AnimateUp()
    {
        r = textComponent.color.r;
        g = textComponent.color.g;
        b = textComponent.color.b;
        // Keeps the rgb of the prefab colour and starts fully transparent, so the popup stays
        // hidden during the delay.
        textComponent.color = new Color(r, g, b, 0);

        // A dummy 0 to 1 tween used only as a timer; its name carries comboIndex so each popup's
        // delay is distinct.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "name", "DELAY " + comboIndex,
                "from", 0,
                "to", 1,
                "time", delayTime,
                "onupdate", "nullFunc",
                "oncomplete", "OnAnimateUpDelayComplete"
            )
        );
    }

    /// <summary>
    /// Target of the delay tween's onupdate; iTween needs a method to call even when nothing
    /// changes.
    /// </summary>
    public void nullFunc(float f)
    {
        // nothing, doh
    }

    /*
	 * Hier doen we het animation stuk. We bepalen 3 variablen:
	 * - y0: de beginpositie in y
	 * - y1: de eindpositie in y
	 * - dy: y1 - y0
	 */
    public void OnAnimateUpDelayComplete()
    {
        //Determine height of object.
        float height = rectTransformComponent.GetHeight();

        y0 = rectTransformComponent.position.y;
        // Travel distance is two heights; for a height of 40 the popup rises 80 units.
        float y1 = rectTransformComponent.position.y + 2 * height;
        dy = y1 - y0;

        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "name", "UP " + comboIndex,
                "from", 0,
                "to", 1,
                "time", PointFXSettings.Instance.MoveUpAnimationTime,
                "onupdate", "SetYAndAlpha",
                "oncomplete", "RemoveMe"
            )
        );
    }

    /*
	 * We definieren een formule voor het omhoog bewegen. De snelheid van het object is gelijk aan
                y= y0 + p * dy        waarbij "p" de percentage van de totale tijd is en dus altijd in [0, 1] ligt
	 * Ook leuk is om de alpha te laten afnemen. idem: alpha= 1 - p
	 * Waar het echt op neerkomt is om een onderlinge relatie tussen beide te definieren. Bijv. de alpha
	 * van het object mag pas afnemen als deze bijna z'n max. hoogte heeft bereikt.
	 */
    public void SetYAndAlpha(float p)
    {
        //set y position
        float y = y0 + p * dy;

        //set alpha
        float q = p * p;
        // Alpha falls as 1 - p², so the fade is slow at first and speeds up near the top: p=0.5
        // still gives alpha 0.75.
        float a = 1 - q;

        rectTransformComponent.position = new Vector2(rectTransformComponent.position.x, y);
        textComponent.color = new Color(r, g, b, a);
    }

    public IEnumerator RemoveMe()
    {
        // Waits two more seconds after the rise, with alpha already 0, before stopping the tweens
        // and destroying the object.
        yield return new WaitForSeconds(2f);
        iTween.Stop(gameObject);
        Destroy(gameObject);
    }
}
