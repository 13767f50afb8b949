/*
 * Shows one of two language-specific score labels, picking Dutch or German from the
 * LanguageManager on the game manager singleton at start, and can hide or show the whole label
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLabel : MonoBehaviour
{
    public GameObject nlLabel;
    public GameObject deLabel;

    void Awake()
    {
        nlLabel.SetActive(false);
        deLabel.SetActive(false);
    }

    void Start()
    {
        Debug.Log(GameManagerZaldetor.Instance.GetComponent<LanguageManager>());
        // Any language other than Dutch falls back to the German label.
        if (GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == Language.Dutch)
            changeLang("NL");
        else
            changeLang("DE");
    }

    /**
     * Changes the labels.
     */
    public void changeLang(string l)
    {
        // Any string other than "NL" selects the German label.
        if (l == "NL")
        {
            nlLabel.SetActive(true);
            deLabel.SetActive(false);
        }
        else
        {
            nlLabel.SetActive(false);
            deLabel.SetActive(true);
        }
    }

    /**
     * hides the label.
     */
    public void hide()
    {
        // The child labels keep their own active states, so show restores the language picked
        // earlier.
        gameObject.SetActive(false);
    }

    /**
     * shows the label.
     */
    public void show()
    {
        gameObject.SetActive(true);
    }
}
