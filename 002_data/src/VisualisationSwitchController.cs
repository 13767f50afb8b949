using System;
using data;
using data.categories;
using UnityEngine;
using Random = UnityEngine.Random;

/**
 * Controls the switch between the visualisations of the category types, cycling through them in order.
 */
public class VisualisationSwitchController : MonoBehaviour {
	//assign these in the editor!
	public GameObject woordSoort;
	public GameObject woordLengte;

	private VisualizerDuo woordSoortVisualizer;
	private VisualizerDuo woordLengteVisualizer;

	private CategoryType currentCategoryType;

	private VisualizerDuo currentVisualizerDuo;
	private VisualizerDuo inactiveVisualizerDuo;

	public static VisualisationSwitchController Instance { get; private set; }

	private AbstractVisualizer[] allVisualizers;
	private AbstractBeginToEndVisualizer[] allBeginToEndVisualizers;

	private CategoryType[] categoryTypes = CreateCategoryTypeArray();
	private int currentCategoryIndex = -1;

	/// <summary>
	/// Enum.GetValues returns the values in ascending numeric order, so the cycle follows the
	/// enum's declared values, wrapping back to the first.
	/// </summary>
	private static CategoryType[] CreateCategoryTypeArray() {
		return (CategoryType[]) Enum.GetValues(typeof(CategoryType));
	}

	public CategoryType CurrentCategoryType {
		get { return currentCategoryType; }
	}

	public AbstractBeginToEndVisualizer[] AllBeginToEndVisualizers {
		get { return allBeginToEndVisualizers; }
	}

	private void Awake() {
		Instance = this;
		// Starts the cycle at woordSoort; currentCategoryType is left at its default value, so the
		// two stay in agreement only if woordSoort is the enum's zero value.
		currentCategoryIndex = Array.IndexOf(categoryTypes, CategoryType.woordSoort);
		woordSoortVisualizer = woordSoort.GetComponent<VisualizerDuo>();
		woordLengteVisualizer = woordLengte.GetComponent<VisualizerDuo>();
		allBeginToEndVisualizers = new AbstractBeginToEndVisualizer[] {
			woordSoortVisualizer.beginToEndVisualizer,
			woordLengteVisualizer.beginToEndVisualizer
		};
		// Must run after both duos are fetched above, or current and inactive would be set to
		// null.
		SetCurrentVisualizerDuoFromCurrentCategoryType();
	}

	private void Start() {
		allVisualizers = new AbstractVisualizer[0];
	}

	public void InitCurrentVisualizersForLevelIntro(PoemVO poemVO) {
		currentVisualizerDuo.InitBothFromPoem(poemVO);
		currentVisualizerDuo.SetBothInvisible();
	}

	public void NextVisualisation() {
		currentCategoryIndex++;
		// Wraps to zero after the last category, so repeated calls cycle endlessly through every
		// enum value.
		currentCategoryIndex %= categoryTypes.Length;
		currentCategoryType = categoryTypes[currentCategoryIndex];

		SetCurrentVisualizerDuoFromCurrentCategoryType();
		
		//Update the buttonbar button text, when on Select Poem or Level Intro screen
		TopMenuBarView.Instance.UpdateCurrentCategoryText();

		// The game view takes priority: when it is active, the menu-bar mode is not consulted.
		if (GameViewController.Instance != null && GameViewController.Instance.gameObject.activeInHierarchy) {
			//switch between visualisations as the current visualisation is first visualised, then animating to zero.
			currentVisualizerDuo.SetBothActive();
			inactiveVisualizerDuo.SetBothInactive();
			//update the game according to the new categoryType that is selected
			GameViewController.Instance.UpdateForCategorySwitch();
		}
		else if (TopMenuBarView.Instance.CurrentMode == TopMenuBarView.Mode.LevelSelect) {
			//update the game according to the new categoryType that is selected
			PoemSelectView.Instance.UpdateVisualisations();
		}
		else if (TopMenuBarView.Instance.CurrentMode == TopMenuBarView.Mode.LevelIntro) {
			// In level intro the visualizer of the category now selected is rebuilt and hidden.
			InitCurrentVisualizersForLevelIntro(AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO());
		}
	}

	public void SetAllInactive() {
	    woordSoortVisualizer.SetBothInactive();
	    woordLengteVisualizer.SetBothInactive();
	}

	/// <summary>
	/// For an enum value without a case, the previous current and inactive duos are kept and only
	/// an error is logged.
	/// </summary>
	private void SetCurrentVisualizerDuoFromCurrentCategoryType() {
		switch (currentCategoryType) {
			case CategoryType.woordSoort:
				currentVisualizerDuo = woordSoortVisualizer;
				inactiveVisualizerDuo = woordLengteVisualizer;
				break;
			case CategoryType.woordLengte:
				currentVisualizerDuo = woordLengteVisualizer;
				inactiveVisualizerDuo = woordSoortVisualizer;
				break;
			default:
				Debug.LogError("Unimplemented category type: " + currentCategoryType);
				break;
		}
	}
}
