// Scene "SnelMenuZonderViz", the game screens: the top bar (phone and tablet), the game view with the
// poem, the word list and their prefabs, score and multiplier, the tutorial slides, the pause and
// reading menus, and the own poem's save screen.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public partial class MainScene
    {
        /// <summary>
        /// topBar is set in BuildTopBar. The bar and menu button lambdas read it only when clicked,
        /// so it has to be built before any click, not before the lambdas are made.
        /// </summary>
        TopMenuBarView topBar;
        RectTransform gameView;
        PoemToContainers poemToContainers;
        RectTransform poemRoot;
        RectTransform poemRows;
        RectTransform wordList;
        RectTransform wordListBackground;
        RectTransform slideshow;
        /// <summary>
        /// These object fields are filled in by BuildGameView and its helpers; BuildSaveScreen and
        /// the myPoem hand-over read them, so those must run after BuildGameView.
        /// </summary>
        GameObject saveButton;
        GameObject resetButton;
        GameObject poemTitle;
        GameObject myPoemTitle;
        GameObject multiplier;
        GameObject watermark;

        /// <summary>
        /// TopBarHeight also places the multiplier just below the bar and sets the menus' top
        /// inset, so changing it moves all three together.
        /// </summary>
        const float TopBarHeight = 160f;
        /// <summary>
        /// WordListHeight sets the height of the list band and places the save and reset buttons
        /// and the watermark just above it.
        /// </summary>
        const float WordListHeight = 360f;

        // ---------------------------------------------------------------- top bar

        void BuildTopBar()
        {
            RectTransform rt = Ui("Bovenbalk", canvas).Band(1, TopBarHeight);
            topBar = rt.Add<TopMenuBarView>();
            // The phone bar fills the 160-unit band at scale 1.
            topBar.topBarPhone = BuildBar(rt, "Telefoon", TopBarHeight, 1f);
            // The tablet bar is 120 high, and all its positions and fonts are scaled by 0.75.
            topBar.topBarTablet = BuildBar(rt, "Tablet", 120f, 0.75f);
        }

        TopBarUIComponents BuildBar(RectTransform parent, string name, float height, float s)
        {
            RectTransform rt = Ui(name, parent);
            var bar = rt.Add<TopBarUIComponents>();
            bar.blackBar = Ui("BlackBar", rt).Band(1, height);
            bar.blackBar.Image(Color.black, false);
            // Fonts follow the scale: 40 on the phone bar, 30 on the tablet bar.
            int font = (int)(40 * s);

            // Each button has its own place: any two of them can show at once.
            Button BarButton(string button, float x, string caption, params UnityEngine.Events.UnityAction[] onClick)
            {
                // Buttons are anchored at the bar's top-left corner and positions are scaled, so
                // the pause button at 980 sits at 735 on the tablet bar.
                RectTransform b = Ui(button, rt).Box(0, 1, x * s, -10 * s, 100 * s, 100 * s);
                Button result = b.AsButton(new Color(1, 1, 1, 0.15f), onClick);
                Label("Text", b, caption, font);
                return result;
            }

            bar.MainMenuController = BarButton("Gedichten", 150, "≡", () => topBar.ChangeMainMenu());
            // The two visualisation buttons get no click listener here, only a
            // VisualisationShowInPoem component each.
            bar.visualizerInWorldButton = BarButton("VisualisatieWereld", 255, "◐");
            bar.visualizerInWorldButton.Add<VisualisationShowInPoem>();
            bar.visualizerInGameButton = BarButton("VisualisatieSpel", 360, "◑");
            bar.visualizerInGameButton.Add<VisualisationShowInPoem>();
            // Each category text sits under its visualisation button, at the same x and 120
            // (scaled) down.
            bar.wordCategoryTextWorld = Ui("CategorieWereld", rt).Box(0, 1, 255 * s, -120 * s, 100 * s, 30 * s).Text("", (int)(24 * s));
            bar.wordCategoryTextGame = Ui("CategorieSpel", rt).Box(0, 1, 360 * s, -120 * s, 100 * s, 30 * s).Text("", (int)(24 * s));

            // Each score label sits 95 (scaled) down, under its score value at the same x.
            bar.scoreTextLabel = ScoreLabel(rt, "ScoreLabel", 465 * s, s, "punten", "Punkte");
            bar.scoreText = Ui("Score", rt).Box(0, 1, 465 * s, -10 * s, 150 * s, 80 * s).Text("0", (int)(56 * s));
            bar.totalScoreTextLabel = ScoreLabel(rt, "TotaalLabel", 620 * s, s, "totaal", "gesamt");
            bar.totalScoreText = Ui("TotaalScore", rt).Box(0, 1, 620 * s, -10 * s, 150 * s, 80 * s).Text("0", (int)(56 * s));

            bar.infoButton = BarButton("Info", 770, "i", () => topBar.ToggleInfo());
            bar.settingsButton = BarButton("Instellingen", 875, "⚙", () => topBar.GoSettings());
            bar.pauseButton = BarButton("Pauze", 980, "II", () => topBar.PauseButtonPressed());
            return bar;
        }

        /// <summary>
        /// Builds a label with a Dutch and a German child Text on top of each other; the ScoreLabel
        /// component holds both objects.
        /// </summary>
        static ScoreLabel ScoreLabel(RectTransform parent, string name, float x, float s, string dutch, string german)
        {
            RectTransform rt = Ui(name, parent).Box(0, 1, x, -95 * s, 150 * s, 40 * s);
            var label = rt.Add<ScoreLabel>();
            label.nlLabel = Label("NL", rt, dutch, (int)(30 * s)).gameObject;
            label.deLabel = Label("DE", rt, german, (int)(30 * s)).gameObject;
            return label;
        }

        // ---------------------------------------------------------------- game view

        void BuildGameView()
        {
            gameView = Ui("Spel", canvas);
            var view = gameView.Add<GameViewController>();
            // The two prompts are given Dutch first, then German.
            view.backToHomeTexts = new[] { "Tik hier om terug te gaan naar het menu", "Tippe hier, um zum Menü zurückzukehren" };

            BuildPoem();
            // Added after the poem's PoemSizeController, so that Start (which measures the poem) runs before
            // PoemToContainers' Start builds and fits it.
            poemToContainers = gameView.Add<PoemToContainers>();
            // The sheet built by BuildPoem is handed to the view as its poem panel.
            view.poemPanel = poemRoot;

            // Siblings later in the hierarchy are drawn above earlier ones, so these layers sit
            // over the poem in this order.
            RectTransform dragLayer = Ui("Sleeplaag", gameView);
            RectTransform holdDrags = Ui("Vasthouden", gameView);
            RectTransform completed = Ui("Voltooide woorden", gameView);
            // The list is built here, before its wordList field is used a few lines down.
            BuildWordList(completed.gameObject);

            // poemToContainers gets this word object, while the list builder receives a separate
            // one from its own WordPrefab call.
            GameObject wordPrefab = WordPrefab();
            poemToContainers.poemRowPrefab = RowPrefab();
            poemToContainers.poemWordPrefab = wordPrefab;
            // Find depends on the child names "Titel" and "Schrijver" given in BuildPoem; renaming
            // either one makes Find return null and the GetComponent call fail.
            poemToContainers.titleText = poemTitle.transform.Find("Titel").GetComponent<Text>();
            poemToContainers.writerText = poemTitle.transform.Find("Schrijver").GetComponent<Text>();
            poemToContainers.targetPoemRowsContainer = poemRows.gameObject;
            poemToContainers.targetDragLayer = dragLayer.gameObject;
            poemToContainers.targetHoldDrags = holdDrags.gameObject;
            poemToContainers.wordList = wordList.gameObject;

            // Its own object: GameViewController's iTween.Stop(gameObject) (the back-to-menu fade) would stop the end animation.
            var animator = Go("Animatie", gameView).Add<GameBeginEndAnimator>();
            animator.titleText = poemToContainers.titleText;
            animator.writerText = poemToContainers.writerText;
            animator.poemPanel = poemRoot.gameObject;
            animator.poemBackground = poemRoot.GetComponent<Image>();

            BuildMultiplier();

            // Anchored bottom-right: the save button's corner is 30 in from the right and 30 above
            // the 360-high list, at y 390.
            RectTransform save = Ui("Opslaan", gameView).Box(1, 0, -30, WordListHeight + 30, 260, 100);
            save.AsButton(Color.white, () => SaveScreen.Instance.Button_Save());
            Label("Text", save, "Opslaan", 44, TextAnchor.MiddleCenter, Color.black);
            saveButton = save.gameObject;
            // The reset button mirrors it at the bottom-left corner.
            RectTransform reset = Ui("Wissen", gameView).Box(0, 0, 30, WordListHeight + 30, 260, 100);
            reset.AsButton(Color.white, () => poemToContainers.RemoveEverythingFromGame());
            Label("Text", reset, "Wissen", 44, TextAnchor.MiddleCenter, Color.black);
            resetButton = reset.gameObject;
            // poemToContainers also receives the reset button as its own-poem reset button.
            poemToContainers.resetMypoemButton = resetButton;

            // The watermark is centred 510 above the bottom edge and starts hidden; SaveScreen
            // gets it as the object to show.
            watermark = Ui("Watermerk", gameView).Box(0.5f, 0, 0, WordListHeight + 150, 800, 60).Text("Puzzling Poetry", 36).gameObject;
            watermark.SetActive(false);

            // The prompt after the last word: a tap goes back to the menu (the hamburger is the back button then).
            RectTransform back = Ui("TerugNaarMenu", gameView);
            // The prompt fills the game view with a Clear image, so a tap anywhere on it counts as
            // the click.
            back.AsButton(Clear, () => hamburger.clicked());
            Ui("Bg", back).Image(new Color(0, 0, 0, 0), false);
            // The prompt's text starts empty and fully transparent.
            Ui("BackToMainText", back).Centered(0, -300, 1000, 200).Text("", 56, TextAnchor.MiddleCenter, new Color(0.7f, 0.7f, 0.7f, 0f));
            view.backToHome = back.gameObject;
            back.gameObject.SetActive(false);

            BuildSlideshow();

            // myPoem is handed the objects it shows or hides, so these lines have to come after
            // BuildPoem and BuildMultiplier have set those fields.
            myPoem.mulitplierContainer = multiplier;
            myPoem.saveButton = saveButton;
            myPoem.resetButton = resetButton;
            myPoem.MyPoemTitleObj = myPoemTitle;
            myPoem.PoemTitleObj = poemTitle;

            // The whole game view starts inactive.
            gameView.gameObject.SetActive(false);
        }

        void BuildPoem()
        {
            // The poem sheet: PoemSizeController scales and moves it, the layout sizes it to its lines.
            poemRoot = Ui("Gedicht", gameView).Centered(0, 100, 1000, 1200);
            poemRoot.Image(new Color(0.98f, 0.97f, 0.93f, 1f), false, Sprite("papier"));
            // Spacing 20 and padding 40; the fitter then sizes the sheet to its children, so 1000
            // by 1200 is only the starting size.
            poemRoot.Layout<VerticalLayoutGroup>(20, 40, TextAnchor.UpperCenter);
            poemRoot.Fitter(true, true);
            poemRoot.Add<PoemSizeController>();
            poemRoot.Add<PoemUISizeChangeHandler>();
            poemRoot.Add<RectTransformTransparencyTweener>();
            poemRoot.Add<PoemScrollController>();

            RectTransform title = Ui("Titelblok", poemRoot);
            title.Layout<VerticalLayoutGroup>(8, 0, TextAnchor.UpperCenter);
            Ui("Titel", title).Text("", 64, TextAnchor.MiddleCenter, Color.black);
            Ui("Schrijver", title).Text("", 40, TextAnchor.MiddleCenter, Color.gray);
            poemTitle = title.gameObject;

            RectTransform mine = Ui("MijnTitel", poemRoot);
            mine.Layout<VerticalLayoutGroup>(0, 0, TextAnchor.UpperCenter);
            RectTransform field = Ui("InputField", mine).Size(800, 90);
            // The LayoutElement minimums keep the field at 800 by 90 inside the vertical layout.
            field.Element(minWidth: 800, minHeight: 90);
            Image fieldImage = field.Image(new Color(1, 1, 1, 0.6f), true);
            Text fieldText = Label("Text", field, "", 56, TextAnchor.MiddleCenter, Color.black);
            var input = field.Add<InputField>();
            input.targetGraphic = fieldImage;
            input.textComponent = fieldText;
            // onEndEdit passes the typed text to myPoem.ChangeCustomTitle.
            input.onEndEdit.AddListener(myPoem.ChangeCustomTitle);
            myPoemTitle = mine.gameObject;
            // The own-poem title block starts hidden, leaving the regular title block in view.
            myPoemTitle.SetActive(false);

            // The rows container starts empty; poemToContainers gets it as its target for poem
            // rows.
            poemRows = Ui("Regels", poemRoot);
            poemRows.Layout<VerticalLayoutGroup>(10, 0, TextAnchor.UpperCenter);
        }

        void BuildWordList(GameObject completedWords)
        {
            // The background is a sibling band of the same height rather than the scroll content,
            // so it stays in place while the words scroll.
            wordListBackground = Ui("Woordenlijst achtergrond", gameView).Band(0, WordListHeight);
            wordListBackground.Image(new Color(0.12f, 0.12f, 0.18f, 1f), false);

            RectTransform viewport = Ui("Woordenlijst", gameView).Band(0, WordListHeight);
            // The word list starts at screen width, then its fitter sets it to the preferred size
            // of its panels.
            wordList = Ui("Woorden", viewport).Box(0, 0, 0, 0, Screen.width, WordListHeight);
            wordList.Image(new Color(0.15f, 0.15f, 0.2f, 1f), false);
            var row = wordList.Add<TweenedHorizontalLayoutGroup>();
            row.spacing = 30;
            row.padding = new RectOffset(20, 20, 20, 20);
            // Panels are aligned to the lower left, and force-expand is switched off so each keeps
            // its own size.
            row.childAlignment = TextAnchor.LowerLeft;
            row.childForceExpandWidth = false;
            row.childForceExpandHeight = false;
            wordList.Fitter(true, true);

            var builder = wordList.Add<MultiRowWordListBuilder>();
            builder.wordTypePanelDualRowPrefab = PanelPrefab();
            builder.wordContainerPrefab = WordPrefab();
            builder.completedWordsContainer = completedWords;
            var listView = wordList.Add<WordListViewController>();
            listView.wordListBackground = wordListBackground;

            // The list scrolls only horizontally, inside the band-shaped viewport.
            viewport.Scroll<StoppableScrollRect>(wordList, true, false);
            viewport.Add<WordListAutoScroller>().wordList = wordList;
        }

        /// <summary>A word of the poem or the list: its coloured box with a "Text" child, sized by its layout.</summary>
        internal static GameObject WordPrefab()
        {
            GameObject prefab = EngineLoop.CreatePrefab("Woord");
            var rt = prefab.AddComponent<RectTransform>();
            // 120 by 70 is only a starting size; the fitter resizes the word to its text.
            rt.sizeDelta = new Vector2(120, 70);
            rt.Image(Color.white, true);
            var layout = rt.Layout<HorizontalLayoutGroup>(0, 0, TextAnchor.MiddleCenter);
            // Padding is 6 on the left and right and 1 on the top and bottom around the text.
            layout.padding = new RectOffset(6, 6, 1, 1);
            rt.Fitter(true, true);
            Label("Text", rt, "", 48, TextAnchor.MiddleCenter, Color.black);
            prefab.Add<WordData>();
            prefab.Add<WordRenderController>().paddingPoem = 2;
            prefab.Add<WordDragger>();
            return prefab;
        }

        static GameObject RowPrefab()
        {
            GameObject prefab = EngineLoop.CreatePrefab("Regel");
            var rt = prefab.AddComponent<RectTransform>();
            rt.Layout<HorizontalLayoutGroup>(0, 0, TextAnchor.MiddleCenter);
            return prefab;
        }

        static GameObject PanelPrefab()
        {
            GameObject prefab = EngineLoop.CreatePrefab("Paneel");
            var rt = prefab.AddComponent<RectTransform>();
            // The panel gets a DualRowHorizontalLayoutGroup with a spacing of 12 both horizontally
            // and vertically.
            var layout = prefab.Add<UI.DualRowHorizontalLayoutGroup>();
            layout.spacingHorizontal = 12;
            layout.spacingVertical = 12;
            layout.childForceExpandWidth = false;
            layout.childForceExpandHeight = false;
            layout.childAlignment = TextAnchor.LowerLeft;
            rt.Fitter(true, true);
            return prefab;
        }

        void BuildMultiplier()
        {
            RectTransform rt = Ui("Vermenigvuldiger", gameView).Band(1, 100, -TopBarHeight - 10);
            var controller = rt.Add<MultiplierController>();
            // Five coins are made; the controller gets them in order, x1 first.
            controller.multiCoins = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // The x is counted from the right edge: i = 4 gives -20 and i = 0 gives -460, so
                // x1 is leftmost and the coins sit 110 apart (100 wide plus a 10 gap).
                RectTransform coin = Ui("Munt " + (i + 1), rt).Box(1, 0.5f, -20 - 110 * (4 - i), 0, 100, 100);
                coin.Image(new Color(1f, 0.8f, 0.2f, 1f), false, Sprite("munt"));
                Label("Text", coin, "x" + (i + 1), 40, TextAnchor.MiddleCenter, Color.black);
                controller.multiCoins[i] = coin.gameObject;
                // Only the x1 coin starts visible.
                coin.gameObject.SetActive(i == 0);
            }
            multiplier = rt.gameObject;
        }

        /// <summary>The point popups fly over everything, so their layer sits on the canvas, above the game.</summary>
        void BuildScoreFX()
        {
            // The layer fills the canvas and is its own ScoreViewController's scoreFXLayer.
            RectTransform layer = Ui("PuntenFX", canvas);
            var score = layer.Add<ScoreViewController>();
            score.scoreFXLayer = layer;

            GameObject prefab = EngineLoop.CreatePrefab("PuntFX");
            var rt = prefab.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(90, 90);
            rt.Image(new Color(0.3f, 0.8f, 0.3f, 1f), false);
            Label("Text", rt, "+1", 44);
            // The AudioSource comes with each popup, next to the three coin clips handed to
            // PointFXController.
            prefab.Add<AudioSource>();
            var fx = prefab.Add<PointFXController>();
            fx.plusColor = new Color(0.3f, 0.8f, 0.3f, 1f);
            fx.minusColor = new Color(0.9f, 0.3f, 0.3f, 1f);
            fx.muntjesGeluiden = new[] { Clip("munt1", 0.4f), Clip("munt2", 0.4f), Clip("munt3", 0.4f) };
            score.pointFXPrefab = prefab;
        }

        // ---------------------------------------------------------------- tutorial slides (poem 0)

        static readonly string[] DutchSlides = {
            "Sleep elk woord naar zijn plek in het gedicht. Een plek toont een * per letter.",
            "Houd een woord vast: de plekken van dezelfde woordsoort lichten op.",
            "Leg goede woorden na elkaar voor een combo: elk woord telt meer punten.",
        };

        /// <summary>
        /// The German slides, index by index the same as the Dutch ones, since slide i of both
        /// languages is built in one pass of the loop.
        /// </summary>
        static readonly string[] GermanSlides = {
            "Ziehe jedes Wort an seine Stelle im Gedicht. Eine Stelle zeigt ein * pro Buchstabe.",
            "Halte ein Wort fest: die Stellen derselben Wortart leuchten auf.",
            "Lege richtige Wörter nacheinander für eine Kombo: jedes Wort zählt mehr Punkte.",
        };

        void BuildSlideshow()
        {
            slideshow = Ui("Uitleg", gameView);
            slideshow.Image(new Color(0, 0, 0, 0.85f), true);
            var controller = slideshow.Add<IntroSlideshowController>();
            RectTransform slides = Ui("Dia's", slideshow);
            controller.slideContainer = slides.gameObject;
            // The slide and dot arrays all hold 3 items, one per slide text.
            controller.NL_slides = new GameObject[3];
            controller.DE_slides = new GameObject[3];
            controller.dots = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                controller.NL_slides[i] = Ui("Dia " + (i + 1), slides).Centered(0, 100, 960, 600).Text(DutchSlides[i], 56).gameObject;
                controller.DE_slides[i] = Ui("Folie " + (i + 1), slides).Centered(0, 100, 960, 600).Text(GermanSlides[i], 56).gameObject;
                // All off: SetSlide switches on the first slide of the language played.
                controller.NL_slides[i].SetActive(false);
                controller.DE_slides[i].SetActive(false);
                // The dots sit at x -60, 0 and 60 from the bottom centre, 450 up.
                RectTransform dot = Ui("Stip " + (i + 1), slideshow).Box(0.5f, 0, (i - 1) * 60, 450, 24, 24);
                dot.Image(Color.white, false);
                controller.dots[i] = dot.gameObject;
            }
            // The Previous and Next buttons sit in the bottom corners, 40 in from the side and 250
            // up.
            RectTransform previous = Ui("Vorige", slideshow).Box(0, 0, 40, 250, 300, 120);
            previous.AsButton(Color.white, controller.GoToPrevious);
            Label("Text", previous, "Vorige", 48, TextAnchor.MiddleCenter, Color.black);
            RectTransform next = Ui("Volgende", slideshow).Box(1, 0, -40, 250, 300, 120);
            next.AsButton(Color.white, controller.GoToNext);
            Label("Text", next, "Volgende", 48, TextAnchor.MiddleCenter, Color.black);
        }

        // ---------------------------------------------------------------- pause and reading menus

        void BuildPauseMenus()
        {
            RectTransform pause = MenuPanel("Pauzemenu");
            pause.Add<PauseMenuView>();
            TextMenuButton(pause, "Hervat", TextDefinition.PauseMenuContinue, () => topBar.ClosePauseMenu());
            // The restart button resets and rebuilds the level first, then closes the menu.
            TextMenuButton(pause, "Herstart", TextDefinition.PauseMenuRestart,
                () => poemToContainers.ResetProgressAndRebuildLevel(), () => topBar.ClosePauseMenu());
            TextMenuButton(pause, "Menu", TextDefinition.PauseMenuBack, BackToMenu);
            pause.gameObject.SetActive(false);

            RectTransform reading = MenuPanel("Leesmenu");
            var view = reading.Add<PoemReadingMenuView>();
            TextMenuButton(reading, "Lees", TextDefinition.PoemReadingMenuContinue, () => topBar.ClosePauseMenu());
            // The view keeps the play and stop buttons, built from the reading menu buttons.
            view.playAudioButton = TextMenuButton(reading, "Start", TextDefinition.PoemReadingMenuPlayAudio, () => AudioEngine.Instance.PlayCurrentLevelPoemAudio());
            view.pauseAudioButton = TextMenuButton(reading, "Stop", TextDefinition.PoemReadingMenuStopAudio, () => AudioEngine.Instance.Stop());
            TextMenuButton(reading, "Menu", TextDefinition.PoemReadingMenuBack, BackToMenu);
            reading.gameObject.SetActive(false);
        }

        /// <summary>The menus' "Menu": back to the poem list (WorldMenuNavigator) and the world menu, the hamburger again.</summary>
        void BackToMenu()
        {
            // The world menu comes back first, then the hamburger icon, and last the game manager
            // returns to the main view.
            topBar.BackToWorld();
            hamburger.makeHamburger();
            gameManager.BackToMain();
        }

        RectTransform MenuPanel(string name)
        {
            // The top inset leaves the top bar uncovered, so its buttons stay reachable while a
            // menu is open.
            RectTransform rt = Ui(name, canvas).Fill(0, 0, 0, TopBarHeight);
            rt.Image(new Color(0, 0, 0, 0.8f), true);
            var layout = rt.Layout<VerticalLayoutGroup>(30, 200, TextAnchor.MiddleCenter);
            // Child control is turned off so the layout places the 600 by 130 buttons without
            // resizing them.
            layout.childControlWidth = layout.childControlHeight = false;
            return rt;
        }

        static Button TextMenuButton(RectTransform parent, string name, TextDefinition definition, params UnityEngine.Events.UnityAction[] onClick)
        {
            RectTransform b = Ui(name, parent).Size(600, 130);
            Button button = b.AsButton(Color.white, onClick);
            // The label starts out as the object's name; the text definition is attached to the
            // same object.
            Label("Text", b, name, 52, TextAnchor.MiddleCenter, Color.black);
            b.Add<TextDefinitionUITextController>().m_TextDefinition = definition;
            return button;
        }

        // ---------------------------------------------------------------- own poem: save as picture

        void BuildSaveScreen()
        {
            // BuildSaveScreen reads fields set in BuildGameView and fails on a null poemRoot if it
            // runs first.
            var save = Go("OpslaanScherm").Add<SaveScreen>();
            save.saveButton = saveButton;
            save.panelToSave = poemRoot.gameObject;
            // The word list, its background and the reset button are listed as the UI to hide; the
            // poem rows are given separately as the slots to hide.
            save.UiToHide = new[] { wordList.gameObject, wordListBackground.gameObject, resetButton };
            save.UiToShow = watermark;
            save.PoemSlotsToHide = poemRows.gameObject;
        }
    }
}
