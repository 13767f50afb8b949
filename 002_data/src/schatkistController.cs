/*
 * Animates a treasure-chest button when it opens, using one shared instance reachable from other
 * scripts. TweenOpen grows the object from scale 1 to 1.3 over 0.15 s. Its completion callback,
 * TweenOpenSeq1, then shrinks it back to 1. Both tweens drive SetScale each frame through iTween's
 * onupdate message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class schatkistController : MonoBehaviour
{
    private const string METHOD_SET_SCALE = "SetScale";

    public Sprite schatkistClosed;
    public Sprite schatkistOpen;

    public static schatkistController Instance{ get; private set; }

    // Use this for initialization
    void Awake()
    {
        // If several chests exist, the one whose Awake runs last becomes Instance.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setClickable(bool state)
    {
        ((Button)gameObject.GetComponent<Button>()).interactable = state;
    }

    public void TweenOpen()
    {
        // SpriteState is a struct, so it is copied, edited and assigned back to the Button for the
        // change to apply.
        SpriteState ss = new SpriteState();
        ss = ((Button)gameObject.GetComponent<Button>()).spriteState;
        ss.disabledSprite = schatkistOpen;

        ((Button)gameObject.GetComponent<Button>()).spriteState = ss;

        // Both tweens share the name COLOR_TWEEN. The oncomplete message chains into
        // TweenOpenSeq1.
        iTween.ValueTo(gameObject, iTween.Hash("name", "COLOR_TWEEN", "easeType", iTween.EaseType.easeInQuad, "from", 1, "to", 1.3, "time", 0.15f, "onupdate", METHOD_SET_SCALE, "oncomplete", "TweenOpenSeq1"));
    }

    public void TweenOpenSeq1()
    {
        // The sprite is swapped while the object is at its 1.3 peak, just before it shrinks.
        this.gameObject.GetComponent<Image>().sprite = this.schatkistClosed;

        SpriteState ss = new SpriteState();
        ss = ((Button)gameObject.GetComponent<Button>()).spriteState;
        ss.disabledSprite = schatkistClosed;

        ((Button)gameObject.GetComponent<Button>()).spriteState = ss;

        iTween.ValueTo(gameObject, iTween.Hash("name", "COLOR_TWEEN", "easeType", iTween.EaseType.easeInQuad, "from", 1.3, "to", 1, "time", 0.15f, "onupdate", METHOD_SET_SCALE));
    }


    /// <summary>
    /// Receives the tweened value each frame and applies it uniformly on all three axes.
    /// </summary>
    public void SetScale(float p)
    {
        gameObject.transform.localScale = new Vector3(p, p, p);
    }
}
