/*
 * Owns the word list's root transform and its background: it scales both down on phones, keeps the
 * background height equal to the list's and shows or hides the list. Hiding makes both images
 * transparent and sets every word from MultiRowWordListBuilder to WordInListTransparent; showing
 * restores full alpha and WordInList.
 */
using System.Collections.Generic;
using UnityEngine;

public class WordListViewController : MonoBehaviour
{
    public RectTransform wordListBackground;

    public RectTransform WordList { get { return wordList; } }
	private RectTransform wordList;

    /// <summary>
    /// Uniform list scale on non-tablets; the background gets it only vertically and keeps its
    /// width.
    /// </summary>
    public float phoneScale = 0.5f;

    private bool visible = true;
    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            // Show or Hide runs only when the value actually changes.
            if (visible != value)
            {
                visible = value;
                if (visible)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }
    }

    /// <summary>
    /// 1 on tablets, phoneScale otherwise; dragged words take this scale to match the list.
    /// </summary>
    public float CurrentScale { get; private set; }

    public static WordListViewController Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        wordList = gameObject.GetRequiredComponent<RectTransform>();
        if (wordListBackground == null)
        {
            throw new UnityException("Please set Word List Background!");
        }

        if (!AppSettings.Instance.IsTablet)
        {
            CurrentScale = phoneScale;
            wordList.localScale = new Vector2(phoneScale, phoneScale);
            wordListBackground.localScale = new Vector2(wordListBackground.localScale.x, phoneScale);
        } 
        else
        {
            CurrentScale = 1;
        }
    }

    void Start()
    {
        // After each height change the background takes the list's unscaled height; on phones both
        // carry phoneScale vertically, so 300 shows as 150 for each.
        GetComponent<TweenedHorizontalLayoutGroup>().heightChangedAction = AdjustBackgroundHeightFromWordList;
    }

    public void AdjustBackgroundHeightFromWordList()
    {
        wordListBackground.sizeDelta = new Vector2(wordListBackground.sizeDelta.x, wordList.sizeDelta.y);
    }

    public float Height
    {
        get { return wordListBackground.GetHeight(); }
    }

    private void Show()
    {
        wordList.GetComponent<UnityEngine.UI.Image>().SetAlpha(1);
        wordListBackground.GetComponent<UnityEngine.UI.Image>().SetAlpha(1);

        List<WordData> wordDatas = MultiRowWordListBuilder.Instance.GetWordDatasFromList();
        foreach (WordData wordData in wordDatas)
        {
            wordData.WordStatus = WordData.Status.WordInList;
        }
    }

    private void Hide()
    {
        wordList.GetComponent<UnityEngine.UI.Image>().SetAlpha(0);
        wordListBackground.GetComponent<UnityEngine.UI.Image>().SetAlpha(0);

        List<WordData> wordDatas = MultiRowWordListBuilder.Instance.GetWordDatasFromList();
        foreach (WordData wordData in wordDatas)
        {
            wordData.WordStatus = WordData.Status.WordInListTransparent;
        }
    }
}
