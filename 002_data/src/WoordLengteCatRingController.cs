/*
 * Draws one ring of a concentric ring chart, one ring per word length, whose band thickness shows
 * how many of its words are currently visible. Init must run first: it fixes this ring's slot
 * between radius 0.2 and 1, and it creates the dictionaries that every other method uses.
 * AddWordVO registers words as visible. SetVisible and SetAllVisible move chunk indexes between
 * the visible and invisible dictionaries, then rebuild the mesh through UpdateMesh.
 */
using System.Collections.Generic;
using data;
using UnityEngine;


public class WoordLengteCatRingController : MonoBehaviour
{
    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;

    private int maxNrOfWordsPerCat;

    private List<WordVO> wordVOs;
    public int WordLength { get; private set; }


    /// <summary>
    /// Keyed by WordVO.UniqueChunkIndex. Only the count of the visible dictionary drives the ring
    /// width.
    /// </summary>
    private Dictionary<int, WordVO> visibleWordsByChunkIndex;
    private Dictionary<int, WordVO> invisibleWordsByChunkIndex;

    private float centerRadius;
    private float maxRingWidth;

    public void Init(GameObject ringGameObject, int minWordLength, int maxWordLength, int maxNrOfWordsPerCat, int wordLength)
    {
        meshRenderer = ringGameObject.GetComponent<MeshRenderer>();
        meshFilter = ringGameObject.GetComponent<MeshFilter>();
        WordLength = wordLength;
        this.maxNrOfWordsPerCat = maxNrOfWordsPerCat;

        wordVOs = new List<WordVO>();


        // The range of 0.8 is split into equal slots, one per word length from min to max.
        // Example: lengths 1 to 4 with wordLength 2 give a slot width of 0.2 and index 1, so the
        // band runs from 0.4 to 0.6, with centre 0.5 and maxRingWidth 0.2.
        float usedRadiusRange = largestRadius-smallestRadius;
        int nrOfWordLengths = maxWordLength - minWordLength + 1;
        float widthForOneWoordLengte = usedRadiusRange / nrOfWordLengths;
        int indexForRing = wordLength - minWordLength;

        float outerRadiusForRing = smallestRadius + usedRadiusRange * (indexForRing)/ nrOfWordLengths;
        float innerRadiusForRing = outerRadiusForRing + widthForOneWoordLengte;
        
        centerRadius = (outerRadiusForRing + innerRadiusForRing) / 2;
        maxRingWidth = innerRadiusForRing - outerRadiusForRing;

        // Throws KeyNotFoundException if the colour table has no entry for this length. Reading
        // material gives this renderer its own material instance, so the tint affects only this
        // ring.
        meshRenderer.material.color = ColorsForWoordLengte.Instance.colorDictionary[wordLength];
        visibleWordsByChunkIndex = new Dictionary<int, WordVO>();
        invisibleWordsByChunkIndex = new Dictionary<int, WordVO>();
    }
    public static readonly float smallestRadius =  0.2f;

    public static readonly float largestRadius =  1f;


    public void AddWordVO(WordVO wordVO)
    {
        // Adding the same UniqueChunkIndex twice makes the dictionary Add below throw. The mesh is
        // not rebuilt here, so call UpdateMesh after adding words.
        wordVOs.Add(wordVO);

        //By default everything is visible
        visibleWordsByChunkIndex.Add(wordVO.UniqueChunkIndex, wordVO);
    }

    public void SetVisible(int uniqueChunkIndex, bool visible)
    {
        if (visible)
        {
            if (invisibleWordsByChunkIndex.ContainsKey(uniqueChunkIndex))
            {
                visibleWordsByChunkIndex[uniqueChunkIndex] = invisibleWordsByChunkIndex[uniqueChunkIndex];
                invisibleWordsByChunkIndex.Remove(uniqueChunkIndex);
            }
            else
            {
                Debug.LogError("Can't remove " + uniqueChunkIndex);
            }
        }
        else
        {
            if (visibleWordsByChunkIndex.ContainsKey(uniqueChunkIndex))
            {
                invisibleWordsByChunkIndex[uniqueChunkIndex] = visibleWordsByChunkIndex[uniqueChunkIndex];
                visibleWordsByChunkIndex.Remove(uniqueChunkIndex);
            }
            else
            {
                Debug.LogError("Can't remove " + uniqueChunkIndex);
            }
        }

        // Runs even when the index was not found and only an error was logged.
        UpdateMesh();
    }

    public void UpdateMesh()
    {
        // Thickness grows linearly with the visible share. With maxRingWidth 0.2, centre 0.5 and 5
        // of 10 words visible, the width is 0.1 and the radii are 0.45 to 0.55. With none visible,
        // both radii equal the centre.
        float completeRatio = visibleWordsByChunkIndex.Count / (float)maxNrOfWordsPerCat;

        float width = maxRingWidth * completeRatio;

        float subInnerRadius = centerRadius - width / 2;
        float subOuterRadius = centerRadius + width / 2;

        meshFilter.mesh = MeshUtils.CreateRingMesh(subInnerRadius, subOuterRadius, Visualizer_WoordLengte_Category.DEGREE_STEP);
    }


    public void SetAllVisible(bool visible)
    {
        // The source is the dictionary holding the opposite state. Each pair is copied to the
        // target and then the source is cleared; Add throws if a key already exists in the target.
        Dictionary<int, WordVO> invisibleDic = visible ? invisibleWordsByChunkIndex : visibleWordsByChunkIndex;
        Dictionary<int, WordVO> target =  visible ? visibleWordsByChunkIndex : invisibleWordsByChunkIndex;

        foreach (KeyValuePair<int, WordVO> keyValuePair in invisibleDic)
        {
            target.Add(keyValuePair.Key, keyValuePair.Value);
        }
        if (visible)
        {
            invisibleWordsByChunkIndex.Clear();
        }
        else
        {
            visibleWordsByChunkIndex.Clear();
        }


       
        UpdateMesh();
    }


    public void SetAllOpacity(float opacity)
    {
        // Only alpha changes, so the word-length tint set in Init is kept.
        Color color = meshRenderer.material.color;
        color.a = opacity;
        meshRenderer.material.color = color;
    }
}
