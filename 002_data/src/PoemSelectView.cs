/*
 * Builds the poem select list: Awake destroys whatever children the list container holds, then
 * Start creates one button from poemButtonPrefab for each LevelProgress in dichter0 to dichter3,
 * in that order. Each button is parented under the list, given its LevelProgress and named after
 * the poem title. The controllers are kept in the list returned by getGedichten, and all buttons
 * are deactivated once created, so they stay hidden until activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoemSelectView : MonoBehaviour {
	public static PoemSelectView Instance { get; private set; }

	public ScrollRect scrollRect;
	public RectTransform dichtersList;

	public GameObject writerPrefab;
	public GameObject poemButtonPrefab;
	public GameObject linePrefab;

	public LevelProgress[] dichter0;
	public LevelProgress[] dichter1;
	public LevelProgress[] dichter2;
	public LevelProgress[] dichter3;

	public MainMenuScroller mainMenuScroller;

	private List<GedichtSelectButtonController> gedichtSelectButtonControllers;

	public float tabletLastAndFirstSpacerHeight = 50;
	public float phoneLastAndFirstSpacerHeight = 25;

	public PoemSelectView() {
		Instance = this;
	}

	private void Awake() {
		// Clear the hierarchy
		for (var i = dichtersList.childCount - 1; i >= 0; i--) {
			Destroy(dichtersList.GetChild(i).gameObject);
		}
	}

	private void OnEnable() {
		UpdateVisualisations();
	}

	public void hasChanged() {

		Debug.Log("HAS CHANGED");
	}

	private void Start() {
		// The scroll positions are set before any buttons are added; a vertical position of 0
		// places the view at the bottom.
		scrollRect.normalizedPosition = new Vector2(1, 1);
		scrollRect.verticalNormalizedPosition = 0;

		var dichterList = new[] {dichter0, dichter1, dichter2, dichter3};

		gedichtSelectButtonControllers = new List<GedichtSelectButtonController>();

		for (int i = 0; i < dichterList.Length; i++) {
			var dichter = dichterList[i];

			var start = 0;

			for (int j = start; j < dichter.Length; j++) {
				var levelProgress = dichter[j];

				var currentPoem = levelProgress.poemSupplier.GetPoemVO();

				GameObject poemButtonGameObject = Instantiate(poemButtonPrefab);
				// Passing false keeps the prefab's local layout values instead of preserving its
				// world position.
				poemButtonGameObject.transform.SetParent(dichtersList, false);

				var poemButtonController = poemButtonGameObject.GetComponent<GedichtSelectButtonController>();
				// Assigned right after instantiation, before the button's own Start reads it to
				// show the title.
				poemButtonController.levelProgress = levelProgress;

				poemButtonGameObject.name = currentPoem.Title;

				gedichtSelectButtonControllers.Add(poemButtonGameObject.GetComponent<GedichtSelectButtonController>());
			}
		}

		foreach (var gedicht in gedichtSelectButtonControllers) {
			var gedichtObj = gedicht.getGameobject();
			gedichtObj.SetActive(false);
		}
	}

	public List<GedichtSelectButtonController> getGedichten() {

		return gedichtSelectButtonControllers;
	}

	public void UpdateVisualisations() {
	}
}
