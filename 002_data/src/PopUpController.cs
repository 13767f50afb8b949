/*
 * A popup with three Text fields that fades in and out by tweening the alpha of a shared material
 * over 0.5 s. showPopup activates the object and fades from 0 to 1, and closePopup fades from 1 to
 * 0. When a fade ends, the object is deactivated only if the alpha reached 0, so after a fade-in
 * it stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpController : MonoBehaviour {
	public string titleText;
	public string contentText;
	public string knopText;

	public GameObject titleObject;
	public GameObject contentObject;
	public GameObject knopObject;
	public Material fademat;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void changeTexts(string tit, string cont, string kno) {
		titleText = tit;
		contentText = cont;
		knopText = kno;

		titleObject.GetComponent<Text>().text = titleText;
		contentObject.GetComponent<Text>().text = contentText;
		knopObject.GetComponent<Text>().text = knopText;
	}
	public string test() {
		return "testReturn";
	}
	/// <summary>
	/// The object is activated before the fade so the tween can run on it.
	/// </summary>
	public void showPopup() {
		this.gameObject.SetActive(true);

		this.tweenFade(0f,1f);
	}

	/// <summary>
	/// The object becomes active at once, while the fade-in waits for delay seconds; until then it
	/// shows whatever alpha the material last had.
	/// </summary>
	public void showPopupDelay(float delay) {
		this.gameObject.SetActive(true);
		StartCoroutine
		(
			showPopupDelayActual(delay)
		);
	}

	private IEnumerator showPopupDelayActual(float delay) {
		yield return new WaitForSeconds(delay);
		this.gameObject.SetActive(true);

		this.tweenFade(0f,1f);
		yield return null;
	}

	/// <summary>
	/// Deactivation waits for checkfadedout at the end of the tween.
	/// </summary>
	public void closePopup() {
		this.tweenFade(1f,0f);
	}
	

	private void tweenFade (float a, float b) {
		iTween.ValueTo( this.gameObject, iTween.Hash
		(
			"from", a, 
			"to",b, 
			"time", 0.5,
			"easetype", iTween.EaseType.easeInOutQuint,
			"onupdate", "fade",
			"oncomplete", "checkfadedout"
		));
	}

	/// <summary>
	/// Setting the colour on the material changes it for every graphic that uses fademat.
	/// </summary>
	private void fade(float a) {
		fademat.color = new Color(1.0f, 1.0f, 1.0f, a);
	}

	/// <summary>
	/// The exact comparison with 0 relies on the tween ending on its target value.
	/// </summary>
	private void checkfadedout()
	{
		if(fademat.color.a == 0) {
			this.gameObject.SetActive(false);
		}
	}
}
