/*
 * Runs the single game screen. A static Instance lets other classes show or hide the screen,
 * switch word-type solo mode and find a word's object in the poem panel. Awake caches the
 * PoemToContainers component and sets the back-to-home label from the current language. After a
 * category or solo-mode change, the list built by MultiRowWordListBuilder and the poem's word
 * renderers are refreshed. The back-to-home panel is faded in with iTween and hidden at once.
 */
using UnityEngine;

using System;
using UnityEngine.UI;
using data.categories;
//singleton
public class GameViewController : MonoBehaviour {



    #region Field declarations

    /// <summary>
    /// Set in the constructor, so SetActive and other static users work only after this component
    /// has been created.
    /// </summary>
    public static GameViewController Instance { get; private set; }
    CategoryType currentCategoryType;
    public RectTransform poemPanel;
	public GameObject backToHome;
    private PoemToContainers poemToContainers;
    private CategoryType[] categoryTypes = CreateCategoryTypeArray();
    /// <summary>
    /// Index 0 holds the Dutch label and index 1 the label for every other language, so the array
    /// needs at least two entries.
    /// </summary>
    public String[] backToHomeTexts = new String[2];

    #endregion

    #region Public interface

    public static void SetActive(bool active)
    {
        Instance.gameObject.SetActive(active);
    }

    #endregion

    #region Implementation details

    private static CategoryType[] CreateCategoryTypeArray()
    {
        return (CategoryType[]) Enum.GetValues(typeof(CategoryType));
    }


    public GameViewController()
    {
        Instance = this;
    }

    

    private void OnDisable()
    {
        Debug.Log("OnDisable");
    }

    void Awake()
    {
        // Must run before UpdatePoemRenderControllers, which throws while this is still null.
        poemToContainers = gameObject.GetRequiredComponent<PoemToContainers>();
		
		if (GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == Language.Dutch)
		{
			backToHome.GetChildByName("BackToMainText").GetComponent<Text>().text = backToHomeTexts[0];
			
		}
		else
		{
			backToHome.GetChildByName("BackToMainText").GetComponent<Text>().text = backToHomeTexts[1];
			
		}
		
    }

    private void Start () 
	{
        
	
	}

  
    /// <summary>
    /// Asks each word render controller of the poem to redraw, so they pick up the current solo
    /// flag and category.
    /// </summary>
    void UpdatePoemRenderControllers()
    {
        if (poemToContainers != null)
        {
            var renderers = poemToContainers.WordRenderControllersFromPoem;
            foreach (var renderer in renderers)
            {

                renderer.UpdateDisplay();
            }
        }
        else
        {
            throw new UnityException("No Poem to containers");
        }
    }

    

    public bool WordTypeSolo { get; private set; }

    string wordPropertyDescription = string.Empty;
    public string WordPropertyDescriptionForSolo
    {
        get
        {
            return wordPropertyDescription;
        }
    }

    public void EnableWordTypeSolo(data.WordVO wordVO)
    {
        // Only the woordSoort category is read, so solo mode always works on that property of the
        // word.
        data.categories.WordProperty woordSoort = wordVO.WordProperties.GetPropertyFor(CategoryType.woordSoort);
        wordPropertyDescription = woordSoort.Description;
        // The flag is set before the refreshes below so that they display the new state.
        WordTypeSolo = true;

        UpdatePoemRenderControllers();
        MultiRowWordListBuilder.Instance.UpdateWordRenderControllers();
    }


    public void DisableWordTypeSolo()
    {
        
        WordTypeSolo = false;
        UpdatePoemRenderControllers();
        MultiRowWordListBuilder.Instance.UpdateWordRenderControllers();
    }

    /// <summary>
    /// Searches every descendant of poemPanel and returns the first one whose WordData holds this
    /// object, or null if none does.
    /// </summary>
    public GameObject GetGameObjectOfWordInPoem(data.ChunkVO wordVO)
    {
        // find the word in the poem
        var wordsInPoem = poemPanel.GetAllChildrenRecursively();
        foreach (var wordInPoem in wordsInPoem)
        {
            
            var wordData = wordInPoem.gameObject.GetComponent<WordData>();
            if (wordData != null && wordData.WordVO == wordVO)
            {
                return wordInPoem.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by line index, word index and word text instead of by object, so a word can be found
    /// from saved progress data.
    /// </summary>
    public GameObject GetGameObjectOfWordInPoem(GameProgressData.WordDef wordDef)
    {
        // find the word in the poem
        var wordsInPoem = poemPanel.GetAllChildrenRecursively();
        foreach (var item in wordsInPoem)
        {
            var wordData = item.gameObject.GetComponent<WordData>();
            // The WordVO null check comes first so the field reads after it never run on a null.
            if (wordData != null && wordData.WordVO != null && wordData.WordVO.LineIndex == wordDef.lineIndex && wordData.WordVO.WordIndex == wordDef.wordIndex && wordData.WordVO.Word == wordDef.word)
            {
                return item.gameObject;
            }
        }

        return null;
    }

    public void UpdateForCategorySwitch()
    {
        MultiRowWordListBuilder.Instance.RebuildAll();
        MultiRowWordListBuilder.Instance.UpdateWordRenderControllers();
        UpdatePoemRenderControllers();

    }

    /// <summary>
    /// Runs the same steps as UpdateForCategorySwitch: rebuild the list, refresh its renderers,
    /// then refresh the poem.
    /// </summary>
    public void UpdateForCategory()
    {
        MultiRowWordListBuilder.Instance.RebuildAll();
        MultiRowWordListBuilder.Instance.UpdateWordRenderControllers();
        UpdatePoemRenderControllers();
    }



	
	public void hideBacktohome()
	{
		// Stops a running fade first, so its later updates can't bring the panel's colours back
		// after it is hidden.
		iTween.Stop(gameObject);
		
		backToHome.GetChildByName("Bg").GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
		backToHome.GetChildByName("BackToMainText").GetComponent<Text>().color = new Color(0.7f,0.7f,0.7f, 0f);
		
		backToHome.SetActive(false);
	}
	
	
	
	public void showBacktohome()
	{
		backToHome.SetActive(true);
	
		iTween.Stop(gameObject);
		
		// iTween calls the method named "fade" by name on each update, so renaming fade breaks the
		// fade-in. Alpha goes from 0 to 1 over one second after a two-second delay.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "delay", 2f, "time", 1f, "easetype", iTween.EaseType.easeInOutQuint, "onupdate", "fade"));
	}
	
	/// <summary>
	/// Sets a black background and a fixed text colour, both with the given alpha.
	/// </summary>
	private void fade(float a)
	{
		backToHome.GetChildByName("Bg").GetComponent<Image>().color = new Color(0f, 0f, 0f, a);
		backToHome.GetChildByName("BackToMainText").GetComponent<Text>().color = new Color(0.8275f, 0.29f, 0.392f, a);
	
	
	}

    #endregion
}
