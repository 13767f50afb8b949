/*
 * Controls the top menu bar. On Awake it keeps either the phone or the tablet bar, destroys the
 * other, copies that bar's widgets into properties and then enters level select mode. Each mode
 * setter closes the pause menus, sets the canvas's pixel-perfect flag and shows or hides buttons
 * and score. The pause button then opens the menu that matches the mode. The bar's world bounds
 * are recorded once per orientation from orientation-change callbacks, and the class also opens
 * settings, toggles the info screen and writes the category name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using S = SceneSettings;
using data.categories;

public class TopMenuBarView : MonoBehaviour
{
    public enum Mode
    {
        LevelSelect,
        LevelIntro,
        Game,
        PoemReading
    }

    /// <summary>
    /// Assigned in the constructor rather than in Awake, so it is set as soon as Unity constructs
    /// the object; the last constructed instance wins.
    /// </summary>
    public static TopMenuBarView Instance { get; private set; }

    public TopBarUIComponents topBarTablet;
    public TopBarUIComponents topBarPhone;

    /// <summary>
    /// A default Bounds marks an orientation that has not been measured yet; OnOrientationChange
    /// replaces each one once.
    /// </summary>
    private static Bounds nullBounds = new Bounds();
    private Bounds boundsLandscape = nullBounds;
    private Bounds boundsPortrait = nullBounds;

    /// <summary>
    /// Returns the landscape bounds when width &gt; height, otherwise the portrait bounds, so a
    /// square screen counts as portrait. The value stays at the default until that orientation has
    /// been measured.
    /// </summary>
    public Bounds Bounds
    {
        get
        {
            bool landscapeOrientation = Screen.width > Screen.height;
            return landscapeOrientation ? boundsLandscape : boundsPortrait;
        }
    }

    /// <summary>
    /// Guards the one-time device choice in Awake.
    /// </summary>
    bool mobileModeChosen;

    bool isTablet;
    Canvas canvas;
    TopBarUIComponents uiComponents;

    #region Links
    GameObject TopBar { get; set; }
    public RectTransform BlackBar { get; private set; }
    public Button SettingsButton { get; private set; }
    public Button PauseButton { get; private set; }
    Button InfoButton { get; set; }
    public ScoreLabel scoreTextLabel{ get; private set; }
    public Text ScoreText { get; private set; }
    public ScoreLabel totalScoreTextLabel { get; private set; }
    public Text TotalScoreText { get; private set; }
    Button VisualizerToggleWorld { get; set; }
    public Button VisualizerToggleGame { get; private set; }
    public Button MainMenuController { get; private set; }
    public Text WordCategoryTextGame { get; private set; }
    public Text WordCategoryTextWorld { get; private set; }
    #endregion Links

    /// <summary>
    /// Height of the chosen bar's black bar, read once in Awake; AbstractVisualizer copies it as
    /// its unused top margin.
    /// </summary>
    public float Height { get; private set; }

    private Mode mode;
    public Mode CurrentMode { get { return mode; } }

    #region API
    /// <summary>
    /// Instance is set here, so it refers to the most recently constructed bar.
    /// </summary>
    public TopMenuBarView()
    {
        Instance = this;
    }

    void Awake()
    {
        canvas = GetComponentInParent<Canvas>();

        /* Look for mobile and tablet :D */
        if (!mobileModeChosen)
        {
            // The phone/tablet choice, the link copying and the listener registration happen once
            // per component; the mode reset at the end of Awake runs on every Awake.
            mobileModeChosen = true;
            isTablet = AppSettings.Instance.IsTablet;
            if (!isTablet)
            {
                // The unused bar is destroyed and its field cleared, which leaves uiComponents as
                // the only source for the links below.
                Destroy(topBarTablet.gameObject);
                topBarTablet = null;
                uiComponents = topBarPhone;
            }
            else
            {
                Destroy(topBarPhone.gameObject);
                topBarPhone = null;
                uiComponents = topBarTablet;
            }

            BlackBar = uiComponents.blackBar;
            Height = BlackBar.GetHeight();

            SettingsButton = uiComponents.settingsButton;
            PauseButton = uiComponents.pauseButton;
            InfoButton = uiComponents.infoButton;
            scoreTextLabel = uiComponents.scoreTextLabel;
            ScoreText = uiComponents.scoreText;
            totalScoreTextLabel = uiComponents.totalScoreTextLabel;
            TotalScoreText = uiComponents.totalScoreText;
            VisualizerToggleWorld = uiComponents.visualizerInWorldButton;
            VisualizerToggleGame = uiComponents.visualizerInGameButton;
            MainMenuController = uiComponents.MainMenuController;
            WordCategoryTextWorld = uiComponents.wordCategoryTextWorld;
            WordCategoryTextGame = uiComponents.wordCategoryTextGame;

            // Orientation callbacks feed OnOrientationChange, which fills the Bounds cache.
            OrientationChangeDetector.Instance.AddListener(OnOrientationChange);
        }

        // Awake always ends in level select mode, which reads PauseMenuView and
        // PoemReadingMenuView instances, so both must already exist.
        SetToLevelSelectMode();
    }

    void Start()
    {

    }

    public void SetToLevelSelectMode()
    {
        mode = Mode.LevelSelect;

        // Level select is the only mode that turns pixel perfect on; the intro, game and poem
        // reading modes turn it off.
        canvas.pixelPerfect = true;

        // Every mode setter first closes both menus and then sets the widgets for its own mode.
        ClosePauseMenu();

        // Poem reading mode hides these; they come back here.
        SettingsButton.gameObject.SetActive(true);
        InfoButton.gameObject.SetActive(true);
        VisualizerToggleWorld.gameObject.SetActive(true);
        ScoreText.gameObject.SetActive(false);
        scoreTextLabel.hide();
		PauseMenuView.Instance.gameObject.SetActive (false);
    }

    public void SetToLevelIntroMode()
    {
        mode = Mode.LevelIntro;

        canvas.pixelPerfect = false;

        ClosePauseMenu();

        // Intro hides pause and score but leaves the other buttons as the previous mode set them.
        PauseButton.gameObject.SetActive(false);
        ScoreText.gameObject.SetActive(false);
        scoreTextLabel.hide();
		PauseMenuView.Instance.gameObject.SetActive (false);
    }

    public void hideScore()
    {
        ScoreText.gameObject.SetActive(false);
        scoreTextLabel.hide();
    }

    public void showScore()
    {
        ScoreText.gameObject.SetActive(true);
        scoreTextLabel.show();
    }

    public void SetToGameMode()
    {
        mode = Mode.Game;

        canvas.pixelPerfect = false;

        ClosePauseMenu();

        PauseButton.gameObject.SetActive(true);
        SettingsButton.gameObject.SetActive(true);
        InfoButton.gameObject.SetActive(true);
        VisualizerToggleWorld.gameObject.SetActive(true);
        ScoreText.gameObject.SetActive(true);
        scoreTextLabel.show();
        // Entering game mode refreshes the score labels so they match AppProgress at that moment.
        ScoreViewController.Instance.UpdateScoreDisplay();
		PauseMenuView.Instance.gameObject.SetActive (false);
    }

    public void SetToPoemReadingMode()
    {
        mode = Mode.PoemReading;

        canvas.pixelPerfect = false;

        ClosePauseMenu();

        // Poem reading shows pause and the in-game visualizer toggle and hides settings, info,
        // score and the world toggle.
        SettingsButton.gameObject.SetActive(false);
        PauseButton.gameObject.SetActive(true);
        InfoButton.gameObject.SetActive(false);
        ScoreText.gameObject.SetActive(false);
        scoreTextLabel.hide();
        VisualizerToggleWorld.gameObject.SetActive(false);
        VisualizerToggleGame.gameObject.SetActive(true);
		PauseMenuView.Instance.gameObject.SetActive (false);
    }

    public void PauseButtonPressed()
    {
        // Presses are ignored while the single-touch lock is held; in level select and intro modes
        // the press does nothing.
        if (SingleTouchInteractonController.IsBlocked)
        {
            return;
        }

        if (mode == Mode.Game)
        {
            OpenPauseMenu();
        }
        else if (mode == Mode.PoemReading)
        {
            OpenPausePoemReadingMenu();
        }
    }

    public void OpenPauseMenu()
    {
        PauseMenuView.Instance.gameObject.SetActive(true);
    }

    public void OpenPausePoemReadingMenu()
    {
        PoemReadingMenuView.Instance.gameObject.SetActive(true);
    }

    public void ClosePauseMenu()
    {
        // Both menus are closed whichever one is open, so the call also works when neither is
        // open.
        PauseMenuView.Instance.gameObject.SetActive(false);
        PoemReadingMenuView.Instance.gameObject.SetActive(false);
    }

    public void GoSettings()
    {
        // The language choice's screen reads wantToSelectLang (as the hamburger's language button sets it), so the picker opens.
        LanguageSelector.CHOOSE_LANGUAGE = true;
        PlayerPrefs.SetInt("wantToSelectLang", 1);
        SceneManager.LoadScene(SceneSettings.Instance.LanguageSelect);
    }

    public void ToggleInfo()
    {
        // SingletonActive acts as the info screen's on/off flag. Turning it on hides settings, the
        // world toggle and poem selection, and turning it off shows them again.
        if (!InfoScreenView.SingletonActive)
        {
            InfoScreenView.SingletonActive = true;
            SettingsButton.gameObject.SetActive(false);
            VisualizerToggleWorld.gameObject.SetActive(false);
            PoemSelectView.Instance.gameObject.SetActive(false);
        }
        else
        {
            InfoScreenView.SingletonActive = false;
            SettingsButton.gameObject.SetActive(true);
            VisualizerToggleWorld.gameObject.SetActive(true);
            PoemSelectView.Instance.gameObject.SetActive(true);
        }
    }
    public void UpdateCurrentCategoryText()
    {
        CategoryType categoryType = VisualisationSwitchController.Instance.CurrentCategoryType;

        // The game and world labels both get the same dictionary text for the current category.
        WordCategoryTextGame.text = TextDictionary.GetText(categoryType);
        WordCategoryTextWorld.text = TextDictionary.GetText(categoryType);
    }

    public void BackToWorld()
    {
        WorldMenuNavigator.Instance.GameToLevelSelect();
    }

    public void ChangeMainMenu()
    {
        List<GedichtSelectButtonController> gedichten = PoemSelectView.Instance.getGedichten();
        foreach (GedichtSelectButtonController child in gedichten)
        {
            // Flips each poem button's active state, so two calls restore the original state.
            child.gameObject.SetActive(!child.gameObject.activeSelf);
        }
    }

    #endregion API

    #region Implementation

    void OnOrientationChange()
    {
        // Once both orientations have been measured, later changes are ignored. Each orientation's
        // bounds are taken from the black bar the first time that orientation is seen.
        if (boundsLandscape != nullBounds && boundsPortrait != nullBounds)
        {
            return;
        }
        bool landscapeOrientation = Screen.width > Screen.height;
        if (landscapeOrientation)
        {
            boundsLandscape = BlackBar.GetWorldBounds();
        }
        else
        {
            boundsPortrait = BlackBar.GetWorldBounds();
        }
    }

    #endregion Implementation
}
