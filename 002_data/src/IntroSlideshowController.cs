/*
 * Steps through a three-slide intro and enlarges the dot matching the visible slide. German or
 * Dutch slides are chosen once in Awake. SetSlide shows the first slide, GoToNext and GoToPrevious
 * move by one, and going past the last slide hides the whole slideshow.
 */
using UnityEngine;

public class IntroSlideshowController : MonoBehaviour {

    public GameObject[] NL_slides;
    public GameObject[] DE_slides;

    public GameObject[] dots;

    public GameObject slideContainer;

    public int currentSlide;

    /// <summary>
    /// Fixed at three, so NL_slides, DE_slides and dots each need at least three entries.
    /// </summary>
    private GameObject[] slidesToSlide = new GameObject[3];

    private void Awake() {
        // German gets the DE slides; any other language falls back to the Dutch ones.
        if (GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == Language.German) {
            slidesToSlide[0] = DE_slides[0];
            slidesToSlide[1] = DE_slides[1];
            slidesToSlide[2] = DE_slides[2];
        } else {
            slidesToSlide[0] = NL_slides[0];
            slidesToSlide[1] = NL_slides[1];
            slidesToSlide[2] = NL_slides[2];
        }
    }
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Shows slide 0 with its dot at double size but leaves currentSlide unchanged, so callers set
    /// currentSlide to 0 first, as StartGame does.
    /// </summary>
    public void SetSlide() {
        slidesToSlide[0].SetActive(true);
        dots[0].transform.localScale = new Vector3(2, 2, 2);

        for (int i = 1; i < slidesToSlide.Length; i++) {
            slidesToSlide[i].SetActive(false);
            dots[i].transform.localScale = new Vector3(1, 1, 1);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void GoToNext() {
        
        slidesToSlide[currentSlide].SetActive(false);
        dots[currentSlide].transform.localScale = new Vector3(1, 1, 1);
        currentSlide++;
        // Example: at slide 2, currentSlide becomes 3, which fails the check, so the slideshow
        // object is deactivated and currentSlide stays 3 until it is reset.
        if (currentSlide < slidesToSlide.Length) {
            slidesToSlide[currentSlide].SetActive(true);
            dots[currentSlide].transform.localScale = new Vector3(2, 2, 2);
        } else {
            slidesToSlide[currentSlide-1].SetActive(false);
            gameObject.SetActive(false);
        }
        
    }

    public void GoToPrevious() {
        // On the first slide this does nothing.
        if (currentSlide > 0) {
            slidesToSlide[currentSlide].SetActive(false);
            dots[currentSlide].transform.localScale = new Vector3(1, 1, 1);
            currentSlide--;
            slidesToSlide[currentSlide].SetActive(true);
            dots[currentSlide].transform.localScale = new Vector3(2, 2, 2);
        }
    }

}
