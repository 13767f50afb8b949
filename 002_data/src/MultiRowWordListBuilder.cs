/*
 * Builds the word list UI. Initialize or RebuildAll sets a flag, and the next Update does the
 * build: it destroys the old children, sorts the words, groups them by the description of their
 * woordSoort property, creates one panel per group and places one container per word under its
 * panel. Words already in the poem get containers under completedWordsContainer instead, and are
 * registered with PoemToContainers. Words in removedWords are left out of both builds until the
 * next Initialize replaces that list. The remaining public methods read the built panels back as
 * container GameObjects, WordData components or WordRenderController components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using data;
using data.categories;
using UnityEngine;
using UnityEngine.Events;

public class MultiRowWordListBuilder : MonoBehaviour
{
    public bool DEBUG;
    /// <summary>
    /// Set in Awake, so the most recently awakened builder is the one reached through Instance.
    /// </summary>
    public static MultiRowWordListBuilder Instance { get; private set; }

    private CategoryType[] categoryTypes = CreateCategoryTypeArray();
    private CategoryType currentCategoryType = CategoryType.woordSoort;
    private List<string> wordTypes = new List<string>();
    private Dictionary<string, RectTransform> wordTypePanels = new Dictionary<string, RectTransform>();

    public GameObject wordTypePanelDualRowPrefab;
    public GameObject wordContainerPrefab;

    private RectTransform rectTransformComponent;
    /// <summary>
    /// Rebuilds are batched: the flag is handled once in the next Update, so several Initialize or
    /// RebuildAll calls in one frame produce one rebuild.
    /// </summary>
    private bool rebuildAll;
    /// <summary>
    /// Initialize chooses WordInListTransparent and RebuildAll chooses WordInList. The value is
    /// passed to the Init of every container built.
    /// </summary>
    private WordData.Status statusAfterRebuild;
    private List<WordVO> wordsForBuild;
    private List<WordVO> wordsForMyPoem;
    /// <summary>
    /// Words to leave out of builds. Contains compares with WordVO's equality.
    /// </summary>
    private List<WordVO> removedWords = new List<WordVO>();
    private PoemVO poemVO;
    private UnityAction onPoemCompleteAction;

    public GameObject completedWordsContainer;

    private static CategoryType[] CreateCategoryTypeArray()
    {
        return (CategoryType[]) Enum.GetValues(typeof(CategoryType));
    }

    void Awake()
    {
        Instance = this;
        rectTransformComponent = gameObject.GetRequiredComponent<RectTransform>();
    }


    void OnDisable()
    {
        // Disabling destroys the built panels, so they are recreated on the next rebuild.
        ClearChildrenAndPanelReferences();
    }

    public void AddToRemovedWords(WordVO wordVO)
    {
        removedWords.Add(wordVO);
    }

    public void Initialize(PoemVO poemVO, List<WordVO> wordsToPutInWordList, List<WordVO> wordsInMyPoem)
    {
        // The lists are kept by reference, and SortWordsForBuild sorts this one in place, so the
        // caller's list is reordered too.
        this.wordsForBuild = wordsToPutInWordList;
        this.wordsForMyPoem = wordsInMyPoem;
        this.poemVO = poemVO;
        // A fresh list means removals from an earlier poem do not carry over.
        removedWords = new List<WordVO>();
        rebuildAll = true;
        statusAfterRebuild = WordData.Status.WordInListTransparent;
    }

    public void RebuildAll()
    {
        rebuildAll = true;
        statusAfterRebuild = WordData.Status.WordInList;
    }

    void Update()
    {
        if (rebuildAll)
        {
            rebuildAll = false;
            // The type list must exist before the panels, and the panels before the containers,
            // because each container is parented to the panel for its description.
            ClearChildrenAndPanelReferences();
            SortWordsForBuild();
            InitWordTypes();
            InitPanels();
            InitWordContainers(statusAfterRebuild);
            // Runs after the containers exist, so a panel whose words were all removed has no
            // children and is hidden.
            InvalidateWordTypePanelVisibilities();
            WordListAutoScroller.Instance.CheckScrollability(1);
        }
    }

    public void ClearChildrenAndPanelReferences()
    {
        // Walks backwards by index. Destroy takes effect only at the end of the frame, so the
        // destroyed children still count in childCount during this frame.
        for (int i = rectTransformComponent.childCount - 1; i >= 0; i--)
        {
            Destroy(rectTransformComponent.GetChild(i).gameObject);
        }

        wordTypes.Clear();
        wordTypePanels.Clear();
    }

    private void SortWordsForBuild()
    {
        // Containers are created in list order, so sorting here sets the order of the words inside
        // each panel.
        wordsForBuild.Sort(WordVO.CompareByWord);
    }

    private void InitWordTypes()
    {
        // Collects each distinct description in first-seen order, then sorts them. With woordSoort
        // this is the default string sort; for example, descriptions noun, verb, noun give [noun,
        // verb].
        CategoryType categoryType = CategoryType.woordSoort;

        wordTypes = new List<string>();

        foreach (WordVO wordVO in wordsForBuild)
        {
            WordProperty woordSoortProperty = wordVO.WordProperties.GetPropertyFor(categoryType);
            string description = woordSoortProperty.Description;

            if (wordTypes.IndexOf(description) == -1)
            {
                wordTypes.Add(description);
            }
        }

        switch (categoryType)
        {
            case CategoryType.woordSoort:
                wordTypes.Sort();
                break;

            case CategoryType.woordLengte:
                wordTypes.Sort(CategoryUtil.SortByWoordLengteString);
                break;

            default:
                Debug.LogError("Implement!!!");
                break;
        }
    }

    private void InitPanels()
    {
        wordTypePanels = new Dictionary<string, RectTransform>();

        wordTypes.ForEach((string wordType) =>
        {
            // Makes one panel per description and names it after that description. The dictionary
            // maps each description to its panel for later lookups.
            GameObject containerGameObject = Instantiate(wordTypePanelDualRowPrefab);
            containerGameObject.name = "panel type " + wordType;

            RectTransform containerRectTransform = containerGameObject.GetComponent<RectTransform>();
            containerRectTransform.SetParent(rectTransformComponent);
            // SetParent keeps the world scale by default, which can change the local scale, so the
            // scale is reset to 1.
            containerRectTransform.localScale = new Vector2(1, 1);

            wordTypePanels[wordType] = containerRectTransform;
        });
    }

    private void InitWordContainers(WordData.Status wordDataStatus)
    {
        CategoryType categoryType = CategoryType.woordSoort;

        foreach (WordVO wordVO in wordsForBuild)
        {
            // Removed words get no container in the list.
            if (!removedWords.Contains(wordVO))
            {
                WordProperty woordSoortProperty = wordVO.WordProperties.GetPropertyFor(categoryType);
                string description = woordSoortProperty.Description;
                // The description is looked up in the dictionary, which throws
                // KeyNotFoundException for a missing key. InitWordTypes built the panels from this
                // same word list, so each description here has a panel.
                RectTransform panel = wordTypePanels[description];
                GameObject wordContainerGameObject = Instantiate(wordContainerPrefab);
                wordContainerGameObject.GetRectTransform().SetParent(panel);
                wordContainerGameObject.GetRectTransform().localScale = new Vector2(1, 1);
                WordData wordData = wordContainerGameObject.GetComponent<WordData>();
                wordData.Init(poemVO, wordVO, wordDataStatus);
                wordContainerGameObject.GetRectTransform().localScale = new Vector2(1, 1);
            }
        }
        
        // Rebuilds the words already in the poem under completedWordsContainer, restoring each
        // word's slot before Init so it lands in its place; the previous build's containers go.
        foreach (Transform oldContainer in completedWordsContainer.transform)
        {
            // Each old container is taken out of the poem's list before it is destroyed, so
            // WordsInPoem keeps no destroyed objects. Destroy is deferred, so the children stay in
            // place while they are enumerated.
            PoemToContainers.Instance.WordsInPoem.Remove(oldContainer.gameObject);
            Destroy(oldContainer.gameObject);
        }
        foreach (WordVO wordVO in wordsForMyPoem)
        {
            if (!removedWords.Contains(wordVO))
            {
                WordProperty woordSoortProperty = wordVO.WordProperties.GetPropertyFor(categoryType);
                string description = woordSoortProperty.Description;
                GameObject wordContainerGameObject = Instantiate(wordContainerPrefab);
                wordContainerGameObject.GetRectTransform().SetParent(completedWordsContainer.transform);
                wordContainerGameObject.GetRectTransform().localScale = new Vector2(1, 1);
                WordData wordData = wordContainerGameObject.GetComponent<WordData>();
                wordData.slotObj = wordVO.poemSlot;
                wordData.Init(poemVO, wordVO, wordDataStatus);
                wordContainerGameObject.GetRectTransform().localScale = new Vector2(1, 1);
                // Registered here so the poem side tracks these containers.
                PoemToContainers.Instance.WordsInPoem.Add(wordContainerGameObject);
            }
        }
    }

    protected void InvalidateWordTypePanelVisibilities()
    {
        foreach (string description in wordTypes)
        {
            InvalidateWordTypePanelVisibility(description);
        }
    }

    public void InvalidateWordTypePanelVisibility(string description)
    {
        // Throws KeyNotFoundException for a description with no panel from the last build.
        RectTransform panel = wordTypePanels[description];
        // A panel with no containers is hidden; for example, a group whose every word is in
        // removedWords.
        panel.gameObject.SetActive(panel.childCount > 0);
    }

    public void UpdateWordRenderControllers()
    {
        List<WordRenderController> wordRenderControllers = GetWordRenderControllersFromList();

        foreach (WordRenderController wordRenderController in wordRenderControllers)
        {
            // Only list containers are updated; the poem containers under completedWordsContainer
            // are not included.
            wordRenderController.UpdateDisplay();
        }
    }

    /// <summary>
    /// Returns the panel's children in sibling order, which is the build order and so the sorted
    /// word order.
    /// </summary>
    public GameObject[] GetWordContainers(string description)
    {
        RectTransform panel = wordTypePanels[description];
        GameObject[] result = new GameObject[panel.childCount];

        for (int i = 0; i < panel.childCount; i++)
        {
            result[i] = panel.GetChild(i).gameObject;
        }

        return result;
    }

    /// <summary>
    /// Concatenates the panels in wordTypes order, so the result is grouped by description, with
    /// the words of each group in order after one another.
    /// </summary>
    public GameObject[] GetWordContainers()
    {
        List<GameObject> result = new List<GameObject>();

        foreach (string description in wordTypes)
        {
            result.AddRange(GetWordContainers(description));
        }

        return result.ToArray();
    }

    public GameObject[] GetWordContainersSortedByAlphabet(string description)
    {
        GameObject[] containers = GetWordContainers(description);
        List<GameObject> result = new List<GameObject>();
        result.AddRange(containers);

        // String.Compare uses the current culture. The sorted result is a new array, and the
        // panel's children keep their order.
        result.Sort((GameObject g0, GameObject g1) =>
        {
            string w0 = g0.GetComponent<WordData>().WordVO.Word;
            string w1 = g1.GetComponent<WordData>().WordVO.Word;

            return String.Compare(w0, w1);
        });

        return result.ToArray();
    }

    public List<WordRenderController> GetWordRenderControllersFromList()
    {
        List<WordRenderController> wordRenderControllers = new List<WordRenderController>();

        GameObject[] wordContainerGameObjects = GetWordContainers();

        foreach (GameObject wordContainerGameObject in wordContainerGameObjects)
        {
            // One entry per container, in the order GetWordContainers returns them.
            WordRenderController wordRenderController = wordContainerGameObject.GetComponent<WordRenderController>();
            wordRenderControllers.Add(wordRenderController);
        }

        return wordRenderControllers;
    }

    public List<WordData> GetWordDatasFromList()
    {
        List<WordData> wordDatas = new List<WordData>();

        GameObject[] wordContainerGameObjects = GetWordContainers();

        foreach (GameObject wordContainerGameObject in wordContainerGameObjects)
        {
            WordData wordData = wordContainerGameObject.GetComponent<WordData>();
            wordDatas.Add(wordData);
        }

        return wordDatas;
    }
}
