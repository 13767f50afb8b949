/*
 * Switches the app between the level-select menu, the intro screen, the regular puzzle game and
 * the player's own poem editor by toggling panels and singleton views such as TopMenuBarView,
 * schatkistController and GameViewController. Start uses the first poem's progress to decide
 * whether to show the intro screen or skip it. ChangeMainMenu and BackToMain return to the menu
 * and rerun checkPrivileges, which unlocks poem buttons three at a time, shows the matching
 * background and scrolls the menu when a new section opens. StartGame and startMyPoem store the
 * chosen LevelProgress in appProgress, and the two modes are told apart by playingMyPoem.
 */
using UnityEngine;
using System.Collections;
using data;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManagerZaldetor : MonoBehaviour {

    public static GameManagerZaldetor Instance { get; private set; }

    public MainMenuScroller mainMenuScroller;

    public GameObject backgroundFade;

    public GameObject introScreen;

    /// <summary>
    /// Recounted from 1 by checkPrivileges, and also used there as the index of the single active
    /// entry in backgrounds.
    /// </summary>
    public int sectionCompleted = 1;

    public GedichtSelectButtonController gedichtSelectButtonController;

    public GameObject knoppen;

    public AppProgress appProgress;

    public GameObject mainMenu;
    public GameObject introSlideshow;

    /// <summary>
    /// Poem buttons in menu order; checkPrivileges treats indices 0, 3, 6 and so on as section
    /// boundaries.
    /// </summary>
    public GedichtKnopController[] gedichtKnoppen;

    private IntroScreenController introScreenController;

    public GameObject[] backgrounds;

    public MyPoem myPoem;

    public bool playingMyPoem;

    // Use this for initialization	
    public GameManagerZaldetor() {
        Instance = this;
    }

    void Awake() {
        
    }

    public PopUpController popUpController;

    /// <summary>
    /// Hands each word and its type name to myPoem.createWord, passing true only for the last word
    /// so the receiver knows the batch is complete; an empty list creates nothing.
    /// </summary>
    public void AddWords(List<WordVO> poemVOs) {

        for (int i = 0; i < poemVOs.Count; i++) {
            WordVO vo = poemVOs[i];
            myPoem.createWord(vo.Word, vo.wordType.ToString(), i == poemVOs.Count-1);
        }
    }

    public void CallbackTap() {
       
    }

	// Use this for initialization
	void Start () {
        // GameObject.Find only returns active objects, so both named buttons must be active when
        // Start runs.
        GameObject firstMenuButton = GameObject.Find("Gedicht 1");
        GameObject nextMenuButton = GameObject.Find("next");
        // A completed first poem means the intro was already played, so it is ended at once;
        // otherwise the intro screen is shown and the poem buttons stay hidden until
        // ChangeMainMenu reveals them.
        if (firstMenuButton.GetComponent<GedichtKnopController>().levelProgress.isCompleted()) {
            knoppen.SetActive(false);
            nextMenuButton.SetActive(false);
            IntroScreenController theController = introScreen.GetComponent<IntroScreenController>();
            theController.EndIntroScreen();
        } else {
            knoppen.SetActive(false);
            nextMenuButton.SetActive(true);

            introScreen.SetActive(true);
            introScreenController = introScreen.GetComponent<IntroScreenController>();
            introScreenController.introActive = true;
        }

        setTotalScoreInMenu();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void getMyPoemWords(int level) {
    }

    private void setTotalScoreInMenu(){
        TopMenuBarView.Instance.TotalScoreText.text = string.Format("{0}", 
            AppProgress.Instance.GetTotalScore());
    }

    /// <summary>
    /// Must be started as a coroutine; it waits delay seconds (0.2 by default) before rebuilding
    /// the menu state.
    /// </summary>
    public IEnumerator ChangeMainMenu(float delay = .2f){
        yield return new WaitForSeconds(delay);
        mainMenuScroller.activeScrollListener();
        checkPrivileges();
        knoppen.SetActive(true);
        introScreen.SetActive(false);
        TopMenuBarView.Instance.SetToLevelSelectMode();

        // Resets the treasure chest image to fully opaque white.
        schatkistController.Instance.GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
    }

    /// <summary>
    /// Loads the saved poem first so the word count reflects disk. With no words yet, it shows a
    /// Dutch or German popup and stays in the menu; otherwise it opens the editor with the
    /// multiplier hidden, save and reset visible, the custom title restored and the score hidden.
    /// </summary>
    public void startMyPoem(LevelProgress levelProgress) {
        myPoem.LoadFromDisk();
        if (myPoem.myPoemData.myWords.Count == 0) {
            if (Instance.GetComponent<LanguageManager>().currentLanguage == Language.Dutch) {
                Instance.popUpController.changeTexts("Oeps!", "Je woordenschatkist is nog leeg. Je verdient woorden door levels uit te spelen. Hiermee kun je zelf gedichten maken.", "Ok");
            } else {
                Instance.popUpController.changeTexts("Oje!", "Deine Wortschatzkiste ist noch leer. Du verdienst Wörter, indem du Levels ausspielst. Hiermit kannst du selbst Gedichte machen.", "Ok");
            }
            popUpController.showPopup();
        } else {
            playingMyPoem = true;
            HamburgerController.Instance.makeBack();            
            gameObject.GetComponent<MyPoem>().mulitplierContainer.SetActive(false);
            gameObject.GetComponent<MyPoem>().saveButton.SetActive(true);
            gameObject.GetComponent<MyPoem>().resetButton.SetActive(true);
            myPoem.MyPoemTitleObj.SetActive(true);
            myPoem.PoemTitleObj.SetActive(false);
            myPoem.MyPoemTitleObj.GetChildByName("InputField").GetComponent<InputField>().text = myPoem.LoadCustomTitle();
            appProgress.currentLevelProgress = levelProgress;
            mainMenu.SetActive(false);
            schatkistController.Instance.setClickable(false);
            GameViewController.Instance.gameObject.SetActive(true);
            TopMenuBarView.Instance.SetToGameMode();

            introSlideshow.SetActive(false);
            PoemToContainers.Instance.buildCompletedPoems();

            TopMenuBarView.Instance.hideScore();
            // SpriteState is a struct, so the button's state is copied, changed and assigned back;
            // changing only the copy would leave the button unchanged.
            SpriteState sprState = new SpriteState();
            sprState = schatkistController.Instance.GetComponent<Button>().spriteState;
            sprState.disabledSprite = schatkistController.Instance.schatkistOpen;
            schatkistController.Instance.GetComponent<Button>().spriteState = sprState;
            SaveScreen.Instance.active = true;
            
        }
    }

    /// <summary>
    /// Mirrors startMyPoem for a regular puzzle: the editor controls are hidden, the score is shown
    /// and the chest's disabled sprite is the closed chest.
    /// </summary>
    public void StartGame(int level, LevelProgress levelProgress) {
        playingMyPoem = false;
        gameObject.GetComponent<MyPoem>().mulitplierContainer.SetActive(true);
        gameObject.GetComponent<MyPoem>().saveButton.SetActive(false);
        gameObject.GetComponent<MyPoem>().resetButton.SetActive(false);
        myPoem.MyPoemTitleObj.SetActive(false);
        myPoem.PoemTitleObj.SetActive(true);
        appProgress.currentLevelProgress = levelProgress;
        UserActionLogger.Instance.Stats_PuzzleStarted();
        mainMenu.SetActive(false);
        schatkistController.Instance.setClickable(false);
        GameViewController.Instance.gameObject.SetActive(true);
        TopMenuBarView.Instance.SetToGameMode();

        TopMenuBarView.Instance.showScore();
        SpriteState sprState = new SpriteState();
        sprState = schatkistController.Instance.GetComponent<Button>().spriteState;
        sprState.disabledSprite = schatkistController.Instance.schatkistClosed;
        schatkistController.Instance.GetComponent<Button>().spriteState = sprState;

        // Only level 0 plays the intro slideshow, reset to its first slide before being shown.
        if (level == 0) {
            introSlideshow.GetComponent<IntroSlideshowController>().currentSlide = 0;
            introSlideshow.GetComponent<IntroSlideshowController>().SetSlide();
            introSlideshow.SetActive(true);
        } else {
            introSlideshow.SetActive(false);
        }
    }

    public void BackToMain(){
        // Ignored while two or more fingers are on the screen.
        if (Input.touchCount < 2){
            GameViewController.Instance.hideBacktohome();
            GameViewController.SetActive(false);
            mainMenu.SetActive(true);
            checkPrivileges();
            schatkistController.Instance.setClickable(true);
            TopMenuBarView.Instance.SetToLevelSelectMode();

            // Each direct child of knoppen is expected to carry a GedichtKnopController so its
            // score and stars can be refreshed.
            foreach (Transform child in knoppen.transform) {
                GedichtKnopController knopController = child.GetComponent<GedichtKnopController>() as GedichtKnopController;
                knopController.updateScore();
                knopController.updateStars();
            }
        }
    }

    /// <summary>
    /// Walks the buttons in order. Completing button 0 and each later boundary button, with no
    /// unfinished button before it, raises sectionCompleted and shows
    /// backgrounds[sectionCompleted]. After the first boundary that follows an unfinished button,
    /// every later button is locked. Example with nine buttons, 0 to 3 completed and 4 not: i=0
    /// gives 2, i=3 gives 3, i=4 marks a gap, i=6 sets the lock, so buttons 7 and 8 become inactive
    /// and sectionCompleted ends at 3.
    /// </summary>
    public void checkPrivileges() {
        int oldsection = sectionCompleted;
        sectionCompleted = 1;
        bool sectionShouldBeCompleted = false;
        bool shouldDesactivateRest = false;
        for (int i = 0; i < gedichtKnoppen.Length; i++) {
            GedichtKnopController knop = gedichtKnoppen[i];
            // Every button is re-enabled first so that locks from an earlier run are re-evaluated
            // rather than kept.
            knop.makeActive();
            if (shouldDesactivateRest) {
                knop.makeInactive();
            }
            if (!knop.levelProgress.isCompleted()) {
                sectionShouldBeCompleted = true;
            }
            if ((i % 3 == 0) && (!sectionShouldBeCompleted)) {
                sectionCompleted++;
                for (int j = 0; j < backgrounds.Length; j++) {
                    if (j != sectionCompleted) {
                        backgrounds[j].SetActive(false);
                    } else {
                        backgrounds[j].SetActive(true);

                    }
                }
            } else {
                // If the very first button is unfinished, no section counts, and background 1 is
                // shown alone.
                if (i == 0) {
                    backgrounds[0].SetActive(false);
                    for (int j = 2; j < backgrounds.Length; j++) {
                        backgrounds[j].SetActive(false);

                    }
                    backgrounds[1].SetActive(true);
                }
            }
            if ((i % 3 == 0) && sectionShouldBeCompleted) {
                shouldDesactivateRest = true;
            }
        }
        Debug.Log(sectionCompleted);
        Debug.Log(oldsection);
        Debug.Log(sectionCompleted>oldsection);
        Debug.Log("-----");
        // The menu scrolls only when the section count grew since the last run, to a fixed
        // position for sections 2 to 5; any other value does not scroll.
        if (sectionCompleted > oldsection) {
            if (sectionCompleted == 2) {
                mainMenuScroller.scrollABit(0.968f);
            }
            else if (sectionCompleted == 3) {
                mainMenuScroller.scrollABit(0.667f);
            }
            else if (sectionCompleted == 4) {
                mainMenuScroller.scrollABit(0.360f);
            }
            else if (sectionCompleted == 5) {
                mainMenuScroller.scrollABit(0f);
            }
        }
        
    }

    public void catchScroll(Vector2 v) {
    }

}
