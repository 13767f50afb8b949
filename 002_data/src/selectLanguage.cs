/*
 * Handles the language-selection screen. Awake uses PlayerPrefs flags to decide whether to show it
 * or skip straight to the menu scene. A chosen language is stored, and the loading text is shown.
 * The buttons then fade out while the text fades in, and after 0.8 s the menu scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectLanguage : MonoBehaviour {
	public GameObject[] buttons;

	public GameObject loadingContainer;

	public void SetLanguage()
	{
		PlayerPrefs.SetInt("Score", 20);
	}

	void Awake()
	{
		// Missing PlayerPrefs keys read as 0. On the first launch the flag is set and the screen
		// stays. On later launches the screen is skipped, unless wantToSelectLang was set, in
		// which case it is cleared and the screen shows once.
		if(PlayerPrefs.GetInt("firstPlay") == 0 && PlayerPrefs.GetInt("wantToSelectLang") == 0)
		{
			PlayerPrefs.SetInt("firstPlay", 1);
		}
		else if(PlayerPrefs.GetInt("wantToSelectLang") == 0)
		{
			SceneManager.LoadScene("SnelMenuZonderViz");
		}
		else
		{
			PlayerPrefs.SetInt("wantToSelectLang", 0);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}	
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetLanguage(string langString)
	{
		// Any value other than "german" is stored as "dutch".
		if(langString == "dutch") {
			PlayerPrefs.SetString("lang", "dutch");
		}
		else if(langString == "german") {
			PlayerPrefs.SetString("lang", "german");
		}	
		else {
			PlayerPrefs.SetString("lang", "dutch");
		}

		loadingContainer.SetActive(true);

		startLoadingProgress();

		StartCoroutine(fadeOut());
	}

	void startLoadingProgress()
	{
	}

	IEnumerator fadeOut()
	{
		// Set the loading text.
		if(PlayerPrefs.GetString("lang") == "dutch") {
			loadingContainer.GetComponent<Text>().text = "Aan het laden...";
		}
		else {
			loadingContainer.GetComponent<Text>().text = "Laden...";
		}

		iTween.ValueTo (this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.8, "easetype", iTween.EaseType.easeInOutQuint, "onupdate", "crossFade"));

		// The wait matches the 0.8 s tween, so the scene loads once the fade ends.
		yield return new WaitForSeconds(0.8f);

		SceneManager.LoadScene("SnelMenuZonderViz");
	}

	void crossFade(float a)
	{
		// Buttons
		foreach (GameObject button in buttons) 
		{
			// Buttons take alpha a and the text takes 1 - a. For example, a = 0.25 gives buttons
			// 25% and text 75%. With an empty buttons array, the text colour is never set.
			button.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, a);

			// Loading text
			loadingContainer.GetComponent<Text> ().color = new Color (1.0f, 1.0f, 1.0f, 1 - a);
		}

	}
}
