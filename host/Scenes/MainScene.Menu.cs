// Scene "SnelMenuZonderViz", the menu screens: the scrolling world with the poem buttons (knoppen),
// the intro story, the poem list and level intro of WorldMenuNavigator, the treasure chest, the
// hamburger menu, colofon, popup and the info screen with the poet pages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public partial class MainScene
    {
        /// <summary>
        /// Root of the scrolling main menu; BuildWorld creates it and parents the backgrounds, the
        /// poem buttons and the menu controller under it.
        /// </summary>
        RectTransform world;
        /// <summary>
        /// BuildIntro reads worldScroller.gameObject and BuildPoemSelect hands worldScroller to its
        /// view, so BuildWorld has to run before both; otherwise BuildIntro throws a
        /// NullReferenceException and the poem list gets a null scroller.
        /// </summary>
        MainMenuScroller worldScroller;
        /// <summary>
        /// Filled by BuildWorld with five entries, where entry i is the world picture for progress
        /// state i.
        /// </summary>
        readonly List<GameObject> worldBackgrounds = new List<GameObject>();
        RectTransform knoppen;
        /// <summary>
        /// One controller per entry of levels, in the same order; entry 0 becomes menu.firstKnop.
        /// </summary>
        readonly List<GedichtKnopController> poemButtons = new List<GedichtKnopController>();
        RectTransform introScreen;
        IntroScreenController intro;
        GameIntroView levelIntro;
        HamburgerController hamburger;
        ColofonController colofon;
        PopUpController popUp;
        InfoScreenView infoScreen;

        /// <summary>
        /// Height of one screen in canvas units; the scrolling world content is ScreenH *
        /// WorldScreens = 1920 * 4 = 7680 units tall.
        /// </summary>
        const float ScreenH = 1920f;
        const int WorldScreens = 4;

        // ---------------------------------------------------------------- the world (main menu)

        void BuildWorld()
        {
            // The world is parented straight to the canvas and gets a Dark image behind everything
            // else in it.
            world = Ui("Wereld", canvas);
            world.Image(Dark, false);

            RectTransform background = Ui("Achtergrond", world);
            background.Image(new Color(0.2f, 0.25f, 0.35f, 1f), true);
            // Content band height is 7680, four screens, which the ScrollRect below scrolls over.
            RectTransform content = Ui("Inhoud", background).Band(1, ScreenH * WorldScreens);
            // The ScrollRect over content is stored on MainMenuScroller; BuildIntro and
            // BuildPoemSelect both reach the world through that component.
            var scroll = background.Scroll<ScrollRect>(content, false, true);
            worldScroller = background.Add<MainMenuScroller>();
            worldScroller.scroller = scroll;

            // One picture of the world per progress state; checkPrivileges keeps one active.
            for (int i = 0; i < 5; i++)
            {
                // Tints step with i: picture 0 gets (0.2, 0.3, 0.4) and picture 4 gets (0.68, 0.7,
                // 0.4); the sprite is looked up as "wereld_0" to "wereld_4".
                RectTransform rt = Ui("Wereld " + i, content);
                rt.Image(new Color(0.2f + 0.12f * i, 0.3f + 0.1f * i, 0.4f, 1f), false, Sprite("wereld_" + i));
                worldBackgrounds.Add(rt.gameObject);
            }

            // The poem buttons stand at the bottom of the world, where the intro story ends.
            knoppen = Ui("knoppen", content).Band(0, ScreenH);
            // The KnoppenController sits on the button container, while the
            // GedichtenMenuController below sits on the world root.
            knoppen.Add<KnoppenController>();
            // The menu controller is given the button container and the scroll content, and each
            // poem button gets a reference back to it.
            var menu = world.Add<GedichtenMenuController>();
            menu.KnoppenContainer = knoppen.gameObject;
            menu.background = content.gameObject;

            // Buttons are built in levels order, so the list index, the button's id and its level
            // all agree.
            for (int i = 0; i < levels.Count; i++)
                poemButtons.Add(BuildPoemButton(i, levels[i], menu));
            // With an empty levels list there is no first button and firstKnop is left null.
            menu.firstKnop = poemButtons.Count > 0 ? poemButtons[0].gameObject : null;
        }

        /// <summary>
        /// Lays the buttons out in a zigzag: the x offset is -60 for even and 60 for odd indexes,
        /// and the y offset is 420 + 250 * index, so indexes 0, 1, 2 sit at (-60, 420), (60, 670),
        /// (-60, 920); being 220 high, consecutive buttons leave a 30-unit gap.
        /// </summary>
        GedichtKnopController BuildPoemButton(int index, LevelProgress level, GedichtenMenuController menu)
        {
            RectTransform rt = Ui("Gedicht " + (index + 1), knoppen).Box(0.5f, 0, (index % 2 == 0 ? -60 : 60), 420 + 250 * index, 900, 220);
            // The Button component is kept on knop.button; the controller is added to the same
            // object.
            Button button = rt.AsButton(Color.white);
            var knop = rt.Add<GedichtKnopController>();

            RectTransform bg = Ui("Achtergrond", rt);
            bg.Image(new Color(0.95f, 0.92f, 0.85f, 1f), false);
            // This text container is both the target of TextParallaxController and
            // knop.textContainer, so title and author move together.
            RectTransform texts = Ui("Teksten", rt).Fill(40, 60, 200, 20);
            Text title = Ui("Titel", texts).Fill(0, 60, 0, 0).Text("", 56, TextAnchor.MiddleLeft, Color.black);
            Text author = Ui("Auteur", texts).Band(0, 60).Text("", 36, TextAnchor.LowerLeft, Color.black);
            rt.Add<TextParallaxController>().parallaxRect = texts;
            // Score text is anchored to the top-right corner, 20 units in from both edges.
            Text score = Ui("Score", rt).Box(1, 1, -20, -20, 160, 50).Text("", 30, TextAnchor.UpperRight, Color.black);

            // Star row anchored at the bottom-right, 180 wide, room for three 56-wide stars spaced
            // 60 apart.
            RectTransform starRow = Ui("Sterren", rt).Box(1, 0, -20, 20, 180, 60);
            var stars = new GameObject[3];
            var greyStars = new GameObject[3];
            // For each slot s the grey and the gold star share the same offset s * 60 (0, 60,
            // 120); the gold one is created later, so as a later sibling it draws over the grey
            // one.
            for (int s = 0; s < 3; s++)
            {
                RectTransform grey = Ui("Lege ster " + (s + 1), starRow).Box(0, 0.5f, s * 60, 0, 56, 56);
                grey.Text("☆", 48, TextAnchor.MiddleCenter, Color.gray);
                greyStars[s] = grey.gameObject;
                RectTransform star = Ui("Ster " + (s + 1), starRow).Box(0, 0.5f, s * 60, 0, 56, 56);
                star.Text("★", 48, TextAnchor.MiddleCenter, new Color(1f, 0.8f, 0.1f, 1f));
                stars[s] = star.gameObject;
            }

            // The same poem is parsed in Dutch and in German, and title and writer of both are
            // stored on the controller.
            data.json.Poem nl = poems.Parse(level.poemSupplier.poemID, Language.Dutch);
            data.json.Poem de = poems.Parse(level.poemSupplier.poemID, Language.German);
            // id and level are both the list index, zero-based.
            knop.id = index;
            knop.level = index;
            knop.background = bg.gameObject;
            knop.textContainer = texts.gameObject;
            knop.titleText = title;
            knop.auteurText = author;
            knop.scoreText = score;
            knop.button = button;
            knop.levelProgress = level;
            knop.stars = stars;
            knop.inactiveStars = greyStars;
            knop.NL_title = nl.title;
            knop.NL_auteur = nl.info.writer;
            knop.DE_title = de.title;
            knop.DE_auteur = de.info.writer;
            // The position's y is one-based: index 0 gives (0, 1).
            knop.position = new Vector2(0, index + 1);
            // 0 for even and 1 for odd indexes, the same parity that chooses the -60 or 60 x
            // offset above.
            knop.textOrientation = index % 2;
            knop.gedichtenMenuController = menu;
            return knop;
        }

        // ---------------------------------------------------------------- the intro story

        static readonly string[] DutchCaptions = {
            "Een donkere schaduw valt over de wereld.",
            "Gebruik je fantasie, los de poëziepuzzels op.",
            "En geef de wereld weer kleur.",
        };

        /// <summary>
        /// Builds the intro story; it reads worldScroller, so BuildWorld has to come first.
        /// </summary>
        void BuildIntro()
        {
            introScreen = Ui("Intro", canvas);
            intro = introScreen.Add<IntroScreenController>();

            RectTransform captions = Ui("Teksten", introScreen);
            // The label count follows DutchCaptions, three entries, and scrollPositions is indexed
            // with the same i, so a fourth caption without a fourth scroll position throws
            // IndexOutOfRangeException.
            var labels = new IntroLabelController[DutchCaptions.Length];
            float[] scrollPositions = { 0.3f, 0.65f, 1f };
            for (int i = 0; i < labels.Length; i++)
            {
                // All captions share one centred rectangle; only the active one shows.
                RectTransform rt = Ui("Intro " + (i + 1), captions).Centered(0, 200, 960, 400);
                var label = rt.Add<IntroLabelController>();
                // The caption starts transparent; fadeIn brings its alpha up.
                label.titleColor = new Color(1f, 1f, 1f, 0f);
                label.contentColor = Color.white;
                label.title = Ui("Titel", rt).Text(DutchCaptions[i], 64, TextAnchor.MiddleCenter, label.titleColor);
                // The content text starts empty at size 36, in an 80-high band at the bottom of
                // the caption.
                label.content = Ui("Inhoud", rt).Band(0, 80).Text("", 36);
                // Caption i gets level i and scroll position 0.3, 0.65 or 1 in that order.
                label.level = i;
                label.scrollPos = scrollPositions[i];
                // Every caption starts inactive.
                rt.gameObject.SetActive(false);
                labels[i] = label;
            }

            // A tap anywhere goes on with the story.
            RectTransform next = Ui("next", introScreen);
            // The tap area has a Clear fill; the arrow below is drawn inside it, 200 units up from
            // its bottom centre.
            next.AsButton(Clear, intro.continueIntro);
            RectTransform arrow = Ui("Pijl", next).Box(0.5f, 0, 0, 200, 120, 120);
            arrow.Text("▼", 80);

            RectTransform skip = Ui("Overslaan", introScreen).Box(1, 0, -30, 40, 480, 90);
            // Skipping calls EndIntroScreen directly instead of stepping through continueIntro.
            skip.AsButton(Clear, intro.EndIntroScreen);
            Text skipText = Label("Text", skip, "Verhaal overslaan", 40, TextAnchor.MiddleRight);

            // The world's scroller object, not an Image, is what the intro controller gets as its
            // background.
            intro.backgroundImage = worldScroller.gameObject;
            intro.introLabel = captions.gameObject;
            intro.introLabels = labels;
            intro.skipText = skipText;
            intro.nextIcon = arrow.gameObject;
        }

        // ---------------------------------------------------------------- poem list and level intro (WorldMenuNavigator)

        void BuildPoemSelect()
        {
            // Inset by 160 at one edge, the same Fill as the hamburger menu, colofon and info
            // screen.
            RectTransform rt = Ui("GedichtenLijst", canvas).Fill(0, 0, 0, 160);
            RectTransform list = Ui("Lijst", rt).Band(1, 0);
            list.Layout<VerticalLayoutGroup>(10, 20, TextAnchor.UpperCenter);
            list.Fitter(false, true);
            var scroll = rt.Scroll<ScrollRect>(list, false, true);
            // PoemSelectView is wired to the scroll rect, the list it fills and the world's
            // scroller.
            var view = rt.Add<PoemSelectView>();
            view.scrollRect = scroll;
            view.dichtersList = list;
            view.mainMenuScroller = worldScroller;

            // Three template objects follow, a writer header, a separator line and a poem button,
            // which the view receives as prefabs.
            GameObject writer = EngineLoop.CreatePrefab("Schrijver");
            writer.AddComponent<RectTransform>();
            var writerView = writer.Add<GedichtSchrijverViewController>();
            // The label starts at size 22; phone and tablet font sizes and element heights are
            // separate values stored on the controller.
            writerView.writerText = Label("Text", writer.transform, "", 22);
            writerView.layoutElement = writer.Add<LayoutElement>();
            writerView.phoneFontSize = 36;
            writerView.tabletFontSize = 40;
            writerView.phoneElementHeight = 60;
            writerView.tabletElementHeight = 70;
            view.writerPrefab = writer;

            GameObject line = EngineLoop.CreatePrefab("Lijn");
            line.AddComponent<RectTransform>();
            line.Add<Image>().color = Color.gray;
            view.linePrefab = line;

            GameObject button = EngineLoop.CreatePrefab("GedichtKnop");
            var buttonRect = button.AddComponent<RectTransform>();
            // The button template is 900 by 100 both in sizeDelta and as layout-element minimum
            // height and preferred width, so the vertical layout keeps it that size.
            buttonRect.sizeDelta = new Vector2(900, 100);
            buttonRect.Element(minHeight: 100, preferredWidth: 900);
            var select = button.Add<GedichtSelectButtonController>();
            select.title = Label("Titel", button.transform, "", 40, TextAnchor.MiddleLeft, Color.black);
            select.phoneFontSize = 40;
            select.tabletFontSize = 40;
            select.previewVizImage = Ui("Voorbeeld", button.transform).Box(1, 0.5f, -10, 0, 80, 80).Image(Color.white, false);
            // A method group: on Instantiate the listener is bound to the clone's controller.
            buttonRect.AsButton(Color.white, select.GoToLevelIntro);
            view.poemButtonPrefab = button;

            // The poems grouped by writer, in menu order (dichter0..3).
            var byWriter = levels.GroupBy(l => poems.Parse(l.poemSupplier.poemID, Language.Dutch).info.writer).Select(g => g.ToArray()).ToList();
            while (byWriter.Count < 4) byWriter.Add(new LevelProgress[0]);
            view.dichter0 = byWriter[0];
            view.dichter1 = byWriter[1];
            view.dichter2 = byWriter[2];
            // The fourth slot takes every group from index 3 on, flattened: with six writers,
            // groups 3, 4 and 5 end up together in dichter3.
            view.dichter3 = byWriter.Skip(3).SelectMany(a => a).ToArray();
        }

        /// <summary>
        /// Builds the level intro overlay; it stays inactive until shown.
        /// </summary>
        void BuildLevelIntro()
        {
            RectTransform rt = Ui("Introductie", canvas);
            // A 60%-opaque black full image under the intro panel.
            rt.Image(new Color(0, 0, 0, 0.6f), true);
            levelIntro = rt.Add<GameIntroView>();

            RectTransform info = Ui("Info", rt);
            levelIntro.title = Ui("Titel", info).Centered(0, 300, 1000, 120).Text("", 64);
            levelIntro.writer = Ui("Schrijver", info).Centered(0, 180, 1000, 80).Text("", 40);
            levelIntro.score = Ui("Score", info).Centered(0, 60, 600, 80).Text("", 48);
            // The check mark text's component is kept so both layout sizers can resize it.
            RectTransform check = Ui("Vinkje", info).Centered(0, -60, 100, 100);
            Text checkText = check.Text("✓", 72);
            levelIntro.checkMark = check;

            RectTransform group = Ui("Knoppen", rt).Band(0, 400, 40);
            var layout = group.Layout<VerticalLayoutGroup>(0, 0, TextAnchor.LowerCenter);
            // ButtonSizeController controls the vertical layout of the three buttons with the
            // phone and tablet sizes set below.
            var sizes = group.Add<ButtonSizeController>();
            sizes.buttonGroup = layout;
            // Sizes in this canvas' pixels (1080 wide).
            sizes.phoneDimensions = new Vector2(500, 100);
            sizes.phoneFontSize = 44;
            sizes.phoneSpacing = 20;
            sizes.tabletDimensions = new Vector2(600, 120);
            sizes.tabletFontSize = 52;
            sizes.tabletSpacing = 24;

            // Local helper: every button starts at 500 by 100 with a size-44 label, matching
            // phoneDimensions and phoneFontSize; the label text starts empty and the
            // TextDefinitionUITextController on the button receives the definition.
            PPButton TextButton(string name, TextDefinition definition, params UnityEngine.Events.UnityAction[] onClick)
            {
                RectTransform b = Ui(name, group).Size(500, 100);
                b.Element(minWidth: 500, minHeight: 100);
                // onClick is a params array, so a button can get several listeners, passed in
                // order.
                var pp = b.AsButton<PPButton>(Color.white, onClick);
                pp.m_DisabledSprite = Sprite("knop_uit");
                Label("Text", b, "", 44, TextAnchor.MiddleCenter, Color.black);
                b.Add<TextDefinitionUITextController>().m_TextDefinition = definition;
                return pp;
            }

            // Speel has two listeners, starting the game and logging the puzzle start; only the
            // Luister button is stored on the view.
            TextButton("Speel", TextDefinition.IntroMenuPlay, () => navigator.StartGame(), () => logger.Stats_PuzzleStarted());
            // The lambdas read navigator when clicked, not when built.
            levelIntro.recitePlay = TextButton("Luister", TextDefinition.IntroMenuRecite, () => navigator.ShowPoem());
            TextButton("Menu", TextDefinition.IntroMenuBack, () => navigator.LevelIntro_To_LevelSelect());

            // Two GameIntroLayoutSizeController components go on the same object, identical except
            // for deviceTarget, one for tablet and one for phone.
            foreach (var device in new[] { GameIntroLayoutSizeController.Device.Tablet, GameIntroLayoutSizeController.Device.Phone })
            {
                var sizer = rt.Add<GameIntroLayoutSizeController>();
                sizer.deviceTarget = device;
                sizer.poemInfoAvailableArea = info;
                sizer.writerText = levelIntro.writer;
                sizer.titleText = levelIntro.title;
                sizer.scoreText = levelIntro.score;
                sizer.checkText = checkText;
                sizer.buttonSizeController = sizes;
                sizer.writerFontSize = 40;
                sizer.titleFontSize = 64;
                sizer.scoreFontSize = 48;
                sizer.checkFontSize = 72;
            }
            rt.gameObject.SetActive(false);
        }

        // ---------------------------------------------------------------- treasure chest

        void BuildChest()
        {
            // The chest is anchored at the bottom-right, 420 up and 200 square.
            RectTransform rt = Ui("Schatkist", canvas).Box(1, 0, -30, 420, 200, 200);
            Sprite closed = Sprite("schatkist_dicht"), open = Sprite("schatkist_open");
            // Hidden until the menu opens (GameManagerZaldetor.ChangeMainMenu makes it opaque).
            rt.Image(new Color(1, 1, 1, 0), true, closed);
            // The lambda reads myPoemLevel at click time, so a later change to that field is the
            // level started.
            rt.AsButton(Color.white, () => gameManager.startMyPoem(myPoemLevel));
            var chest = rt.Add<schatkistController>();
            // The chest object is also given to poemToContainers.
            poemToContainers.schatkist = rt.gameObject;
            chest.schatkistClosed = closed;
            chest.schatkistOpen = open;
        }

        // ---------------------------------------------------------------- hamburger menu, colofon, popup

        void BuildHamburger()
        {
            RectTransform rt = Ui("Hamburger", canvas).Box(0, 1, 10, -10, 140, 140);
            rt.Image(Color.white, true, Sprite("hamburger"));
            hamburger = rt.Add<HamburgerController>();
            rt.AsButton(Color.white, hamburger.clicked);
            // Three button sprites in the order hamburger, terug, sluiten.
            hamburger.knopGraphics = new[] { Sprite("hamburger"), Sprite("terug"), Sprite("sluiten") };
            // Each of these arrays has two entries, in the same order as the two colofon sprites
            // in BuildColofon.
            hamburger.colofonButtonTexts = new[] { "Colofon", "Impressum" };
            hamburger.dichtersButtonTexts = new[] { "Dichters", "Dichter" };

            RectTransform menu = Ui("HamburgerMenu", canvas).Fill(0, 0, 0, 160);
            menu.Image(new Color(0.05f, 0.05f, 0.1f, 0.95f), true);
            RectTransform items = Ui("Items", menu).Band(1, 900, -40);
            var itemsLayout = items.Layout<VerticalLayoutGroup>(30, 20, TextAnchor.UpperCenter);
            // With child control off, the layout only positions the items and each keeps the 700
            // by 120 size MenuButton gives it.
            itemsLayout.childControlWidth = itemsLayout.childControlHeight = false;

            // These lambdas read colofon and topBar at click time, so BuildColofon may run after
            // BuildHamburger.
            hamburger.colofonText = MenuButton(items, "Colofon", () => colofon.FadeIn());
            hamburger.dichtersText = MenuButton(items, "Dichters", () => topBar.ToggleInfo());
            // The label is created as "Taal" and then overwritten through the returned Text.
            MenuButton(items, "Taal", hamburger.backToLangSelect).text = "Taal · Sprache";

            // The logo: five quick taps open the easter egg.
            RectTransform logo = Ui("Logo", menu).Box(0.5f, 0, 0, 220, 700, 140);
            // JoepieActivator.Click is the logo's only listener, behind a Clear fill.
            var activator = logo.Add<JoepieActivator>();
            logo.AsButton(Clear, activator.Click);
            Label("Text", logo, "Puzzling Poetry", 64);

            // The version text starts empty and VersionTextController sits on the same object.
            Ui("Versie", menu).Band(0, 80, 60).Text("", 30).Add<VersionTextController>();
            hamburger.menuObject = menu.gameObject;
            // The menu starts hidden; HamburgerController holds it as menuObject.
            menu.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the label, not the button, so callers can change its text later.
        /// </summary>
        static Text MenuButton(RectTransform parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            RectTransform b = Ui(name, parent).Size(700, 120);
            b.AsButton(new Color(1, 1, 1, 0.1f), onClick);
            return Label("Text", b, name, 56);
        }

        void BuildColofon()
        {
            RectTransform rt = Ui("Colofon", canvas).Fill(0, 0, 0, 160);
            colofon = rt.Add<ColofonController>();
            // One transparent material is set on the background image and also given to the
            // controller as bgMat, so both refer to the same instance.
            Material mat = Material("colofon_bg", new Color(1, 1, 1, 0));
            Image bg = Ui("Bg", rt).Image(Color.white, true);
            bg.material = mat;
            colofon.bg = bg.gameObject;
            colofon.bgMat = mat;
            colofon.image = Ui("Afbeelding", rt).Centered(0, 0, 900, 1400).Image(Color.white, false);
            // Two colofon sprites, the Dutch one first.
            colofon.images = new[] { Sprite("colofon_nl"), Sprite("colofon_de") };
            rt.gameObject.SetActive(false);
        }

        void BuildPopUp()
        {
            RectTransform rt = Ui("PopUp", canvas);
            // The same material goes on the dimming overlay and the panel, so a change through
            // popUp.fademat affects both.
            Material mat = Material("popup_fade", new Color(1, 1, 1, 0));
            rt.Image(new Color(0, 0, 0, 0.5f), true).material = mat;
            popUp = rt.Add<PopUpController>();
            popUp.fademat = mat;
            RectTransform panel = Ui("Paneel", rt).Centered(0, 0, 900, 700);
            panel.Image(Color.white, true).material = mat;
            popUp.titleObject = Ui("Titel", panel).Band(1, 120, -40).Text("", 64, TextAnchor.MiddleCenter, Color.black).gameObject;
            popUp.contentObject = Ui("Inhoud", panel).Fill(50, 200, 50, 180).Text("", 40, TextAnchor.UpperLeft, Color.black).gameObject;
            RectTransform ok = Ui("OkKnop", panel).Box(0.5f, 0, 0, 40, 300, 110);
            ok.AsButton(new Color(0.9f, 0.9f, 0.9f, 1f), popUp.closePopup);
            // knopObject is the label inside the OK button, not the button itself.
            popUp.knopObject = Label("Knop", ok, "Ok", 48, TextAnchor.MiddleCenter, Color.black).gameObject;
            rt.gameObject.SetActive(false);
        }

        // ---------------------------------------------------------------- info screen: the poets

        void BuildInfoScreen()
        {
            RectTransform rt = Ui("InfoScherm", canvas).Fill(0, 0, 0, 160);
            rt.Image(new Color(0.97f, 0.96f, 0.93f, 1f), true);
            RectTransform list = Ui("Lijst", rt).Band(1, 0);
            // childControlHeight is on so the list sizes its children's heights.
            list.Layout<VerticalLayoutGroup>(0, 0, TextAnchor.UpperCenter).childControlHeight = true;
            list.Fitter(false, true);
            var scroll = rt.Scroll<ScrollRect>(list, false, true);
            infoScreen = rt.Add<InfoScreenView>();
            infoScreen.scrollRect = scroll;
            // listDutch is given the whole list, which holds the poet pages.
            infoScreen.listDutch = list.gameObject;

            RectTransform poets = Ui("Dichterpaginas", list);
            poets.Layout<VerticalLayoutGroup>(0, 0, TextAnchor.UpperCenter).childControlHeight = true;
            poets.Fitter(false, true);

            // Title row with a HorizontalLayoutGroup, a layout element, a size-135 label and
            // DichterTitleSettings.
            RectTransform title = Ui("Titel", poets);
            title.Add<HorizontalLayoutGroup>();
            title.Element();
            Label("Text", title, "Dichters", 135, TextAnchor.MiddleLeft, Color.black);
            title.Add<DichterTitleSettings>();

            // Pages come out in first-appearance order of writers, the same grouping
            // BuildPoemSelect uses, and every level's Dutch poem is parsed again.
            foreach (var byWriter in levels.GroupBy(l => poems.Parse(l.poemSupplier.poemID, Language.Dutch).info.writer))
                BuildPoetPage(poets, byWriter.Key, byWriter.Select(l => poems.Parse(l.poemSupplier.poemID, Language.Dutch).title));

            // MultiDichterInfoSettings is added after all pages already exist under the container.
            poets.Add<MultiDichterInfoSettings>();
            rt.gameObject.SetActive(false);
        }

        /// <summary>
        /// One page per writer: a photo column, a text column and a DichterInfoSettings filled with
        /// that writer's content.
        /// </summary>
        void BuildPoetPage(RectTransform parent, string writer, IEnumerable<string> titles)
        {
            RectTransform page = Ui("Dichter " + writer, parent);
            page.Element();

            RectTransform left = Ui("Links", page);
            // The photo sprite is looked up by the writer's name as it appears in the poem data.
            RectTransform photo = Ui("Foto", left).Box(0.5f, 1, 0, -30, 570, 570);
            photo.Image(Color.white, false, Sprite("dichter_" + writer));
            // Credit text starts empty and grey, under the 570-high photo.
            Ui("Credits", left).Box(0.5f, 1, 0, -584, 570, 60).Text("", 43, TextAnchor.UpperLeft, Color.gray);

            RectTransform right = Ui("Rechts", page);
            right.Layout<VerticalLayoutGroup>(0, 0, TextAnchor.UpperLeft).childControlHeight = true;
            // Four empty text children in this order, each a layout element with size 72.
            foreach (string name in new[] { "Naam", "Beschrijving", "GedichtenTitel", "Gedichten" })
            {
                RectTransform t = Ui(name, right);
                t.Element();
                t.Text("", 72, TextAnchor.UpperLeft, Color.black);
            }
            // Its Awake finds the columns and texts under it, so it comes after them.
            var info = page.Add<DichterInfoSettings>();
            info.m_ContentPoetName = writer;
            info.m_ContentPoetDescription = writer + " schreef de gedichten van deze pagina voor Puzzling Poetry.";
            info.m_ContentPoemsTitle = "Gedichten";
            // titles is a lazy Select, so the poems are parsed here, when string.Join enumerates
            // it, and joined one per line.
            info.m_ContentPoems = string.Join("\n", titles);
            // The sprite is read back from the photo Image set up above.
            info._poetImage = photo.GetComponent<Image>().sprite;
            info._poetImageCredit = "Foto: Puzzling Poetry";
        }
    }
}
