/*
 * Drives a visualizer test scene. Each poem change or Switch goes through InitCurrentPoem, which
 * parses the selected poemJSONs entry into a PoemVO, builds it in one of two visualizers and shows
 * it whole. Buttons then step through poems, flip between the two visualizers, hide or reveal
 * words with a timed dissolve, or solo one word property. Every rebuild and dissolve first stops
 * the running iTween, so an old dissolve never keeps writing into new state.
 */
using data;
using data.categories;
using data.json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VisualizerTestController : MonoBehaviour {

	public AbstractBeginToEndVisualizer beginToEndVisualizer;
	public AbstractCategoryVisualizer categoryVisualizer;
	private AbstractVisualizer viz;
	/// <summary>
	/// When true, beginToEndVisualizer is drawn; when false, categoryVisualizer is.
	/// </summary>
	private bool beginToEnd = false;

	//inside Assets/Resources:
	public TextAsset[] poemJSONs;
	private int currentPoemIndex = 0;

	protected PoemVO poemVO;

	public Text poemTitleText;
	public Text wordText;

	// Use this for initialization
	void Start () {
		InitCurrentPoem();
	}
	
	public void NextPoem() {
		currentPoemIndex++;
		// Wraps forward: with 5 poems, index 4 becomes 0. An empty poemJSONs array makes this
		// modulo divide by zero and throw.
		currentPoemIndex %= poemJSONs.Length;
		InitCurrentPoem();
	}

	public void PreviousPoem() {
		currentPoemIndex--;
		// Wraps backward: with 5 poems, index 0 goes to -1 and then to 4.
		if (currentPoemIndex < 0) {
			currentPoemIndex += poemJSONs.Length;
		}
		InitCurrentPoem();
	}

	public void LoadGame() {
		SceneManager.LoadScene("LanguageSelect", LoadSceneMode.Single);
	}

	public void Clear() {
		StopDissolving();
		viz.SetAllInvisible();
	}

	public void Dissolve() {
		DissolveTransition(false);
	}

	public void Create() {
		DissolveTransition(true);
	}

	public void Switch() {
		beginToEnd = !beginToEnd;
		InitCurrentPoem();

        // Re-applies the last solo button, with its last on/off state, to the rebuilt visualizer.
        // While lastSolo is still empty, no case matches.
        switch (lastSolo) {
            case SOLO_3:
                Solo3(solo);
                break;

            case SOLO_WERKWOORD:
                SoloWerkwoord(solo);
                break;

            case SOLO_ZELFST_NAAMW:
                SoloZelfstandigNaamwoord(solo);
                break;
        }
    }

	private void StopDissolving() {
		iTween.Stop(gameObject);
	}

	private void DissolveTransition(bool targetVisibility) {
        if (!targetVisibility) { //when false then we are hiding, so show all first
            viz.SetAllVisible();
        }
        else {
            viz.SetAllInvisible(); //when true then we are showing, so hide everything first
        }

        int uniqueChunkCount = poemVO.UniqueChunkCount;
		// Each unique chunk gets 0.05 s, so 20 chunks dissolve over 1 s.
		float duration = (uniqueChunkCount) * 0.05f;
		
		StopDissolving();

		// Reset before the tween starts, so the first DissolveWordUpTo call begins at chunk 0.
		dissolveVisibility = targetVisibility;
		lastDissolveEndIndex = 0;
		
		Debug.Log("Animate visibility to " + dissolveVisibility);

		iTween.ValueTo(gameObject, iTween.Hash(
					"from", 0,
					"to", uniqueChunkCount,
					"time", duration,
					"onupdate", "DissolveWordUpTo"));
	}

	private int lastDissolveEndIndex;
	private bool dissolveVisibility;

	/// <summary>
	/// iTween's onupdate calls this with the tweened value. It handles only chunks from the
	/// previous end up to the integer part of to: calls with 2.4 and then 5.9 cover chunks 0-1 and
	/// then 2-4. Only words change visibility, and wordText shows just the latest step's chunks.
	/// </summary>
	public void DissolveWordUpTo(float to) {
		int startIndex = lastDissolveEndIndex;
		int endIndex = (int) to;
		
		if (endIndex > startIndex) {
			string addWordText = string.Empty;

			for (int uniqueChunkIndex = startIndex; uniqueChunkIndex < endIndex; uniqueChunkIndex++) {
				ChunkVO vo = poemVO.getChunkVOByUniqueIndex(uniqueChunkIndex);
				if (vo is SpaceVO) {
					addWordText += ((SpaceVO)vo).Space;
				}
				else if (vo is WordVO) {
					viz.SetVisibility(uniqueChunkIndex, dissolveVisibility);
					addWordText += ((WordVO)vo).Word;
				}
			}
			
			wordText.text = addWordText;
		}
		
		lastDissolveEndIndex = endIndex;
	}

	private void InitCurrentPoem() {
		StopDissolving();

		wordText.text = string.Empty;

		Poem poem = JsonUtility.FromJson<Poem>(poemJSONs[currentPoemIndex].text);
		
		poemTitleText.text = poem.title + " - " + poem.info.writer;

		AbstractVisualizer vizToEnable;

		if (beginToEnd) {
			viz = beginToEndVisualizer;
			vizToEnable = categoryVisualizer;
		}
		else {
			viz = categoryVisualizer;
			vizToEnable = beginToEndVisualizer;
		}
		
		viz.enabled = true;
		vizToEnable.enabled = false;

		poemVO = new PoemVO(poem);
		// Gradients must exist before InitFromPoem, because WoordLengteBtERingController.Init
		// reads ColorsForWoordLengte.Instance.colorDictionary.
		ColorsForWoordLengte.Instance.InitGradients(poemVO.WordLengths);

		viz.InitFromPoem(poemVO);
		viz.FitInsideScreenAfterOrientationChange();

		viz.SetAllVisible();
	}

    private bool solo = false;

    private const string SOLO_3 = "3";
    private const string SOLO_WERKWOORD = "ww";
    private const string SOLO_ZELFST_NAAMW = "zsn";

    private string lastSolo = string.Empty;

    public void Solo3(bool solo) {
        this.solo = solo;
        lastSolo = SOLO_3;

        // Only a begin-to-end visualizer is soloed. solo and lastSolo are still recorded, so
        // Switch can apply them later.
        if (viz is AbstractBeginToEndVisualizer) {
            if (solo) {
                WordProperty wordProperty = new WordProperty(CategoryType.woordLengte, SOLO_3);
                (viz as AbstractBeginToEndVisualizer).EnableWordProperySolo(wordProperty);
            }
            else {
                (viz as AbstractBeginToEndVisualizer).DisableWordProperySolo();
            }
        }
    }

    public void SoloWerkwoord(bool solo) {
        this.solo = solo;
        lastSolo = SOLO_WERKWOORD;

        if (viz is AbstractBeginToEndVisualizer) {
            if (solo) {
                WordProperty wordProperty = new WordProperty(CategoryType.woordSoort, "werkwoord");
                (viz as AbstractBeginToEndVisualizer).EnableWordProperySolo(wordProperty);
            }
            else {
                (viz as AbstractBeginToEndVisualizer).DisableWordProperySolo();
            }
        }
    }

    public void SoloZelfstandigNaamwoord(bool solo) {
        this.solo = solo;

        lastSolo = SOLO_ZELFST_NAAMW;

        if (viz is AbstractBeginToEndVisualizer) {
            if (solo) {
                WordProperty wordProperty = new WordProperty(CategoryType.woordSoort, "zelfstandigNaamwoord");
                (viz as AbstractBeginToEndVisualizer).EnableWordProperySolo(wordProperty);
            }
            else {
                (viz as AbstractBeginToEndVisualizer).DisableWordProperySolo();
            }
        }
    }

}
