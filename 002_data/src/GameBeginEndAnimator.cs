/*
 * Runs a round's opening and closing animations as a chain of named iTween value tweens, each
 * starting the next from its oncomplete callback. The opening fades in title and writer, reveals
 * words one unique chunk index at a time and fades in the sheet. It then shows the word list, or
 * plays the poem audio in a reading-only build. The closing zooms out, switches solved words to
 * their no-canvas state, fades the sheet away and plays the poem audio. IsAnimatingBeginning and
 * IsPoemReading report the phase.
 */
using data;
using gamesetup;
using UnityEngine;
using UnityEngine.UI;

public class GameBeginEndAnimator : MonoBehaviour
{
	public Text titleText;
	public Text writerText;

	public GameObject poemPanel;
	public Image poemBackground;

	/// <summary>
	/// iTween finds every callback by its method name string, so renaming any method used as a
	/// callback here breaks the chain; the tween names let each stage be stopped before it
	/// restarts.
	/// </summary>
	private const string SHOW_TITLE_TWEEN = "showTitleTween";
	/// <summary>
	/// Shared by the wait, the pause before words appear and both sheet fades, so stopping it by
	/// name cancels whichever of these is running.
	/// </summary>
	private const string CANVAS_TWEEN = "canvasTween";
	private const string WORD_DISSOLVE_TWEEN = "wordDissolveTween";

	public bool IsAnimatingBeginning { get; private set; }

	public bool IsPoemReading { get; private set; }

	public static GameBeginEndAnimator Instance { get; private set; }

	/// <summary>
	/// Indexed by unique chunk index, with null entries skipped; must be set before
	/// StartOfBeginAnimation, which reads its length.
	/// </summary>
	public WordRenderController[] WordRenderControllers
	{
		set
		{
			renderersInPoemByUniqueChunkIndex = value;
		}
	}

	void Awake()
	{
		Instance = this;
		IsPoemReading = false;
	}
	public void StopTweens()
	{
		StopShowTitleTween();
		StopCanvasTween();
		StopWordDissolveTween();
		IsAnimatingBeginning = false;
	}

	public void StartOfBeginAnimation()
	{
		IsAnimatingBeginning = true;
		IsPoemReading = false;
	
		WordListViewController.Instance.Visible = false;

		titleText.SetRGB (TextColors.Instance.titleNoSheet);
		titleText.SetAlpha (0f);
		writerText.SetRGB (TextColors.Instance.writerNoSheet);
		writerText.SetAlpha (0f);

		poemBackground.SetAlpha (0f);
		
		int renderersLength = renderersInPoemByUniqueChunkIndex.Length;

		for(int i=0; i<renderersLength; i++){
			WordRenderController wordRenderController = renderersInPoemByUniqueChunkIndex[i];
			if( wordRenderController != null)
			{
				wordRenderController.SetVisible(false);
			}
		}

		DoShowTitleTween();
		// When the wait completes it calls DoShowTitleTween again, which stops the title tween
		// started just above if it is still running and starts it from zero.
		WaitABit();
	}

	private void WaitABit(){
		iTween.ValueTo(gameObject, iTween.Hash("name", CANVAS_TWEEN, "from", 0, "to", 1, "time", RoundStartAnimationSettings.Instance.BeginDelay, 
			"onupdate", "nullfunc", "oncomplete", "DoShowTitleTween"));
		
		PoemSizeController.Instance.ZoomToFit ();
	}
	/// <summary>
	/// Runs on each update of the wait tween and ignores the value; it re-fits the poem only while
	/// PoemSizeController reports its scale tween inactive.
	/// </summary>
	private void nullfunc(float p){
		if (PoemSizeController.Instance.scaleTweenStatus == PoemSizeController.ScaleTweenStatus.Inactive) {
			PoemSizeController.Instance.ZoomToFit();
		}
	}

	private void DoShowTitleTween()
	{
		StopShowTitleTween();
		iTween.ValueTo(gameObject, iTween.Hash("name", SHOW_TITLE_TWEEN, "from", 0, "to", 1, "delay", RoundStartAnimationSettings.Instance.BeginDelay, 
			"time", RoundStartAnimationSettings.Instance.TitleFadeInTime, 
			"onupdate", "ShowTitleTransition", "oncomplete", "DoCanvasTween"));
	}

	public void ShowTitleTransition(float ip)
	{
		titleText.SetAlpha (ip);
		writerText.SetAlpha (ip);

	}
	
	private void DoCanvasTween()
	{
		iTween.ValueTo(gameObject, iTween.Hash("name", CANVAS_TWEEN, "from", 0, "to", 1, 
			"time", RoundStartAnimationSettings.Instance.BeginDelay, 
			"onupdate", "nofunc", "oncomplete", "AnimateWordsAppearing"));
	}

	/// <summary>
	/// Tweens from 0 to the poem's unique chunk count over WordsAppearTime; each update reveals the
	/// chunks passed since the previous update.
	/// </summary>
	public void AnimateWordsAppearing()
	{
		PoemVO poemVO = AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO();
		int totalChunkCount = poemVO.UniqueChunkCount;

		float dissolveTime = RoundStartAnimationSettings.Instance.WordsAppearTime;

            StopWordDissolveTween();
        lastDissolveEndIndex = 0;
        iTween.StopByName(gameObject, WORD_DISSOLVE_TWEEN);
		iTween.ValueTo(gameObject, iTween.Hash("name", WORD_DISSOLVE_TWEEN, "from", 0, "to", totalChunkCount, 
			"time", dissolveTime, 
			"onupdate", "DissolveWordUpTo", "oncomplete", "EndOfBeginAnimation"));
	}

	private int lastDissolveEndIndex;
	/// <summary>
	/// Reveals chunks from lastDissolveEndIndex up to the truncated tween value, so each chunk is
	/// handled once however uneven the frames are. Example: a previous end of 3 and to = 5.7 reveal
	/// chunks 3 and 4 and store 5.
	/// </summary>
	public void DissolveWordUpTo(float to)
	{
        LevelProgress levelProgress = AppProgress.Instance.currentLevelProgress;
		PoemVO poemVO = levelProgress.poemSupplier.GetPoemVO();

		int from = lastDissolveEndIndex; //inclusive
		int toI = (int) to; //exclusive

		for(int i = from; i<toI; i++)
		{
			ChunkVO chunkVO = poemVO.getChunkVOByUniqueIndex (i);
			WordRenderController wordRenderController = renderersInPoemByUniqueChunkIndex [chunkVO.UniqueChunkIndex];
			if (wordRenderController != null) {

				WordData wordData = wordRenderController.gameObject.GetComponent<WordData> ();
				wordRenderController.SetVisible (true);

				
				// Solved words show no slot image; open slots fade their image in from 0 to 1.
				if( wordData.WordStatus == WordData.Status.WordInPoemCorrect ||
					wordData.WordStatus == WordData.Status.WordInPoemCorrectWithoutCanvas) {
					wordRenderController.SetImageAlpha (0f);
				}
				else if( wordData.WordStatus == WordData.Status.WordIsSlot ) {
					wordRenderController.TweenImageAlpha(0.0f, 1.0f);
				}

            	WordVO wordVO = wordData.WordVO;
				GameProgressData.WordDef wordDef = new GameProgressData.WordDef (wordVO.LineIndex, wordVO.WordIndex, wordVO.Word);
				if (!PoemToContainers.BuildForPoemReadingOnly && levelProgress.IsSolved (wordDef)) {
				}
			}
		}

		lastDissolveEndIndex = toI;
    }

	/// <summary>
	/// Words shown without canvas go back to plain correct before the sheet fades in from 0 to 1
	/// over CanvasFadeInTime.
	/// </summary>
	private void FadeInSheetFull(){

		WordRenderController[] cwrc = PoemToContainers.Instance.WordRenderControllersFromPoem;
		foreach(WordRenderController wordRenderController in cwrc){
			WordData wd = wordRenderController.gameObject.GetComponent<WordData>();

			if(wd.WordStatus == WordData.Status.WordInPoemCorrectWithoutCanvas) {
				wd.WordStatus = WordData.Status.WordInPoemCorrect;
			}
		}

        iTween.StopByName(gameObject, CANVAS_TWEEN);
		iTween.ValueTo (gameObject, iTween.Hash ("name", CANVAS_TWEEN, "from", 0, "to", 1f, "time", RoundStartAnimationSettings.Instance.CanvasFadeInTime,
			"onupdate", "FadePanelAndTitleText", 
			"oncomplete", "BeginAnimationShowWordList"));
	}

	public void EndOfBeginAnimation() {
		FadeInSheetFull ();
	}

	/// <summary>
	/// Final step of the opening; only here are IsAnimatingBeginning cleared and poem UI size
	/// changes handled again.
	/// </summary>
	public void BeginAnimationShowWordList()
	{
		SingleTouchInteractonController.Free ();

		if (!PoemToContainers.BuildForPoemReadingOnly) {
			WordListViewController.Instance.Visible = true;
			PoemSizeController.Instance.ZoomToFitTweened ();
		} else {
			AudioEngine.Instance.PlayCurrentLevelPoemAudio();
		}
		try {
		}
		catch (System.NullReferenceException exc) {
			Debug.LogError (string.Format ("WARNING: no viz ({0})", exc.ToString ().Substring (0, 60) + "..."));
		}
		PoemUISizeChangeHandler.Instance.ignore = false;

		IsAnimatingBeginning = false;
	}


	//END ANIMATION
	public void DoEndAnimation()
	{
		IsPoemReading = true;
		ZoomOutFull();
	}
	private void ZoomOutFull()
	{
		PoemSizeController.Instance.ZoomToFitTweened();

		FadeOutSheetAndShowTextWhite();
	}
	
	
	/// <summary>
	/// Reverse of FadeInSheetFull: the same update callback receives 1 down to 0 after
	/// CanvasFadeOutDelay, onstart changes word states before the first update, and the poem audio
	/// plays at the end.
	/// </summary>
	private void FadeOutSheetAndShowTextWhite()
	{
        iTween.StopByName(gameObject, CANVAS_TWEEN);
		iTween.ValueTo(gameObject, iTween.Hash("name", CANVAS_TWEEN, "from", 1f, "to", 0f, "delay", RoundEndAnimationSettings.Instance.CanvasFadeOutDelay,
			"time", RoundEndAnimationSettings.Instance.CanvasFadeOutTime,
			"onstart", "SetWordsInPoemToWhite", "onupdate", "FadePanelAndTitleText", 
			"oncomplete", "PlayAudioPoem"));
	}

	private void SetWordsInPoemToWhite()
	{
		WordRenderController[] cwrc = PoemToContainers.Instance.WordRenderControllersFromPoem;
		foreach(WordRenderController wordRenderController in cwrc){
			WordData wd = wordRenderController.gameObject.GetComponent<WordData>();
			
			if(wd.WordStatus == WordData.Status.WordInPoemCorrect) {
				wd.WordStatus = WordData.Status.WordInPoemCorrectWithoutCanvas;
			}
		}
	}

	public void PlayAudioPoem()
	{
		AudioEngine.Instance.PlayCurrentLevelPoemAudio();
	}

	/// <summary>
	/// Used by both sheet fades. ip 0 gives the no-sheet colors and a clear background, 1 the sheet
	/// colors and an opaque one, and 0.5 is halfway for each.
	/// </summary>
	public void FadePanelAndTitleText(float ip)
	{
		TextColors tc = TextColors.Instance;
		Color titleColor = Color.Lerp (tc.titleNoSheet, tc.title, ip);
		Color writerColor = Color.Lerp (tc.writerNoSheet, tc.writer, ip);

		titleText.SetRGB (titleColor);
		writerText.SetRGB (writerColor);

		poemBackground.SetAlpha(ip);
	}

	private void StopShowTitleTween()
	{
		iTween.StopByName(gameObject, SHOW_TITLE_TWEEN);
	}

	private void StopCanvasTween()
	{
		iTween.StopByName (gameObject, CANVAS_TWEEN);
	}

	private void StopWordDissolveTween()
	{
		iTween.StopByName (gameObject, WORD_DISSOLVE_TWEEN);
	}


	private WordRenderController[] renderersInPoemByUniqueChunkIndex;
}
