using System;
using data;
using data.categories;
using UnityEngine;
using UnityEngine.UI;

/**
 * Controls the dual visualizations as needed for the transitions.
 */
public class VisualizerDuo : MonoBehaviour {
	//assign these in unity!
	public AbstractBeginToEndVisualizer beginToEndVisualizer;
	
	/// <summary>
	/// These strings name the fade steps; Awake points toFadeOut and toFadeIn at the duo's
	/// visualizer.
	/// </summary>
	private const String FADE_OUT = "fadeOut";
	private const String FADE_IN = "fadeIn";
	
	private AbstractVisualizer toFadeOut;
	private AbstractVisualizer toFadeIn;
	
	private void Awake() {
		toFadeOut = beginToEndVisualizer;
		toFadeIn = beginToEndVisualizer;
	}
	
	public void InitBothFromPoem(PoemVO poemVO) {
		beginToEndVisualizer.InitFromPoem(poemVO);
	}
	public void SetBothInvisible() {
		beginToEndVisualizer.SetAllInvisible();
	}
	public void SetBothInactive() {
		beginToEndVisualizer.gameObject.SetActive(false);
	}
	public void SetBothActive() {
		beginToEndVisualizer.gameObject.SetActive(true);
	}
	/// <summary>
	/// ip goes straight into the alpha, so 0 is fully faded and 1 is opaque.
	/// </summary>
	public void FadeOut(float ip) {
		toFadeOut.SetFadeOutLevel(ip);
	}
	public void FadeOutComplete() {
		toFadeOut.gameObject.SetActive(false);
	}
	public void FadeInStart() {
		toFadeIn.gameObject.SetActive(true);
	}
	public void FadeIn(float ip) {
		toFadeIn.SetFadeOutLevel(ip);
	}
}
