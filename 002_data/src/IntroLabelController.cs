/*
 * Fades the title of one intro label in or out by tweening its alpha with iTween. The content text
 * keeps its colour, and opacity mirrors the last alpha applied. IntroScreenController reads
 * scrollPos to know where to scroll for this label.
 */
using UnityEngine;
using UnityEngine.UI;
public class IntroLabelController : MonoBehaviour {
	public float opacity;
	public Text title;
	public Text content;
	public Color titleColor;
	public Color contentColor;
	public int level;
	public float scrollPos;
	public Vector2 textPos;

	void Start () {
		this.title.color = this.titleColor;
	}

	void Update () {
	}
	public void changeTitle (string t) {
		this.title.text = t;
	}
	public void changeContent(string t) {
		this.content.text = t;
	}
	/// <summary>
	/// speeds.x is the delay and speeds.y the duration; when the fade-out ends the object is
	/// deactivated.
	/// </summary>
	public void fadeOut(Vector2 speeds) {
		// Stopping any running tween keeps a fade-in and a fade-out from driving the alpha at the
		// same time.
		iTween.Stop(this.gameObject);
    	iTween.ValueTo( gameObject, iTween.Hash("from", 1,"to", 0,"delay", speeds.x, "time", speeds.y,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "changeColor","oncomplete", "disable"));
	}
	public void fadeIn(Vector2 speeds) {
		// The object is activated first so that the tween can run on it after a fade-out has
		// disabled it.
		this.gameObject.SetActive(true);
		iTween.Stop(this.gameObject);
		iTween.ValueTo( this.gameObject, iTween.Hash("from", 0, "to",1,"delay",speeds.x, "time", speeds.y,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "changeColor") );

	}
	/// <summary>
	/// Called by iTween on every step with the current alpha between 0 and 1.
	/// </summary>
	void changeColor(float a){
		
		this.opacity = a;
    	this.title.color = new Color(this.titleColor.r, this.titleColor.g, this.titleColor.b, a);
	}
	void disable() {
		this.gameObject.SetActive(false);
	}
}
