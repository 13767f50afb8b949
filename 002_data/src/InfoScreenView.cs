/*
 * Runs the info screen: each enable activates the Dutch list, scrolls to the top and makes that
 * list the scroll content. With layoutOptimalisation on, the list's VerticalLayoutGroup and
 * ContentSizeFitter stay disabled except when a rebuild is requested on enable or on an
 * orientation change while active. Update then enables them and LateUpdate of the same frame
 * disables them again. Escape toggles the screen through TopMenuBarView.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreenView : MonoBehaviour {

	private static InfoScreenView instance;

	public bool debugFPS;

	public ScrollRect scrollRect;

	public GameObject listDutch;

	private GameObject[] threeLists;

	private bool rebuildLayouters;

	/// <summary>
	/// Setting the static field here lets SingletonActive show or hide whichever view was
	/// constructed last.
	/// </summary>
	public InfoScreenView() {
		instance = this;
	}

	public static bool SingletonActive {
		get { return instance.gameObject.activeSelf; }
		set { instance.gameObject.SetActive(value); }
	}
		
	private void Awake() {
		if (threeLists == null) {
			threeLists = new GameObject[] {listDutch};
		}
	}

	private void OnEnable() {
		listDutch.SetActive(true);

		ScrollToTop();

		scrollRect.content = listDutch.GetComponent<RectTransform>();

		if (layoutOptimalisation) {
			rebuildLayouters = true;
		}
	}

	private void Start() {
		OrientationChangeDetector.Instance.AddListener(OnOrientationChanged);
	}

	private void Update() {
		if (rebuildLayouters) {
			EnableLayouters();
			rebuildLayouters = false;
			layoutersEnabled = true;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			TopMenuBarView.Instance.ToggleInfo();
		}

		if (debugFPS) {
			float deltaTime = Time.deltaTime;
			float fps = 1.0f / deltaTime;
			Debug.Log(string.Format(" {0:##.##} fps ({1:##.###}ms frametime)", fps, deltaTime));
		}
	}

	public bool layoutOptimalisation = true;

	/// <summary>
	/// Starts true so the first LateUpdate disables the layouters even when no rebuild was
	/// requested.
	/// </summary>
	private bool layoutersEnabled = true;
	private void LateUpdate() {
		if (layoutOptimalisation && layoutersEnabled) {
			DisableLayouters();
			layoutersEnabled = false;
		}
	}

	private void OnOrientationChanged() {
		if (gameObject.activeInHierarchy) {
			ScrollToTop();
			if(layoutOptimalisation) {
				rebuildLayouters = true;
			}
		}
	}

	private void DisableLayouters() {
		foreach (GameObject listObject in threeLists) {
			listObject.GetComponent<VerticalLayoutGroup>().enabled = false;
			listObject.GetComponent<ContentSizeFitter>().enabled = false;
		}
	}

	private void EnableLayouters() {
		foreach (GameObject listObject in threeLists) {
			listObject.GetComponent<VerticalLayoutGroup>().enabled = true;
			listObject.GetComponent<ContentSizeFitter>().enabled = true;
		}
	}

	private void ScrollToTop() {
		scrollRect.normalizedPosition = new Vector2(0f, 1f);
	}
}
