/*
 * Builds one quad per word type in a poem, sized by how many words share that type, and fits the
 * group near the top of the screen. InitFromPoem groups unique chunk indices by word type and
 * sorts the groups largest first. It then creates the quads under a scale container, which is
 * scaled so their combined bounds are 2 units tall and centred.
 * FitInsideScreenAfterOrientationChange then scales and shifts the root so the content reaches a
 * cached target pixel height, below the unused top pixels and the top margin. Showing or hiding a
 * chunk adds it to or removes it from its quad, and every quad is then resized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using data;
using data.categories;
using System;

public class Visualizer_WoordSoort3_Category : AbstractCategoryVisualizer {
	public GameObject woordSoortPrefab;

	private List<WoordSoortQuadController> controllers;
	private WoordSoortQuadController[] controllersByUniqueChunkID;
	private Transform root;
	private Transform scaleContainer;
	/// <summary>
	/// The content size after container scaling; its y is 2 by construction.
	/// </summary>
	private Vector2 scaleContainerDimensions;

	/// <summary>
	/// A value of 0 means not yet computed. The value is computed once and then reused. It uses the
	/// min and max screen sides, so it does not depend on orientation.
	/// </summary>
	private float targetHeightInPixels = 0;		// target height the visualizations has to have in the screen in pixels

	void Start() {
		SetNonUsePixelsTopOnStart();
	}

	public override void InitFromPoem(PoemVO poemVO) {
		// strange, but for offline rendering with forced screenwidth the 'Screen.Width' resolves to the maxx resolution, like 4k !?
		float forcedScreenWidth = useForcedScreenWidth ? forcedScreenWidthForOfflineRender : Screen.width;
		float forcedScreenHeight = useForcedScreenWidth ? forcedScreenHeightForOfflineRender : Screen.height;

		// destroy existing childs
		for( int i = transform.childCount - 1; i >= 0; i-- ) {
			Destroy( transform.GetChild(i).gameObject );
		}

		// FAKE OBJECT to do the scaling and positioning (with FitInsideScreenAfterOrientationChange) on
		GameObject tempRoot = new GameObject();
		tempRoot.name = "Root WoordSoort Category V3";
		this.root = tempRoot.transform;
		this.root.SetParent( gameObject.transform, false );

		// scaling of the Category
		GameObject tempScaleContainer = new GameObject();
		tempScaleContainer.name = "ScaleContainer";
		scaleContainer = tempScaleContainer.transform;
		scaleContainer.SetParent( root, false );

		Bounds scaleContainerBounds = new Bounds();

		// create overbbesig dictionary
		Dictionary<WoordSoort, List<int>> groups = new Dictionary<WoordSoort, List<int>>();
		// Ends as the size of the largest group. For example, 5 nouns, 3 verbs and 1 article give
		// 5, so each quad gets SizeMultiplier 1/5.
		int maxGroupSize = 0;
		for( int i = 0; i < poemVO.NumberOfLines; i++ ) {
			for( int j = 0; j < poemVO.GetNumberOfWords(i); j++ ) {
				WordVO wordVO = poemVO.getWordVO(i, j);
				string ws = wordVO.WordProperties.GetPropertyFor(CategoryType.woordSoort).Description;
				WoordSoort woordSoort = WoordSoortUtil.GetWoordSoortByName(ws);
				if( !groups.ContainsKey(woordSoort) ) {
					List<int> list = new List<int>();
					list.Add( wordVO.UniqueChunkIndex );
					groups.Add( woordSoort, list );
				} else {
					groups[woordSoort].Add( wordVO.UniqueChunkIndex );
				}
				maxGroupSize = Math.Max(maxGroupSize, groups[woordSoort].Count);
			}
		}

		List<KeyValuePair<WoordSoort, List<int>>> asList = new List<KeyValuePair<WoordSoort, List<int>>>();
		foreach( var kv in groups ) {
			asList.Add(kv);
		}
		// Groups of equal size keep no guaranteed order, because List.Sort is not stable.
		asList.Sort( new SortByCount() );

		controllersByUniqueChunkID = new WoordSoortQuadController[ poemVO.UniqueChunkCount ];

		controllers = new List<WoordSoortQuadController>();
		float depthOffset = 0;
		int sortIndex = 0;
		foreach( var kv in asList ) {
			WoordSoort woordSoort = kv.Key;
			List<int> uniqueChunkIndices = kv.Value;
			GameObject go = (GameObject)Instantiate( woordSoortPrefab );
			go.transform.SetParent( scaleContainer, false );
			// Each later quad sits 0.1 lower on z than the one before, giving the groups distinct
			// depths in sort order.
			go.transform.position = new Vector3(0f, 0f, depthOffset);
			depthOffset += -0.1f;
			WoordSoortQuadController controller = go.GetComponent<WoordSoortQuadController>();
			controller.Type = VisualizerType.Category;
			controller.SizeMultiplier = 1f / (maxGroupSize);

			controller.WoordSoort = woordSoort;
			controller.UniqueChunkIDs = uniqueChunkIndices;
			controller.sortIndex = sortIndex;
			controller.UpdateSizeAndPosition(forcedScreenWidth, forcedScreenHeight);
			controllers.Add( controller );

			// new Bounds() starts at the origin with zero size, so the union always includes the
			// origin.
			scaleContainerBounds.Encapsulate( controller.CategoryRotatingV3Bounds );

			foreach( int uniquieChunkIndex in uniqueChunkIndices ) {
				controllersByUniqueChunkID[ uniquieChunkIndex ] = controller;
			}

			sortIndex++;
		}

		// Example: bounds 4 units high centred at (1, 3) give scale 0.5 and position (-0.5, -1.5),
		// which puts the content's centre on the root's origin.
		float scaling = 2 / scaleContainerBounds.size.y;
		scaleContainer.localScale = new Vector3( scaling, scaling, 1 );
		scaleContainer.localPosition = new Vector3(-scaleContainerBounds.center.x * scaling, -scaleContainerBounds.center.y * scaling);

		scaleContainerDimensions = scaleContainerBounds.size * scaling;

		FitInsideScreenAfterOrientationChange();
	}



	public override void SetAllVisible() {
		foreach( WoordSoortQuadController controller in this.controllers ) {
			controller.gameObject.SetActive(true);
		}
	}

	public override void SetAllInvisible() {
		foreach( WoordSoortQuadController controller in this.controllers ) {
			controller.gameObject.SetActive(false);
		}
	}

	public override void SetVisibility(bool visible) {
		foreach( WoordSoortQuadController controller in this.controllers ) {
			controller.gameObject.SetActive(visible);
		}
	}

	public override void SetVisibility(int uniqueChunkIndex, bool visible) {
		if( controllersByUniqueChunkID[ uniqueChunkIndex ] == null ) {
			Debug.LogError("Weird, no controller for chunk index " + uniqueChunkIndex);
			return;
		}

		float forcedScreenWidth = useForcedScreenWidth ? forcedScreenWidthForOfflineRender : Screen.width;
		float forcedScreenHeight = useForcedScreenWidth ? forcedScreenHeightForOfflineRender : Screen.height;

		// Showing a chunk adds it back to its quad and hiding removes it; either way every quad is
		// resized.
		if( visible ) {
			controllersByUniqueChunkID[ uniqueChunkIndex ].AddUniqueChunkID( uniqueChunkIndex );
		} else {
			controllersByUniqueChunkID[ uniqueChunkIndex ].RemoveUniqueChunkID( uniqueChunkIndex );
		}
		foreach( WoordSoortQuadController controller in this.controllers ) {
			controller.UpdateSizeAndPosition(forcedScreenWidth, forcedScreenHeight);
		}
	}

	public override void SetFadeOutLevel(float ip) {
		foreach( WoordSoortQuadController controller in this.controllers ) {
			controller.SetAlpha(ip);
		}
	}

	public override void FitInsideScreenAfterOrientationChange() {
		// Does nothing before InitFromPoem or while this component is disabled.
		if( root != null && controllers != null && this.enabled ) {
			Bounds curBounds = new Bounds();
			foreach( WoordSoortQuadController controller in controllers ) {
				curBounds.Encapsulate( controller.CategoryRotatingV3Bounds );
			}

			// Skipped when the combined bounds have neither x nor y extent.
			if( curBounds.extents.x != 0 || curBounds.extents.y != 0 ) {
				if( useForcedScreenWidth ) {
					float rf = Mathf.Min( forcedScreenWidthForOfflineRender / (scaleContainerDimensions.x / 2), forcedScreenHeightForOfflineRender / (scaleContainerDimensions.y / 2) );
					root.localScale = new Vector3( rf, rf, 1 );
				}

				if(targetHeightInPixels == 0) {
					targetHeightInPixels = CalculateTargetHeightInPixels();
				}
				// This is the root scale that makes the 2-unit content targetHeightInPixels tall.
				// For example, a 600 pixel target on a 1200 pixel high screen gives 600 / (1 ×
				// 1200) = 0.5.
				float requestedRelativeScale = targetHeightInPixels / (scaleContainerDimensions.y / 2 * Screen.height);

				root.localScale = new Vector3( requestedRelativeScale, requestedRelativeScale, 1 );

				// The content spans plus or minus the scale around its centre, so placing the
				// centre at 1 minus the scale keeps its top edge at y = 1.
				root.localPosition = new Vector3(root.localPosition.x, 1 - requestedRelativeScale, root.localPosition.z);

				// Converts the unused top pixels to units using the same ratio of 2 units per
				// screen height.
				root.position = root.position - new Vector3(0, nonUsePixelsTop / Screen.height * 2, 0);

				float ps = LayoutSettings.Instance.gameIntroLayoutTopMargin;
				// The top margin is a fraction of the 2-unit height, hence the doubling.
				float hop = ps * 2;
				root.position = root.position - new Vector3(0, hop, 0);
			}
		}
	}

	/// <summary>
	/// Computes a scale-down factor for each screen side against the other, multiplies each by the
	/// opposite side, and keeps the smaller result.
	/// </summary>
	private float CalculateTargetHeightInPixels() {
		float minDimension = Mathf.Min( Screen.width, Screen.height );
		float maxDimension = Mathf.Max( Screen.width, Screen.height );

		// not choose min, because vis elements may be near-square
		float scaleDownForMaxDimension = CalculateScaleDownForScreenDimension(maxDimension, minDimension);
		float scaleDownForMinDimension = CalculateScaleDownForScreenDimension(minDimension, maxDimension);

		float resultingRadiusInMaxDimension = minDimension * scaleDownForMaxDimension;
		float resultingRadiusInMinDimension = maxDimension * scaleDownForMinDimension;

		float res = Mathf.Min(resultingRadiusInMinDimension, resultingRadiusInMaxDimension);
		return res;

	}

	/// <summary>
	/// Limits width to MaxWidthPercentage of the smaller side. Limits height to that side minus the
	/// unused top pixels, reduced by both margin fractions. Returns the smaller of the two ratios,
	/// which shrinks by width over height in portrait. Example: width 1000, height 600, percentage
	/// 0.8, no margins: min(480/1000, 600/600) = 0.48.
	/// </summary>
	private float CalculateScaleDownForScreenDimension(float width, float height) {
		float dimensionFromHeightPerspective = Mathf.Min(width, height);
		float maxSizeMargin = dimensionFromHeightPerspective * VisualizerSettings.Instance.MaxWidthPercentage;
		float maxVerticalSpace = dimensionFromHeightPerspective - this.nonUsePixelsTop;
		maxVerticalSpace *= 1f - LayoutSettings.Instance.gameIntroLayoutTopMargin - LayoutSettings.Instance.gameIntroLayoutBottomMargin;
		float requestedRelativeScale = Mathf.Min(maxSizeMargin / width, maxVerticalSpace / height);
		if( height > width ) {		// when in portrait mode; reduce the margins
			requestedRelativeScale = requestedRelativeScale * width / height;
		}
		return requestedRelativeScale;
	}

	public override data.categories.CategoryType GetCategoryType() {
		return data.categories.CategoryType.woordSoort;
	}

	/// <summary>
	/// Subtracting the counts sorts larger groups first; list sizes are too small to overflow the
	/// subtraction.
	/// </summary>
	private class SortByCount : IComparer<KeyValuePair<WoordSoort, List<int>>> {
		int IComparer<KeyValuePair<WoordSoort, List<int>>>.Compare(KeyValuePair<WoordSoort, List<int>> kv0, KeyValuePair<WoordSoort, List<int>> kv1) {
			return kv1.Value.Count - kv0.Value.Count;
		}
	}
}
