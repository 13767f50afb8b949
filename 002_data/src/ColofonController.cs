/*
 * Shows a language-specific image on a panel and fades the panel's background material in and out
 * with iTween value tweens. FadeIn activates the object, hides the hamburger menu and tweens alpha
 * from 0 to 1. fadeOut tweens alpha from 1 to 0 and then deactivates the object through the
 * tween's completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColofonController : MonoBehaviour {

    public static ColofonController Instance {
        get;
        private set;
    }

    public GameObject bg;
    public Material bgMat;
    public Image image;
    public Sprite[] images;

    // Use this for initialization

    public ColofonController() {
        Instance = this;
    }
    void Start () {
        // Dutch picks images[0]; every other language falls back to images[1].
        if (GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == Language.Dutch) {
            image.sprite = images[0];
        } else {
            image.sprite = images[1];
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void FadeIn() {
        gameObject.SetActive(true);
        HamburgerController.Instance.SetShow(false);
        // Stopping any running tween first keeps a half-finished fade from competing with the new
        // one over the material alpha.
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0, "time", 1f, "easetype", iTween.EaseType.easeInOutQuint, "onupdate", "fade"));
    }

    public void fadeOut() {
        iTween.Stop(this.gameObject);
        // iTween calls fade by name on each update and disable by name at the end, so those
        // private methods must keep these exact names.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "delay", 0, "time", 1f, "easetype", iTween.EaseType.easeInOutQuint, "onupdate", "fade", "oncomplete", "disable"));
    }

    private void disable() {
        gameObject.SetActive(false);
    }

    private void fade(float a) {
        // Only alpha varies; the material's colour channels are forced to white on every step.
        bgMat.color = new Color(1, 1, 1, a);
    }
}
