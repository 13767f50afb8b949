/*
 * Holds one begin-to-end ring. Its radius grows with word length between 0.06 and 0.3, its colour
 * comes from ColorsForWoordLengte, and its mesh is a 0.01-wide band around that radius. Init must
 * run before UpdateMesh or SetOpacity, because it fetches the renderer and filter they use.
 * Soloing compares property descriptions: a match is fully opaque, and others drop to
 * AlphaForNonSolo.
 */
using data;
using data.categories;
using UnityEngine;

public class WoordLengteBtERingController : MonoBehaviour {
    public static readonly float smallestRadius = 0.06f;
    public static readonly float largestRadius = 0.3f;

    public static readonly float ringWidth = 0.01f;

    private WordProperty wordProperty;

    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    
    private float centerRadius;

    public void Init(GameObject ringGameObject, WordProperty wordProperty, int minWordLength, int maxWordLength, int wordLength) {
        meshRenderer = ringGameObject.GetComponent<MeshRenderer>();
        meshFilter = ringGameObject.GetComponent<MeshFilter>();
        this.wordProperty = wordProperty;

        this.centerRadius = MathUtils.Map(wordLength, minWordLength, maxWordLength, smallestRadius, largestRadius);

        meshRenderer.material.color = ColorsForWoordLengte.Instance.colorDictionary[wordLength];
    }

    public void SetOpacity(float op) {
        Color c = meshRenderer.material.color;
        c.a = op;
        meshRenderer.material.color = c;
    }

    public void EnableSoloIfSame(WordProperty wp) {
        if (wp.Description.Equals(this.wordProperty.Description)) {
            SetOpacity(1f);
        }
        else {
            SetOpacity(VisualizerSettings.Instance.AlphaForNonSolo);
        }
    }

    public void DisableSolo() {
        SetOpacity(1f);
    }

    public void UpdateMesh() {
        // A centre radius of 0.3 gives an inner radius of 0.295 and an outer radius of 0.305.
        float actualInnerRadius = centerRadius - (ringWidth / 2.0f);
        float actualOuterRadius = centerRadius + (ringWidth / 2.0f);

        meshFilter.mesh = MeshUtils.CreateRingMesh(actualInnerRadius, actualOuterRadius, Visualizer_WoordLengte_Category.DEGREE_STEP);
    }
}
