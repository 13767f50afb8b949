/*
 * Animates the vertical position of a ScrollRect with iTween. Callers pass positions measured from
 * the top (0 is top), and these are turned into ScrollRect values with 1 - value, because a
 * normalized position of 1 is the top. Other scripts read isAnimating as a lock; toggleAnimating
 * clears it when a tween ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScroller : MonoBehaviour {
    public static MainMenuScroller Instance {get; private set;}

	private RectTransform rectTransform;
	/// <summary>
	/// True from the start of a tween until toggleAnimating runs at its end.
	/// </summary>
	public bool isAnimating = false;
	public ScrollRect scroller;
    private bool poemSelectActive = false;
    float scrollSpeed = 0.7f;

    public MainMenuScroller() {
        Instance = this;
    }

	void Start () {
		rectTransform = GetComponent<RectTransform>();
		// The view starts at the top.
		scroller.verticalNormalizedPosition = 1;
	}
	
	void Update () {

	}
    public void activeScrollListener() {
        this.poemSelectActive = true;
        
    }
    /// <summary>
    /// A call made while isAnimating is true is dropped rather than queued.
    /// </summary>
    public void scroll(float newPos, float speed) {
        // The current position is converted to a distance from the top: a normalized value of 0.25
        // becomes 0.75.
        float beginScrollPos = 1-this.scroller.verticalNormalizedPosition;
		if(!isAnimating)
		{
			isAnimating = true;
            iTween.ValueTo( this.gameObject, iTween.Hash("from", beginScrollPos, "to",newPos, "time", speed,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "actuallyScrolling","oncomplete", "toggleAnimating") );
		}
    }

    public void scrollABit( float newPos ) {
        this.gameObject.SetActive(true);
        float beginScrollPos = 1-this.scroller.verticalNormalizedPosition;
        // Clearing the flag first means this scroll always starts, even while another one is
        // running; it lasts 4 s.
        this.isAnimating = false;
		if(!this.isAnimating)
		{
			this.isAnimating = true;
            iTween.ValueTo( this.gameObject, iTween.Hash("from", beginScrollPos, "to",newPos, "time",4,"easetype", iTween.EaseType.easeInOutQuint,"onupdate", "actuallyScrolling2","oncomplete", "toggleAnimating") );
		}
    }
    /// <summary>
    /// Values of c above 1 are skipped, so the ScrollRect is never given a negative position.
    /// </summary>
    public void actuallyScrolling(float c) {
        if( (1-c) >= 0 ) {
            this.scroller.verticalNormalizedPosition = (1-c);
        }
    }
    /// <summary>
    /// Same conversion as actuallyScrolling, without the range check.
    /// </summary>
    public void actuallyScrolling2(float c) {

        this.scroller.verticalNormalizedPosition = (1-c);
    }
    public void scrollPoems (Vector2 s) {
        if(poemSelectActive) {

        }
    }
	private void toggleAnimating() {
		Debug.Log("toggleAnimating");
		this.isAnimating = false;
	}
    
}
