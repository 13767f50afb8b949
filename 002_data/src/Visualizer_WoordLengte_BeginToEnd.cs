/*
 * Draws a poem as a horizontal row of rings, one per word in reading order, with radius and colour
 * taken from the word's length. InitFromPoem rebuilds everything: it destroys old children,
 * creates a fresh root, adds a ring controller per word, builds each mesh and scales the root to
 * the screen. A list serves whole-poem visibility, fading and solo, and a map from unique chunk
 * index to ring serves single words. Members other than GetCategoryType and the screen fit use
 * these lookups, so InitFromPoem must run first.
 */
using System.Collections.Generic;
using data;
using data.categories;
using UnityEngine;
using data.json;

public class Visualizer_WoordLengte_BeginToEnd : AbstractBeginToEndVisualizer {
    public Material material;

    private Transform root;

    private List<WoordLengteBtERingController> catRingControllers;

    private Dictionary<int, WoordLengteBtERingController> catRingControllersByChunkIndex;

    private void OnEnable() {
    }

    /// <summary>
    /// Width over height of the ring row in local units. InitGameObjectsWithRingControllers sets it
    /// to 2 / 0.6, about 3.33.
    /// </summary>
    private float visualisationAspectRatio = 1.0f;

    public override void InitFromPoem(PoemVO poemVO) {
        //Clean up from last time...
        for (int i = transform.childCount - 1; i >= 0; i--) {
            Destroy(transform.GetChild(i).gameObject);
        }

        GameObject rootGo = new GameObject();
        rootGo.transform.SetParent(transform, false);
        rootGo.name = "WoordLengteBtE";

        root = rootGo.transform;

        InitGameObjectsWithRingControllers(poemVO);

        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.UpdateMesh();
        }

        FitInsideScreenAfterOrientationChange();
    }

    public override void SetAllVisible() {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.gameObject.SetActive(true);
        }
    }

    public override void SetAllInvisible() {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.gameObject.SetActive(false);
        }   
    }

    public override void SetVisibility(bool visible) {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.gameObject.SetActive(visible);
        }
    }

    public override void SetVisibility(int uniqueChunkIndex, bool visible) {
        // Only word chunks have entries, so indices of spaces or unknown chunks are ignored.
        if (catRingControllersByChunkIndex.ContainsKey(uniqueChunkIndex)) {
            catRingControllersByChunkIndex[uniqueChunkIndex].gameObject.SetActive(visible);
        }
    }

    public override void SetFadeOutLevel(float ip) {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.SetOpacity(ip);
        }
    }

    public override void FitInsideScreenAfterOrientationChange() {
        if (root == null) {
            return;
        }

        // A forced size replaces the live screen size, for offline rendering.
        float w = useForcedScreenWidth ? forcedScreenWidthForOfflineRender : Screen.width;
        float h = useForcedScreenWidth ? forcedScreenHeightForOfflineRender : Screen.height;

        float wspec = 2f; //width
        float hspec = wspec / visualisationAspectRatio; //height
        // Doubles the smaller of the width-limited and height-limited fits. On 1920x1080 with
        // MaxWidthPercentage 0.9 and MaxHeightPercentage 0.5, the fits are 0.9*1.78/2 = 0.8 and
        // 0.5/0.6 = 0.83, so wsh = 1.6.
        float wsh = 2f*Mathf.Min(VisualizerSettings.Instance.MaxWidthPercentage * (w / h) / wspec, VisualizerSettings.Instance.MaxHeightPercentage / hspec);
        root.localScale = new Vector3(wsh, wsh, 1);
    }

    public override void EnableWordProperySolo(WordProperty wordProperty) {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.EnableSoloIfSame(wordProperty);
        }
    }

    public override void DisableWordProperySolo() {
        foreach (WoordLengteBtERingController ringController in catRingControllers) {
            ringController.DisableSolo();
        }
    }

    private void InitGameObjectsWithRingControllers(PoemVO poemVO) {
        catRingControllers = new List<WoordLengteBtERingController>();
        catRingControllersByChunkIndex = new Dictionary<int, WoordLengteBtERingController>();

        // Takes the first and last entries of WordLengths as shortest and longest; each ring's
        // radius is mapped into this range.
        int minWordLength = poemVO.WordLengths[0];
        int maxWordLength = poemVO.WordLengths[poemVO.WordLengths.Length - 1];

        // Ring centres run from -0.7 to 0.7, so rings of the largest radius, 0.3, end exactly at
        // -1 and 1.
        float firstRingCenteredOffset = -1f + WoordLengteBtERingController.largestRadius;
        float lastRingCenteredOffset = 1f - WoordLengteBtERingController.largestRadius;

        int lines = poemVO.NumberOfLines;

        int wordIndex = 0;

        for (int l = 0; l < lines; l++) {
            int wordsInLine = poemVO.GetNumberOfWords(l);
            for (int w = 0; w < wordsInLine; w++) {
                WordVO wordVO = poemVO.getWordVO(l, w);
                int wordLength = wordVO.Word.Length;
                GameObject ringGameObject = Visualizer_WoordLengte_Utils.CreateRingGameObject(root, material,
                    string.Format("Ring len {0}({1}..{2})", wordLength, minWordLength, maxWordLength));
                WoordLengteBtERingController ringController = ringGameObject.AddComponent<WoordLengteBtERingController>();
                ringController.Init(ringGameObject, wordVO.WordProperties.GetPropertyFor(CategoryType.woordLengte), minWordLength, maxWordLength, wordLength);

                catRingControllers.Add(ringController);
                // Add throws if two words share a unique chunk index.
                catRingControllersByChunkIndex.Add(wordVO.UniqueChunkIndex, ringController);

                float offset = MathUtils.Map(wordIndex, 0f, poemVO.TotalNumberOfWords-1, firstRingCenteredOffset, lastRingCenteredOffset);

                ringGameObject.transform.localPosition = new Vector3(offset, 0, 5f);

                wordIndex++;
            }
        }

        // The row is 2 units wide and one largest diameter, 0.6, high.
        visualisationAspectRatio = 2f / (2f * WoordLengteBtERingController.largestRadius);
    }

    public override CategoryType GetCategoryType() {
        return CategoryType.woordLengte;
    }
}
