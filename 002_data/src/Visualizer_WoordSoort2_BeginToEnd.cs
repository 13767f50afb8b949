/*
 * Builds one quad per poem word in reading order, each tagged with its word type, and drives their
 * visibility, fading and layout. InitFromPoem gives every quad a slot index. The slot count also
 * includes one filler slot after each line and one slot for each empty line, and every quad's size
 * multiplier is one over the total. Later calls use two lookups: an array from unique chunk index
 * to quad for per-chunk visibility, and a map from word-type description to quads for soloing.
 */
using UnityEngine;
using System.Collections.Generic;
using data;
using data.categories;

public class Visualizer_WoordSoort2_BeginToEnd : AbstractBeginToEndVisualizer {
	public GameObject woordSoortPrefab;

	private List<WoordSoortQuadController> controllers;
	/// <summary>
	/// Keyed by the woordSoort property description; a key exists only if at least one word in the
	/// poem carries it.
	/// </summary>
	private Dictionary<string, List<WoordSoortQuadController>> controllersByWordProperty;

	private WoordSoortQuadController[] controllersByUniqueChunkID;

	public override void InitFromPoem(PoemVO poemVO) {
		// destroy existing childs
		for( int i = transform.childCount - 1; i >= 0; i-- ) {
			Destroy( transform.GetChild(i).gameObject );
		}

		controllersByUniqueChunkID = new WoordSoortQuadController[ poemVO.UniqueChunkCount ];

		controllers = new List<WoordSoortQuadController>();
		controllersByWordProperty = new Dictionary<string, List<WoordSoortQuadController>>();
		// Example: a line of 2 words, then an empty line, then a line of 1 word gives slots 0 and
		// 1, filler slot 2, slot 3 for the empty line, slot 4, and filler slot 5. The count ends
		// at 6, so each quad gets SizeMultiplier 1/6.
		int poemWordVizIndex = 0;
		for( int i = 0; i < poemVO.NumberOfLines; i++ ) {
			int n = poemVO.GetNumberOfWords(i);
			if(n==0) poemWordVizIndex++;		// for empty lines
			for( int j = 0; j < n; j++ ) {
				WordVO wordVO = poemVO.getWordVO(i,j);
				string ws = wordVO.WordProperties.GetPropertyFor(CategoryType.woordSoort).Description;
				WoordSoort woordSoort = WoordSoortUtil.GetWoordSoortByName(ws);

				GameObject g = (GameObject)Instantiate( woordSoortPrefab );
				g.transform.SetParent( gameObject.transform, false );
				g.transform.position = new Vector3(0f, 0f, 0f);

				WoordSoortQuadController controller = g.GetComponent<WoordSoortQuadController>() as WoordSoortQuadController;
				controller.poemWordVizIndex = poemWordVizIndex;		// for empty lines

				controller.Type = VisualizerType.BeginToEnd;
				controller.WordName = wordVO.Word;
				controller.WoordSoort = woordSoort;
				controller.UniqueChunkIDs = new List<int>{wordVO.UniqueChunkIndex};
				controllers.Add(controller);
				// A later word with the same unique chunk index overwrites the earlier entry, so
				// the array keeps the last quad for each chunk.
				controllersByUniqueChunkID[ wordVO.UniqueChunkIndex ] = controller;

				if( !controllersByWordProperty.ContainsKey(ws) ) {
					controllersByWordProperty.Add(ws, new List<WoordSoortQuadController>());
				}
				controllersByWordProperty[ws].Add( controller );

				poemWordVizIndex++;		// for empty lines

				if( j == n-1 ) { 		// <= last word of line => ' -filler element-'
					poemWordVizIndex++;
				}
			}
		}

		foreach( WoordSoortQuadController nonEmptyWordController in controllers ) {
			// This runs after the loop because the total slot count is known only once every line
			// has been walked.
			nonEmptyWordController.SizeMultiplier = 1f / (poemWordVizIndex);
		}

		FitInsideScreenAfterOrientationChange();
	}

	public override void SetAllVisible() {
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.gameObject.SetActive(true);
		}
	}

	public override void SetAllInvisible() {
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.gameObject.SetActive(false);
		}
	}

	public override void SetVisibility(bool visible) {
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.gameObject.SetActive(visible);
		}
	}

	public override void SetVisibility(int uniqueChunkIndex, bool visible) {
		// Chunk indices that no word uses keep null entries and are only logged here.
		if( controllersByUniqueChunkID[ uniqueChunkIndex ] == null ) {
			Debug.LogError("Weird, no controller for chunk index " + uniqueChunkIndex);
			return;
		}
		controllersByUniqueChunkID[ uniqueChunkIndex ].gameObject.SetActive(visible);
	}

	public override void SetFadeOutLevel(float ip) {
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.SetAlpha(ip);
		}
	}


	public override void FitInsideScreenAfterOrientationChange() {
		// With the offline-render flag set, the configured size replaces the real screen size.
		float forcedScreenWidth = useForcedScreenWidth ? forcedScreenWidthForOfflineRender : Screen.width;
		float forcedScreenHeight = useForcedScreenWidth ? forcedScreenHeightForOfflineRender : Screen.height;

		// controllers stays null until InitFromPoem has run, so earlier calls do nothing.
		if( controllers != null ) {
			foreach( WoordSoortQuadController controller in controllers ) {
				controller.UpdateSizeAndPosition(forcedScreenWidth, forcedScreenHeight);
			}
		}
	}

	public override void EnableWordProperySolo(WordProperty wordProperty) {
		string key = wordProperty.Description;
		// A word type absent from the poem is logged and leaves every fade flag unchanged.
		if( !controllersByWordProperty.ContainsKey(key) ) {
			Debug.LogError("Cant solo for " + wordProperty.Description);
			return;
		}

		// All quads are marked to fade down, then the soloed group is unmarked. Only after that
		// does every quad start its fade, so each starts with its final flag.
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.FadeDown = true;
		}
		foreach( WoordSoortQuadController controller in controllersByWordProperty[key] ) {
			controller.FadeDown = false;
		}
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.DoTweenFade();
		}
	}

	public override void DisableWordProperySolo() {
		foreach( WoordSoortQuadController controller in controllers ) {
			controller.FadeDown = false;
			controller.DoTweenFade();
		}
	}

	public override data.categories.CategoryType GetCategoryType() {
		return data.categories.CategoryType.woordSoort;
	}
}
