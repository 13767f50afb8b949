/*
 * Draws a poem as rings grouped by word length: one ring controller per distinct length,
 * collecting every word of that length. InitFromPoem rebuilds from scratch: it destroys old
 * children, makes a new root, counts words per length, creates the rings, starts them hidden,
 * builds their meshes and fits the root to the screen. Counting must come before creation, because
 * each ring's Init receives maxNrOfWordsPerWordLength. A map from unique chunk index to ring lets
 * single words be shown or hidden inside their shared ring.
 */
using System.Collections.Generic;
using data;
using data.categories;
using UnityEngine;

public class Visualizer_WoordLengte_Category : AbstractCategoryVisualizer {
    public static float DEGREE_STEP = 5.0f;

    public Material material;

    private Transform root;

    private Dictionary<int, int> nrOfWordsPerWordLength;
    private int maxNrOfWordsPerWordLength;
    private List<WoordLengteCatRingController> catRingControllers;
    private Dictionary<int, WoordLengteCatRingController> catRingControllersByChunkIndex;

    /// <summary>
    /// Computed on the first fit and then kept. CalculateTargetHeightInPixels uses only the shorter
    /// and longer screen sides, so the value suits both orientations.
    /// </summary>
    private float targetHeightInPixels;

    private void Start() {
        SetNonUsePixelsTopOnStart();
    }

    public override void InitFromPoem(PoemVO poemVO) {
        //Clean up from last time...
        for (int i = transform.childCount - 1; i >= 0; i--) {
            Destroy(transform.GetChild(i).gameObject);
        }

        GameObject rootGo = new GameObject();
        rootGo.transform.SetParent(transform, false);
        rootGo.name = "WoordLengteCat";

        root = rootGo.transform;

        CalcNumberOfWordsPerWordLength(poemVO);
        InitGameObjectsWithRingControllers(poemVO);

        foreach (WoordLengteCatRingController ringController in catRingControllers) {
            ringController.SetAllVisible(false);
            ringController.UpdateMesh();
        }

        FitInsideScreenAfterOrientationChange();
    }

    public override void SetAllVisible() {
        foreach (WoordLengteCatRingController ringController in catRingControllers) {
            ringController.SetAllVisible(true);
        }
    }

    public override void SetAllInvisible() {
        foreach (WoordLengteCatRingController ringController in catRingControllers) {
            ringController.SetAllVisible(false);
        }
    }

    public override void SetVisibility(bool visible) {
        foreach (WoordLengteCatRingController ringController in catRingControllers) {
            ringController.SetAllVisible(visible);
        }
    }

    public override void SetVisibility(int uniqueChunkIndex, bool visible) {
        if (catRingControllersByChunkIndex.ContainsKey(uniqueChunkIndex)) {
            // Several chunks share one ring, so the chunk index is passed on to say which word is
            // meant.
            catRingControllersByChunkIndex[uniqueChunkIndex].SetVisible(uniqueChunkIndex, visible);
        }
    }

    public override void SetFadeOutLevel(float ip) {
        foreach (WoordLengteCatRingController ringController in catRingControllers) {
            ringController.SetAllOpacity(ip);
        }
    }

    public override void FitInsideScreenAfterOrientationChange() {
        if (root == null) {
            return;
        }

        if (useForcedScreenWidth) {
            // A forced landscape size leaves the scale as it is; a forced portrait size scales by
            // width over height, e.g. 1080x1920 gives 0.5625.
            if (forcedScreenWidthForOfflineRender > forcedScreenHeightForOfflineRender) {
            }
            else {
                float scale = forcedScreenWidthForOfflineRender / forcedScreenHeightForOfflineRender;
                root.localScale = new Vector3(scale, scale, 1);
            }
        }
        else {
            if (targetHeightInPixels == 0)
                targetHeightInPixels = CalculateTargetHeightInPixels();
            // Turns the pixel target into a fraction of screen height: 864 px on a 1080 px screen
            // gives 0.8.
            float ringScale = targetHeightInPixels / Screen.height;
            root.localScale = new Vector3(ringScale, ringScale, 1);
            // Sets local y to 1 minus the scale, 0.2 for a scale of 0.8, before the two lowering
            // steps below. The first converts nonUsePixelsTop into the 2-unit screen height; the
            // second subtracts twice the top margin.
            root.localPosition = new Vector3(root.localPosition.x, 1.0f - ringScale, root.localPosition.z);

            //adjust for settings panel
            root.position = root.position - new Vector3(0, nonUsePixelsTop / Screen.height * 2, 0);

            //correct for apply game button
            float boxAbove = LayoutSettings.Instance.gameIntroLayoutTopMargin;
            float totalImageMargin = boxAbove*2;
            root.position = root.position - new Vector3(0, totalImageMargin, 0);
        }
    }

    /// <summary>
    /// Fits both orientations and returns the smaller pixel height. For 1920x1080 with
    /// MaxWidthPercentage 0.8, nonUsePixelsTop 0 and margins of 0.1: the width case gives 1080*0.8
    /// = 864, the height case gives 1920*(0.8*1080/1920 = 0.45) = 864, and 864 is returned.
    /// </summary>
    private float CalculateTargetHeightInPixels() {
        float minLength = Mathf.Min(Screen.width, Screen.height);
        float maxLength = Mathf.Max(Screen.width, Screen.height);

        float scaleForWidth = CalculateScaleDownForScreenDimension(maxLength, minLength);
        float scaleForHeight = CalculateScaleDownForScreenDimension(minLength, maxLength);

        float widthForScaleWidth = minLength * scaleForWidth;
        float heightForScaleHeight = maxLength * scaleForHeight;

        float ret = Mathf.Min( heightForScaleHeight, widthForScaleWidth );

        return ret;
    }

    /// <summary>
    /// Bases both limits on the shorter side; the available height loses nonUsePixelsTop and the
    /// top and bottom margin fractions, and the larger of the two ratios wins.
    /// </summary>
    private float CalculateScaleDownForScreenDimension(float width, float height) {
        float metricPixels = Mathf.Min(width, height);
        float maxWidthPixels = metricPixels * VisualizerSettings.Instance.MaxWidthPercentage;
        float maxHeightPixels = metricPixels - nonUsePixelsTop;
        maxHeightPixels *= (1f - LayoutSettings.Instance.gameIntroLayoutTopMargin - LayoutSettings.Instance.gameIntroLayoutBottomMargin);
        float ret = Mathf.Max( (maxWidthPixels/width), (maxHeightPixels/height) );

        //while the formula above this if statement works well for landscape, in portrait the resulting scale is considerably too large, so we have
        //to correct them with the width/height ratio, which is always smaller than one in portrait. In case we are landscape this if statement will not change the result
        if (height > width) {
            ret *= width/height;
        }

        return ret;
    }

    private void CalcNumberOfWordsPerWordLength(PoemVO poemVO) {
        maxNrOfWordsPerWordLength = 0;

        nrOfWordsPerWordLength = new Dictionary<int, int>();

        int lines = poemVO.NumberOfLines;

        for (int l = 0; l < lines; l++) {
            int wordsInLine = poemVO.GetNumberOfWords(l);
            for (int w = 0; w < wordsInLine; w++) {
                WordVO wordVO = poemVO.getWordVO(l, w);
                int wordLengthR = wordVO.Word.Length;

                if (!nrOfWordsPerWordLength.ContainsKey(wordLengthR)) {
                    nrOfWordsPerWordLength[wordLengthR] = 0;
                }

                // Keeps a running count per length and the highest count seen. For example, de,
                // kat, zit, op gives 2 for length 2, 2 for length 3, and a maximum of 2.
                int currentNrOfWordsForCurrentWordLength = nrOfWordsPerWordLength[wordLengthR] + 1;
                nrOfWordsPerWordLength[wordLengthR] = currentNrOfWordsForCurrentWordLength;

                maxNrOfWordsPerWordLength = Mathf.Max(currentNrOfWordsForCurrentWordLength, maxNrOfWordsPerWordLength);
            }
        }
    }

    private void InitGameObjectsWithRingControllers(PoemVO poemVO) {
        catRingControllers = new List<WoordLengteCatRingController>();
        catRingControllersByChunkIndex = new Dictionary<int, WoordLengteCatRingController>();

        // The cache is sized longest length + 1 so it can be indexed directly by word length.
        int minLength = poemVO.WordLengths[0];
        int maxLength = poemVO.WordLengths[poemVO.WordLengths.Length - 1];

        //ringControllerCache will be used as a lookup table to see which ringController, if any, is already set for a given wordLength
        WoordLengteCatRingController[] ringControllerCache = new WoordLengteCatRingController[maxLength + 1];

        int lines = poemVO.NumberOfLines;

        for (int l = 0; l < lines; l++) {
            int wordsInLine = poemVO.GetNumberOfWords(l);
            for (int w = 0; w < wordsInLine; w++) {
                WordVO wordVO = poemVO.getWordVO(l, w);
                int wordLength = wordVO.Word.Length;
                WoordLengteCatRingController ringController;
                if (ringControllerCache[wordLength] == null) {
                    GameObject ringGameObject = Visualizer_WoordLengte_Utils.CreateRingGameObject(root, material,
                        string.Format("Ring len {0}({1}..{2})", wordLength, minLength, maxLength));
                    ringController = ringGameObject.AddComponent<WoordLengteCatRingController>();
                    ringController.Init(ringGameObject, minLength, maxLength, maxNrOfWordsPerWordLength, wordLength);

                    ringControllerCache[wordLength] = ringController;
                    catRingControllers.Add(ringController);
                }
                else {
                    ringController = ringControllerCache[wordLength];
                }

                // Assigned through the indexer, so a repeated chunk index overwrites the earlier
                // entry instead of throwing.
                catRingControllersByChunkIndex[wordVO.UniqueChunkIndex] = ringController;
                ringController.AddWordVO(wordVO);
            }
        }
    }

    public override CategoryType GetCategoryType() {
        return CategoryType.woordLengte;
    }
}
