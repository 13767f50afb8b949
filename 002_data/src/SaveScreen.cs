/*
 * Saves a panel as a JPG to the photo album. The save button hides itself, and after the frame
 * ends the panel's screen rectangle is read from its world corners. UiToHide (or each one's "panel
 * type alles" child) and the word slot objects are then hidden, UiToShow is shown, and
 * CaptureAndSave takes the picture. After 0.8 s everything is put back, the button returns and a
 * confirmation popup appears in the current language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveScreen : MonoBehaviour {
	
	/// <summary>
	/// The first instance to wake keeps this; later ones leave it as it is.
	/// </summary>
	public static SaveScreen Instance;

	public GameObject saveButton;
	public GameObject panelToSave;
	public GameObject[] UiToHide;
	public GameObject UiToShow;
	public GameObject PoemSlotsToHide;

	private bool _active;

	/// <summary>
	/// Hiding the button in Awake means a script has to set active to true before it can be used.
	/// </summary>
	void Awake() {
		if (Instance == null) Instance = this;
		active = false;		// turn off button at start
	}

	/// <summary>
	/// Setting the value also shows or hides saveButton, so both always match.
	/// </summary>
	public bool active
	{
		get { return _active; }
		set
		{
			_active = value;
			saveButton.SetActive(_active);
		}
	}

	public void Button_Save()
	{
		Debug.Log("Button_Save()");
		StartCoroutine(GetAndSave());
	}

	private IEnumerator GetAndSave()
	{
		Debug.Log("Get And Save...");
		
		// The button is hidden first so it does not appear in the picture.
		this.active = false;												// hide button

		var panelRect = panelToSave.GetComponent<RectTransform>();
		GetWorldCorners(panelRect);											// just for debugging
		// Waiting for the end of the frame lets rendering finish before the capture.
		yield return new WaitForEndOfFrame();
		CaptureAndSave snapshot = UnityEngine.Object.FindObjectOfType<CaptureAndSave>();
		// Corners come as bottom-left, top-left, top-right, bottom-right. World corners serve as
		// pixel values, which match screen positions on a Screen Space Overlay canvas.
		int x = (int)GetWorldCorners(panelRect)[0].x;											// bottom left
		int y = (int)GetWorldCorners(panelRect)[0].y;											// bottom left
		// Corners (100,200), (100,900) and (700,900) give x 100, y 200, w 600 and h 700.
		int w = (int)(GetWorldCorners(panelRect)[2].x - GetWorldCorners(panelRect)[0].x);		// bottom right - bottom left
		int h = (int)(GetWorldCorners(panelRect)[1].y - GetWorldCorners(panelRect)[0].y);		// top left - bottom right

		// When a hidden object has a "panel type alles" child, only that child is hidden, not the
		// object itself.
		foreach(GameObject go in UiToHide) {
		
			GameObject one = go;
			if(go.GetChildByName("panel type alles") != null) {
				one = go.GetChildByName("panel type alles");
			}
			one.SetActive(false);
		}

		UiToShow.SetActive(true);
		
		// Only direct children named exactly "---- (WordIsSlot)" inside rows named "---- ---- ----
		// ---- ----" are hidden, so empty slots do not appear in the picture.
		foreach(Transform all in this.PoemSlotsToHide.transform) {
			if(all.gameObject.name == "---- ---- ---- ---- ----") {
				foreach (Transform t in all) {
					if(t.gameObject.name == "---- (WordIsSlot)") {
						t.gameObject.SetActive(false);
					}
				}
			}
		}
		// The rectangle was measured before the UI changes above, so it is based on the layout at
		// the end of the frame.
		snapshot.CaptureAndSaveToAlbum(x, y, w, h, ImageType.JPG);		// <<< Do the capture & save of the panel


		// The UI stays in its capture state for 0.8 s before it is restored in reverse.
		yield return new WaitForSeconds(0.8f);
		foreach(GameObject go in UiToHide) {
			GameObject one = go;
			if(go.GetChildByName("panel type alles") != null) {
				one = go.GetChildByName("panel type alles");
			}
			one.SetActive(true);
		}

		UiToShow.SetActive(false);
		foreach(Transform all in this.PoemSlotsToHide.transform) {
			if(all.gameObject.name == "---- ---- ---- ---- ----") {
				foreach (Transform t in all) {
					if(t.gameObject.name == "---- (WordIsSlot)") {
						t.gameObject.SetActive(true);
					}
				}
			}
		}
		active = true;
		// Language 0 gets the NL texts, any other language the DE texts.
		if(GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage == 0) {
			GameManagerZaldetor.Instance.popUpController.changeTexts("Opgeslagen!", "Je gedicht is nu bewaard in je fotogalerij.", "Ok");
		} else {
			GameManagerZaldetor.Instance.popUpController.changeTexts("Gespeichert!", "Dein Gedicht ist jetzt in deiner Fotogalerie aufbewahrt", "Ok");
		}
		GameManagerZaldetor.Instance.popUpController.showPopup();
		
		yield return null;
	}

	Vector3[] GetWorldCorners(RectTransform rt)
	{
		Vector3[] corners = new Vector3[4];
		rt.GetWorldCorners(corners);
		return corners;
	}

}
