/*
 * Switches the app between the poem list, a level intro, the game and a poem-reading mode by
 * enabling and disabling singleton views. It keeps the current step so that Escape performs the
 * matching back action. Each public transition disables the views being left before enabling the
 * next ones. Each private Enable method records the step and sets the top bar mode. Instance is
 * set in the constructor, so the last navigator constructed is the one referenced.
 */
using UnityEngine;

public class WorldMenuNavigator : MonoBehaviour {

	public static WorldMenuNavigator Instance { get; private set; }

	public WorldMenuNavigator() {
		Instance = this;
	}

	public enum NavigationStep {
		LevelSelect,
		LevelIntro,
		Game,
		GamePoemReading,
	}
	/// <summary>
	/// Holds LevelSelect, the first enum value, until a transition sets it; Start only hides the
	/// intro.
	/// </summary>
	private NavigationStep navigationStep;

	void Start() {
		GameIntroView.Instance.Hide();        
	}

	private void EnableLevelSelect() {
		navigationStep = NavigationStep.LevelSelect;
		TopMenuBarView.Instance.SetToLevelSelectMode();

		PoemSelectView.Instance.gameObject.SetActive(true);
	}

	private void DisableLevelSelect() {
		PoemSelectView.Instance.gameObject.SetActive(false);
	}

	private void EnableLevelIntro() {
		navigationStep = NavigationStep.LevelIntro;
		TopMenuBarView.Instance.SetToLevelIntroMode();
		GameIntroView.Instance.Show();

		// The gradients come from the selected poem's word lengths, so currentLevelProgress must
		// already be set, as LevelSelect_To_LevelIntro does.
		ColorsForWoordLengte.Instance.InitGradients( AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO().WordLengths );

		// The intro runs on top of the game view, so entering the intro also enables the game; the
		// step is LevelIntro again afterwards, so Escape goes back to the poem list.
		EnableGame();
		navigationStep = NavigationStep.LevelIntro;
	}

	private void DisableLevelIntro() {
		GameIntroView.Instance.Hide();
	}

	private void EnableGame() {
		navigationStep = NavigationStep.Game;
		PoemToContainers.BuildForPoemReadingOnly = false;
		TopMenuBarView.Instance.SetToGameMode();

		GameViewController.SetActive(true);
		ScoreViewController.Instance.InitializeScore();
	}

	private void DisableGame() {
		GameBeginEndAnimator.Instance.StopTweens();
		GameViewController.SetActive(false);
	}

	private void EnablePoemReading() {
		navigationStep = NavigationStep.GamePoemReading;
		// Poem reading reuses the game view, but with this flag set, its own top bar mode and no
		// score initialization.
		PoemToContainers.BuildForPoemReadingOnly = true;
		TopMenuBarView.Instance.SetToPoemReadingMode();

		GameViewController.SetActive(true);
	}

	public void LevelSelect_To_LevelIntro(LevelProgress levelProgress) {
		DisableLevelSelect();
		AppProgress.Instance.currentLevelProgress = levelProgress;
		EnableLevelIntro();
	}

	private void GameToLevelIntro() {
		DisableGame();
		EnableLevelIntro();
	}

	public void LevelIntro_To_LevelSelect() {
		DisableLevelIntro();
		// The intro enabled the game view under it; the poem list shows without it.
		DisableGame();
		EnableLevelSelect();
	}

	public void GameToLevelSelect() {
		DisableGame();
		EnableLevelSelect();
	}

	public void StartGame() {
		DisableLevelIntro();
		EnableGame();
	}

	public void ShowPoem() {
		DisableLevelIntro();
		DisableGame();
		EnablePoemReading();
	}

	void Back() {
		Debug.Log("Back()");

		switch( navigationStep ) {
			case NavigationStep.LevelSelect:
				// On the poem list, Escape quits unless the info screen is open.
				if( !InfoScreenView.SingletonActive ) {
					Application.Quit();
				}
				break;

			case NavigationStep.LevelIntro:
				LevelIntro_To_LevelSelect();
				break;

			case NavigationStep.Game:
				// During the opening animation Escape returns to the intro; afterwards it opens
				// the pause menu.
				if( GameBeginEndAnimator.Instance.IsAnimatingBeginning ) {
					GameToLevelIntro();
				} else {
					TopMenuBarView.Instance.OpenPauseMenu();
				}
				break;

			case NavigationStep.GamePoemReading:
				if( GameBeginEndAnimator.Instance.IsAnimatingBeginning ) {
					GameToLevelIntro();
				} else {
					TopMenuBarView.Instance.OpenPausePoemReadingMenu();
				}
				break;
		}
	}

	void Update() {
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			Back();
		}
	}
}
