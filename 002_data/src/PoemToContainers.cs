/*
 * Builds the playable poem screen for the current level. RebuildLevel turns each line of the
 * level's PoemVO into a row object, and each chunk into an instance of the word prefab set up as
 * an empty line, a space, a given word or a slot to fill. Neighbouring containers are linked left
 * and right through their WordData, with an extra spacer between two words that have no space
 * chunk between them. Unsolved words are collected for the MultiRowWordListBuilder, and the
 * renderers go to GameBeginEndAnimator, which starts the opening animation. In my-poem mode, slots
 * are prefilled from completedMyPoems, and filled ones become clickable to empty them again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using data;

using data.categories;
using System.Diagnostics;
using System.Linq;

public class PoemToContainers : MonoBehaviour
{
    /// <summary>
    /// Awake forces it back to false, overriding any Inspector value.
    /// </summary>
    public bool DEBUG = false;

    public GameObject poemRowPrefab;

    // prefab, instantiated
    public GameObject poemWordPrefab;

    // Poem info
    public Text titleText;
    public Text writerText;

    // container where to parent the instantiated poemWordPrefabs (in Poem vorm)
    public GameObject targetPoemRowsContainer;
    private RectTransform targetPoemRowsContainerRect;
    public GameObject targetDragLayer;
    public GameObject targetHoldDrags;

    // container with rows where to parent the instantiated poemWordPrefabs (in lijstje vorm)
    public GameObject wordList;

    /// <summary>
    /// Recreated on each rebuild and passed to the word list builder. In normal play it holds the
    /// unsolved words; in my-poem mode it holds new WordVOs carrying saved my-poem words.
    /// </summary>
    private List<WordVO> wordsToPutInWordList;
    /// <summary>
    /// Given words flagged MyPoem, each holding its container in poemSlot; passed to the builder as
    /// its third list.
    /// </summary>
    private List<WordVO> wordsForMyPoem;
    public GameObject schatkist;
    public GameObject resetMypoemButton;

    // indexed by unique chunk index
    private WordRenderController[] renderersInPoemByUniqueChunkIndex;

    private MultiRowWordListBuilder mrwlb;

    /// <summary>
    /// Set by Start. Until then RebuildLevel returns at once, so the OnEnable that Unity runs
    /// before Start builds nothing.
    /// </summary>
    private bool started = false;

    /// <summary>
    /// Filled only in my-poem mode with every word container, filled or not;
    /// RemoveEverythingFromGame walks it.
    /// </summary>
    public List<GameObject> WordsInPoem = new List<GameObject>();

    /// <summary>
    /// Saved my-poem word text by [row, word position]; a null cell is a slot with no saved word.
    /// </summary>
    private string[,] completedMyPoems = new string[100,100];

    public static PoemToContainers Instance { get; private set; }
    /// <summary>
    /// When true, every word chunk is built as given, so the poem shows complete with no slots.
    /// </summary>
    public static bool BuildForPoemReadingOnly { get; set; }

    /// <summary>
    /// Resolves the component from wordList on first use and caches it. While wordList is unset it
    /// returns null and tries again on the next access.
    /// </summary>
    private MultiRowWordListBuilder MultiRowWordListBuilder
    {
        get
        {
            if (mrwlb != null) return mrwlb;

            if (wordList != null)
            {
                mrwlb = wordList.GetComponent<MultiRowWordListBuilder>();
                return mrwlb;
            }
            return null;
        }
    }

    void Awake()
    {
        Instance = this;
        WordsInPoem.Clear();
        WordsInPoem = new List<GameObject>();
        this.targetPoemRowsContainerRect = targetPoemRowsContainer.GetRequiredComponent<RectTransform>();
        DEBUG = false;
    }

	void Start () {
        started = true;
        if (GameManagerZaldetor.Instance.playingMyPoem)
        {
            resetMypoemButton.SetActive(true);
            UnityEngine.Debug.Log(GameManagerZaldetor.Instance.myPoem.myPoemData.myWords.Count);
        }
        else
            resetMypoemButton.SetActive(false);
        // started is now true, so this call performs the first real build that the earlier
        // OnEnable skipped.
        OnEnable();
    }

    /// <summary>
    /// Writes each saved word's text into every cell of its stored positions, so a word placed
    /// twice fills two cells; cells already set are not cleared first.
    /// </summary>
    public void buildCompletedPoems()
    {
        foreach (var word in GameManagerZaldetor.Instance.myPoem.myPoemData.myWords)
        {
            foreach(var position in word.wordPos)
            {
               completedMyPoems[position.row,position.word] = word.word;
            }
        }
    }
 
    /// <summary>
    /// Marking the level as not in progress makes RebuildLevel restart it and reset the score, so
    /// the puzzle starts over as playable. The restart is counted in the stats before the rebuild.
    /// </summary>
    public void ResetProgressAndRebuildLevel()
    {
        BuildForPoemReadingOnly = false;

        PoemVO poemVO = AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO();
        LevelProgress lp = AppProgress.Instance.currentLevelProgress;
        lp.SetInProgress(false);
        lp.ClearComboAndSave();
        try
        {
        }
        catch (NullReferenceException ne)
        {
            UnityEngine.Debug.LogError(string.Format("WARNING: no viz ({0})", ne.ToString().Substring(0,60)+"..."));
        }
        
        UserActionLogger.Instance.Stats_PuzzleRestarted();
        RebuildLevel();
    }

    void OnEnable()
    {
        RebuildLevel();
    }

    /// <summary>
    /// Order matters here. The saved my-poem words are loaded, old objects destroyed and progress
    /// restarted if needed before any line is built; the word list and the begin animation come
    /// last, once every container exists.
    /// </summary>
    private void RebuildLevel()
    {
        if (!started)
            return;

        completedMyPoems = new string[100, 100];
        foreach (var word in GameManagerZaldetor.Instance.myPoem.myPoemData.myWords)
        {
            foreach (var position in word.wordPos)
            {
                completedMyPoems[position.row, position.word] = word.word;
            }
        }
        WordsInPoem.Clear();
        PoemUISizeChangeHandler.Instance.ignore = true;
        PoemSizeController.Instance.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        // Interaction stays marked as blocked by Game until another source is set or Free is
        // called.
        SingleTouchInteractonController.Source = SingleTouchInteractonController.BlockSource.Game;

        // first remove previous live objects from view        
        for( int i=0; i <targetPoemRowsContainer.transform.childCount; i++ )
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every old child is visited. The old objects coexist with the new ones until
            // then.
            Destroy( targetPoemRowsContainer.transform.GetChild( i ).gameObject );
        }

        for( int i=0; i <targetDragLayer.transform.childCount; i++ )
        {
            Destroy( targetDragLayer.transform.GetChild( i ).gameObject );
        }

        WordDragger.InitializePointerIDs();

        LevelProgress levelProgress = AppProgress.Instance.currentLevelProgress;
        gamesetup.Level level = levelProgress.defaultLevel;

        PoemVO poemVO = levelProgress.poemSupplier.GetPoemVO();

        // set info text above poem
        this.titleText.text = poemVO.Title;
        this.writerText.text = poemVO.Writer;

        // wordCount counts the word chunks built; rowLengthWordCount is the index of the next
        // saved my-poem word to hand to a slot.
        int wordCount = 0;
        int rowLengthWordCount = 0;
        this.wordsToPutInWordList = new List<WordVO>();
        this.wordsForMyPoem = new List<WordVO>();
        // A level already in progress is not restarted, so its solved words come back as given
        // words through the IsSolved check below.
        if (!AppProgress.Instance.currentLevelProgress.GetInProgress())
        {
            levelProgress.RestartLevel();
            ScoreViewController.Instance.InitializeScore();
        }

        var lineCounter =0;
        var rowCounter = 0;
        // build poem structure according to level
        renderersInPoemByUniqueChunkIndex = new WordRenderController[poemVO.UniqueChunkCount];

        // The array above is written only by word chunks, by UniqueChunkIndex. This list instead
        // holds every chunk container in line order, spaces included, but not extra spacers or
        // empty-line objects.
        var wordRenderControllersFromPoem = new List<WordRenderController>();

        for (int lineIndex = 0; lineIndex < poemVO.NumberOfLines; ++lineIndex)
        {
            string lineString = string.Empty;

            //
            // Create a GameObject for each display line:
            //
            GameObject poemLineNo = GameObject.Instantiate(poemRowPrefab) as GameObject;
            poemLineNo.GetComponent<RectTransform>().SetParent(targetPoemRowsContainerRect, false);

            // Add a layout element spacer to the display line:
            GameObject poemLineSpacer = new GameObject();
            poemLineSpacer.name = "row spacer";
            poemLineSpacer.transform.SetParent(targetPoemRowsContainerRect, false);
            poemLineSpacer.AddComponent<LayoutElement>();


            int chunksInLineCount = poemVO.GetNumberOfChunks(lineIndex);
            if (chunksInLineCount == 0)
            {
                // EMPTY LINE! Add a GameObject to represent it
                GameObject wordContainer = GameObject.Instantiate(poemWordPrefab) as GameObject;
                wordContainer.SetParentKeepingTransform(poemLineNo);

                WordData wordData = wordContainer.GetComponent<WordData>();
                wordData.WordStatus = WordData.Status.EmptyLine;

                // empty lines do not recieve drags, so remove WordDragger
                Destroy(wordContainer.GetComponentInChildren<WordDragger>());
                poemLineNo.name = "-----";
            }
            else
            {
                GameObject previousWordContainer = null;
                bool previousContainerIsWomponent = false;
                for (int chunkIndex = 0; chunkIndex < chunksInLineCount; ++chunkIndex)
                {
                    ChunkVO chunkVo = poemVO.getChunkVO(lineIndex, chunkIndex);

                    GameObject wordContainer = null;

                    if (chunkVo is SpaceVO)
                    {
                        SpaceVO spaceVO = chunkVo as SpaceVO;

                        wordContainer = GameObject.Instantiate(poemWordPrefab) as GameObject;
                        wordContainer.name = "SPACE";
                        wordContainer.SetParentKeepingTransform(poemLineNo);

                        WordData wordData = wordContainer.GetComponent<WordData>();
                        wordData.Init(spaceVO, WordData.Status.SpaceChunkInactive);

                        // spaces do not recieve drags, so remove WordDragger
                        Destroy(wordContainer.GetComponentInChildren<WordDragger>());
                        lineString += spaceVO.Space;

                    }

                    if (chunkVo is WordVO)
                    {
                        // When a word directly follows another word with no space chunk between
                        // them, an "XTRA spacer" is inserted. Its first child and WordDragger are
                        // removed, and it is linked as the previous word's extraSpaceOnRight and,
                        // once the new word exists, as that word's extraSpaceOnLeft. The plain
                        // left and right links further down still join the two words directly.
                        GameObject presetSpacer = null;
                        // add a correct spacing from within text
                        if (previousContainerIsWomponent)
                        {
                            presetSpacer = GameObject.Instantiate(poemWordPrefab) as GameObject;
                            presetSpacer.name = "XTRA spacer";
                            Destroy(presetSpacer.transform.GetChild(0).gameObject);
                            Destroy(presetSpacer.GetComponentInChildren<WordDragger>());
                            
                            presetSpacer.SetParentKeepingTransform(poemLineNo);

                            WordData spacerData = presetSpacer.GetComponent<WordData>();
                            spacerData.Init((SpaceVO)null, WordData.Status.ExtraSpacer);

                            previousWordContainer.GetComponent<WordData>().extraSpaceOnRight = spacerData;
                            spacerData.wordDataLeft = previousWordContainer.GetComponent<WordData>();
                        }

                        WordVO wordVO = (chunkVo as WordVO);

                        GameProgressData.WordDef wordDefToCheck = new GameProgressData.WordDef(
                            wordVO.LineIndex, wordVO.WordIndex, wordVO.Word );

                        // A word is given when the level does not list it as unsolved, when
                        // progress records it as solved, or when reading-only mode is on. For
                        // example, a word the level lists as unsolved but progress has solved is
                        // shown as given on rebuild.
                        bool isGivenWord = !level.IsUnsolved( wordVO ) || levelProgress.IsSolved( wordDefToCheck ) || BuildForPoemReadingOnly;
                        wordContainer = GameObject.Instantiate( poemWordPrefab ) as GameObject;

                        if (presetSpacer)
                        {
                            wordContainer.GetComponent<WordData>().extraSpaceOnLeft = presetSpacer.GetComponent<WordData>();
                            presetSpacer.GetComponent<WordData>().wordDataRight = wordContainer.GetComponent<WordData>();
                        }

                        wordContainer.SetParentKeepingTransform( poemLineNo );
                       
                        wordContainer.name =
                            wordVO.Word + (isGivenWord ? string.Empty : " [SLOT]");
                        wordContainer.GetComponent<WordData>().Init(poemVO, wordVO, isGivenWord ? WordData.Status.WordInPoemCorrect : WordData.Status.WordIsSlot);
                        // Hidden here; the renderer array goes to GameBeginEndAnimator before its
                        // begin animation starts.
                        wordContainer.GetComponent<WordRenderController>().SetVisible(false);

                        renderersInPoemByUniqueChunkIndex[wordVO.UniqueChunkIndex] =
                            wordContainer.GetComponent<WordRenderController>();

                        // given words do not recieve drags, so remove WordDragger
                        if (isGivenWord && !GameManagerZaldetor.Instance.playingMyPoem)                            
                        {
                            Destroy(wordContainer.GetComponentInChildren<WordDragger>());
                        }

                        if (GameManagerZaldetor.Instance.playingMyPoem)
                        {
                            
                            // Looks up by line index and chunk index, where chunk indices also
                            // count space chunks. A hit shows the saved text, marks the slot
                            // MyPoemSlotted and filled, and adds a Button whose click empties it
                            // through RemoveFromGame; a miss shows "----".
                            if (completedMyPoems[lineIndex, chunkIndex] != null)
                            {
                                wordContainer.GetChildByName("Text").GetComponent<Text>().text = completedMyPoems[lineIndex, chunkIndex];
                                wordContainer.GetComponent<WordData>().WordStatus = WordData.Status.MyPoemSlotted;
                                wordContainer.GetComponent<WordData>().isFilled = true;
                                wordContainer.AddComponent<Button>();
                                // wordContainer is declared inside the loop body, so each listener
                                // captures its own container.
                                wordContainer.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    RemoveFromGame(wordContainer);
                                });
                            }
                            else
                            {
                                wordContainer.GetChildByName("Text").GetComponent<Text>().text = "----";
                            }
                            WordsInPoem.Add(wordContainer);
                        }

                        // fill wordListBuilder
                        if (!isGivenWord && !GameManagerZaldetor.Instance.playingMyPoem)
                            this.wordsToPutInWordList.Add(wordVO);
                        else if (!isGivenWord)
                        {
                            // Takes my-poem words in order, one per slot.
                            if (rowLengthWordCount < GameManagerZaldetor.Instance.myPoem.myPoemData.myWords.Count)
                            {
                                // The new WordVO keeps the slot's UniqueChunkIndex, line and chunk
                                // index but carries the saved text. With three saved words and
                                // five slots, the first three slots get words 0, 1 and 2, and the
                                // last two add nothing.
                                var newWordVo = new WordVO(wordVO.UniqueChunkIndex,GameManagerZaldetor.Instance.myPoem.GetWord(rowLengthWordCount).word,lineIndex,chunkIndex,WoordSoort.alles,false);
                                this.wordsToPutInWordList.Add(newWordVo);
                                rowLengthWordCount++;
                            }
                        }
                        else if(wordVO.MyPoem)
                        {
                            wordVO.poemSlot = wordContainer;
                            this.wordsForMyPoem.Add(wordVO);
                        }
                        ++wordCount;
                        lineString += wordVO.Word;
                        
                    }

                    // Links never cross lines, because previousWordContainer starts at null on
                    // each line.
                    if (wordContainer != null && previousWordContainer != null)
                    {
                        wordContainer.GetComponent<WordData>().wordDataLeft = previousWordContainer.GetComponent<WordData>();
                        previousWordContainer.GetComponent<WordData>().wordDataRight = wordContainer.GetComponent<WordData>();
                    }

                    if (wordContainer != null)
                    {
                        var renderController = wordContainer.GetComponent<WordRenderController>();
                        wordRenderControllersFromPoem.Add(renderController);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Weird null wordcontainer...?");
                    }
                    previousWordContainer = wordContainer;
                    previousContainerIsWomponent = chunkVo is WordVO;
                    lineCounter++;
                }
                poemLineNo.name = lineString;
            }
        }
      
        this.WordRenderControllersFromPoem = wordRenderControllersFromPoem.ToArray();

        MultiRowWordListBuilder.Initialize( poemVO, this.wordsToPutInWordList, this.wordsForMyPoem);

        // The animator gets the array indexed by UniqueChunkIndex, with null wherever no word
        // chunk wrote.
        GameBeginEndAnimator.Instance.WordRenderControllers = this.renderersInPoemByUniqueChunkIndex;

        GameBeginEndAnimator.Instance.StartOfBeginAnimation();
    }


    /// <summary>
    /// Returns the RectTransforms of containers whose word's woordSoort description equals the
    /// argument exactly and whose status is WordIsSlot, WordIsSlotSnappable or MyPoemSlotted, in
    /// poem order. Containers without a WordVO are skipped, and no match gives an empty list.
    /// </summary>
    public List<RectTransform> GetSlotRectTransforms( string wordPropertyDescription )
    {
        CategoryType poemCategory = CategoryType.woordSoort;

        List<RectTransform> result = new List<RectTransform>();

        foreach (var wordRenderController in this.WordRenderControllersFromPoem)
        {
            WordData data = wordRenderController.GetComponent<WordData>();
            
            if (data != null && data.WordVO != null)
            {
                WordProperty categoryWordProperty = data.WordVO.WordProperties.GetPropertyFor(poemCategory);

                if (categoryWordProperty.Description.Equals( wordPropertyDescription ))
                {

                    if (data.WordStatus == WordData.Status.WordIsSlot ||
                       data.WordStatus == WordData.Status.WordIsSlotSnappable ||
                        data.WordStatus == WordData.Status.MyPoemSlotted)
                    {
                        RectTransform rectTransform = wordRenderController.gameObject.GetComponent<RectTransform>();

                        result.Add(rectTransform);
                    }
                }
            }
        }
        return result;
    }

    public WordRenderController[] WordRenderControllersFromPoem
    {
        get;
        private set;
    }

    public void OnPoemComplete()
    {
        WordListViewController.Instance.Visible = false;
        AudioEngine.Instance.PlayLevelComplete();
        GameBeginEndAnimator.Instance.DoEndAnimation();
    }

    public void AnimateSchatkist()
    {
        schatkist.GetComponent<schatkistController>().TweenOpen();
    }

    /// <summary>
    /// Empties one my-poem slot: its status goes back to WordIsSlot with "----", it is no longer
    /// filled, and its Button is destroyed, taking the click listener with it. The saved poem then
    /// drops the word at this line and word index, clears that word's positions and is saved.
    /// </summary>
    public void RemoveFromGame(GameObject go)
    {
        go.GetComponent<WordData>().WordStatus = WordData.Status.WordIsSlot;
        go.GetChildByName("Text").GetComponent<Text>().text = "----";
        go.GetComponent<WordData>().isFilled = false;

        Destroy(go.GetComponent<Button>());
        GameManagerZaldetor.Instance.myPoem.removeWord(new UnityEngine.Vector2(go.GetComponent<WordData>().WordVO.LineIndex,go.GetComponent<WordData>().WordVO.WordIndex));
        GameManagerZaldetor.Instance.myPoem.GetWordByWord(go.GetComponent<WordData>().WordVO.Word).wordPos.Clear();
        GameManagerZaldetor.Instance.myPoem.SaveContainer();
    }

    /// <summary>
    /// Calls RemoveFromGame on every container in WordsInPoem, filled or not, then clears the
    /// positions of all saved words and saves once more.
    /// </summary>
    public void RemoveEverythingFromGame()
    {
        UnityEngine.Debug.Log(WordsInPoem.Count);
        foreach(var word in WordsInPoem)
        {
            RemoveFromGame(word);
        }

        foreach(var word in GameManagerZaldetor.Instance.myPoem.myPoemData.myWords)
        {
            word.wordPos.Clear();
        }

        GameManagerZaldetor.Instance.myPoem.SaveContainer();
    }
}
