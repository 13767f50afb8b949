/*
 * Shows the current and total score in the top bar and spawns one point popup per word when a
 * scoring step is added. AddScore starts a coroutine that sets the multiplier from the combo size.
 * The coroutine then places the popup prefab on each combo word, last word first, with a short
 * random pause between them and a start delay that grows with the word's distance from the last
 * word. InitializeScore destroys existing popups and refreshes the labels. Instance is assigned in
 * Awake, so it refers to the most recently awoken controller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreViewController : MonoBehaviour
{
    public static ScoreViewController Instance { get; private set; }

    public RectTransform scoreFXLayer;
    public GameObject pointFXPrefab;

    private List<GameObject> comboObjects = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Start throws if either inspector link is missing, so a misconfigured scene fails before
        // any score is shown.
        if (scoreFXLayer == null)
        {
            throw new UnityException("No linked score FX layer!");
        }

        if (pointFXPrefab == null)
        {
            throw new UnityException("No linked pointFX prefab!");
        }

        UpdateScoreDisplay();
    }

    public void InitializeScore()
    {
        comboObjects.Clear();
        RemovePointFX();
        UpdateScoreDisplay();
    }

    public void AddScore(GameProgressStep gameProgressStep)
    {
        StartCoroutine(CreatePointFX(gameProgressStep));
        // The labels refresh right away, before the coroutine has spawned any popup.
        UpdateScoreDisplay();
    }

    private void RemovePointFX()
    {
        // Walks the layer's children from last to first and destroys each one, removing every
        // popup, including any still animating.
        for (int i = scoreFXLayer.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(scoreFXLayer.transform.GetChild(i).gameObject);
        }
    }

    IEnumerator CreatePointFX(GameProgressStep gameProgressStep)
    {
        List<GameProgressData.WordDef> combo = gameProgressStep.WordCombo;
        // A null WordCombo counts as an empty combo.
        MultiplierController.Instance.SetMultiplier(combo != null ? combo.Count : 0);

        if (combo != null && combo.Count > 0)
        {
            // These arrays are indexed like combo, so entries skipped for a null word keep their
            // default null or zero values.
            PointFXController[] fxControllers = new PointFXController[combo.Count];
            RectTransform[] comboWords = new RectTransform[combo.Count];
            Vector3 comboWordCenterPosition = Vector3.zero;
            float maxDistance = 0f;
            Vector3[] wordPositions = new Vector3[combo.Count];

            // The ripple delays scale against the word of the whole combo farthest from the last
            // word.
            for (int i = combo.Count - 1; i >= 0; --i)
            {
                if (combo[i] == null || combo[i].word == null)
                {
                    continue;
                }
                wordPositions[i] = GameViewController.Instance.GetGameObjectOfWordInPoem(combo[i]).GetComponent<RectTransform>().position;
                // The last index is visited first, so when that word exists its position becomes
                // the center before any distance is taken. If that word is null, the center stays
                // at the origin.
                if (i == combo.Count - 1)
                {
                    comboWordCenterPosition = wordPositions[i];
                }
                // Example: with the last word at (0,0) and others at (3,4) and (6,8), maxDistance
                // ends at 10.
                maxDistance = Mathf.Max(maxDistance, (comboWordCenterPosition - wordPositions[i]).magnitude);
            }

            for (int i = combo.Count - 1; i >= 0; --i)
            {
                if (combo[i] == null || combo[i].word == null)
                {
					// A missing word gets no popup; the other words still do.
					continue;
				}
                GameObject pointFX = Instantiate(pointFXPrefab);
                pointFX.name = combo[i].word;
                RectTransform pointRect = pointFX.GetComponent<RectTransform>();
                pointRect.SetParent(scoreFXLayer, false);
                pointRect.position = wordPositions[i];
                fxControllers[i] = pointFX.GetComponent<PointFXController>();

                comboWords[i] = pointRect;
                // With one word, or all words in one place, maxDistance is 0 and the delay is
                // forced to 0 to avoid dividing by zero.
                float distanceToCenterToDelayPercentage = maxDistance == 0 ? 0 : (1f/maxDistance);

                // A pause of 0.08 to 0.17 seconds before each popup's sound and animation makes
                // the popups appear one after another.
                var randomInterval = UnityEngine.Random.Range(0.08f, 0.17f);
                yield return new WaitForSeconds(randomInterval);

                float distanceToCenter = (fxControllers[i].gameObject.GetRectTransform().position - comboWordCenterPosition).magnitude;

                // The delay is distance / maxDistance × ComboRippleTotalTime. A word 5 units away
                // with maxDistance 10 and a 1 s total waits 0.5 s, and the farthest word waits the
                // full total.
                float time = distanceToCenterToDelayPercentage * distanceToCenter * PointFXSettings.Instance.ComboRippleTotalTime;
                // The combo index counts 0 for the last word and rises toward the first;
                // PointFXController puts it in its tween names.
                fxControllers[i].AnimatePlus("+1", combo.Count - i - 1, time);

                //Play plus sound
                fxControllers[i].GetComponent<AudioSource>().enabled = true;
                fxControllers[i].GetComponent<AudioSource>().Play();
            }
        }
    }

    public void UpdateScoreDisplay()
    {
        // Both labels show whatever AppProgress holds at the moment of the call, as plain numbers.
        TopMenuBarView.Instance.ScoreText.text = string.Format("{0}", AppProgress.Instance.currentLevelProgress.GetInProgressCurrentScore());
        TopMenuBarView.Instance.TotalScoreText.text = string.Format("{0}", AppProgress.Instance.GetTotalScore());
    }
}
