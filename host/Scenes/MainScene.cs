// Scene "SnelMenuZonderViz" (SceneSettings.MainGame): the game. This part: the settings, the poems and
// their progress, the visualisations, and the GameManagerZaldetor that ties the screens together.
// The screens are in MainScene.Menu.cs and MainScene.Game.cs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public partial class MainScene
    {
        readonly PoemLibrary poems;

        RectTransform canvas;
        GameObject gameManagerObject;
        LanguageManager languageManager;
        MyPoem myPoem;
        AppProgress appProgress;
        GameManagerZaldetor gameManager;
        WorldMenuNavigator navigator;
        UserActionLogger logger;
        readonly List<LevelProgress> levels = new List<LevelProgress>();
        LevelProgress myPoemLevel;

        public MainScene(PoemLibrary poems)
        {
            this.poems = poems;
        }

        /// <summary>Creation order matters: it is the order of Awake and of Start. The settings and the
        /// orientation detector come first (read in other Awakes), AppProgress before the screens (its
        /// Start loads the progress they read), LanguageManager before the poems (their Awake reads the
        /// language), and GameManagerZaldetor last (its Start runs after the intro screen's).</summary>
        public void Build()
        {
            AddSettings(poems);
            Go("OrientationChangeDetector").Add<OrientationChangeDetector>();
            logger = Go("UserActionLogger").Add<UserActionLogger>();
            GameObject capture = Go("CaptureAndSave");
            capture.Add<CaptureAndSave>();
            capture.Add<RefreshGalleryWrapper>();

            appProgress = Go("AppProgress").Add<AppProgress>();
            gameManagerObject = Go("GameManager");
            languageManager = gameManagerObject.Add<LanguageManager>();
            myPoem = gameManagerObject.Add<MyPoem>();
            myPoem.myPoemData = new MyPoem.MyPoemData();
            myPoem.appProgress = appProgress;

            BuildPoems();
            BuildVisualisations();

            canvas = Canvas();
            BuildWorld();
            BuildPoemSelect();
            BuildIntro();
            BuildGameView();
            BuildLevelIntro();
            BuildScoreFX();
            BuildChest();
            BuildTopBar();
            BuildHamburger();
            BuildPauseMenus();
            // The navigator's Update (Escape: quit only while no info screen shows) runs before the info screen's (Escape: close it).
            navigator = Go("WorldMenuNavigator").Add<WorldMenuNavigator>();
            BuildInfoScreen();
            BuildColofon();
            BuildPopUp();
            BuildSaveScreen();

            BuildGameManager();
        }

        // ---------------------------------------------------------------- settings (also used by the other scenes)

        /// <summary>The *Settings singletons and the AudioEngine with a blank recitation per poem and language.</summary>
        public static void AddSettings(PoemLibrary poems)
        {
            GameObject settings = Go("Settings");
            settings.Add<AppSettings>();
            settings.Add<SceneSettings>().EasterEgg = Scenes.EasterEgg;
            settings.Add<LayoutSettings>();
            settings.Add<TextColors>();
            settings.Add<WordRenderSettings>();
            settings.Add<WordListSettings>();
            settings.Add<PointFXSettings>();
            settings.Add<RoundStartAnimationSettings>();
            settings.Add<RoundEndAnimationSettings>();
            settings.Add<VisualizerSettings>();
            settings.Add<VisualizerRevealSettings>();
            settings.Add<ColorsForWoordSoorten>();
            settings.Add<ColorsForWoordLengte>();

            GameObject audio = Go("AudioEngine");
            audio.Add<AudioSource>();
            var engine = audio.Add<AudioEngine>();
            // Recitations are named by poem id (placeholder clips: silent, with a length).
            engine.dutchPoemClips = poems.Ids.Select(id => Clip(id, 8f)).ToArray();
            engine.germanPoemClips = poems.Ids.Select(id => Clip(id, 8f)).ToArray();
            engine.englishPoemClips = poems.Ids.Select(id => Clip(id, 8f)).ToArray();
            engine.levelCompleteClip = Clip("levelComplete", 1.5f);
        }

        /// <summary>For the scenes besides the game: the object the poem suppliers (and TextDictionary) ask for the
        /// language, GameManagerZaldetor.Instance's LanguageManager. The manager itself is switched off (its Start
        /// belongs to the game's menu).</summary>
        public static LanguageManager AddLanguageSource()
        {
            GameObject go = Go("GameManager");
            var language = go.Add<LanguageManager>();
            go.Add<GameManagerZaldetor>().enabled = false;
            return language;
        }

        /// <summary>POEMS: one object per poem with its suppliers of the three languages (TextAssets from the
        /// poem files), its level and its saved progress.</summary>
        public static List<MultiLanguagePoemSupplier> AddPoemSuppliers(PoemLibrary poems, Transform parent, IEnumerable<string> ids)
        {
            var suppliers = new List<MultiLanguagePoemSupplier>();
            foreach (string id in ids)
            {
                GameObject go = Go(id, parent);
                var supplier = go.Add<MultiLanguagePoemSupplier>();
                supplier.poemID = id;
                supplier.dutchJSON = poems.Get(id, Language.Dutch);
                supplier.germanJSON = poems.Get(id, Language.German);
                supplier.englishJSON = poems.Get(id, Language.English);
                suppliers.Add(supplier);
            }
            return suppliers;
        }

        void BuildPoems()
        {
            GameObject root = Go("POEMS");
            foreach (MultiLanguagePoemSupplier supplier in AddPoemSuppliers(poems, root.transform, poems.Ids))
                levels.Add(AddLevel(supplier));
            appProgress.progressPaths = levels.Select(l => l.gameObject).ToArray();
            // The Inspector's level: screens that read the current level before a poem is chosen find the first one.
            appProgress.currentLevelProgress = levels.FirstOrDefault();

            // The own poem: a template of empty slots, when the poem folder has one (else the first poem's shape).
            if (poems.Has(PoemLibrary.MyPoemId))
                myPoemLevel = AddLevel(AddPoemSuppliers(poems, Go("MijnGedicht").transform, new[] { PoemLibrary.MyPoemId })[0]);
            else
                myPoemLevel = levels.FirstOrDefault();
        }

        static LevelProgress AddLevel(MultiLanguagePoemSupplier supplier)
        {
            var level = supplier.Add<gamesetup.Level4_VolledigOnopgelost>();
            var progress = supplier.Add<LevelProgress>();
            progress.poemSupplier = supplier;
            progress.defaultLevel = level;
            return progress;
        }

        // ---------------------------------------------------------------- visualisations

        /// <summary>The word class quad (blank mesh and material), as a prefab.</summary>
        public static GameObject QuadPrefab()
        {
            GameObject prefab = EngineLoop.CreatePrefab("WoordSoortQuad");
            prefab.Add<MeshFilter>();
            prefab.Add<MeshRenderer>().material = Material("quad", Color.white);
            prefab.Add<WoordSoortQuadController>();
            return prefab;
        }

        void BuildVisualisations()
        {
            GameObject root = Go("Visualisaties");
            var switcher = root.Add<VisualisationSwitchController>();

            GameObject soort = Go("WoordSoort", root.transform);
            var soortDuo = soort.Add<VisualizerDuo>();
            var soortViz = Go("WoordSoort BeginToEnd", soort.transform).Add<Visualizer_WoordSoort2_BeginToEnd>();
            soortViz.woordSoortPrefab = QuadPrefab();
            soortDuo.beginToEndVisualizer = soortViz;

            GameObject lengte = Go("WoordLengte", root.transform);
            var lengteDuo = lengte.Add<VisualizerDuo>();
            var lengteViz = Go("WoordLengte BeginToEnd", lengte.transform).Add<Visualizer_WoordLengte_BeginToEnd>();
            lengteViz.material = Material("ring", Color.white);
            lengteDuo.beginToEndVisualizer = lengteViz;

            switcher.woordSoort = soort;
            switcher.woordLengte = lengte;
        }

        // ---------------------------------------------------------------- the game manager

        void BuildGameManager()
        {
            gameManager = gameManagerObject.Add<GameManagerZaldetor>();
            gameManager.mainMenuScroller = worldScroller;
            gameManager.introScreen = introScreen.gameObject;
            gameManager.knoppen = knoppen.gameObject;
            gameManager.appProgress = appProgress;
            gameManager.mainMenu = world.gameObject;
            gameManager.introSlideshow = slideshow.gameObject;
            gameManager.gedichtKnoppen = poemButtons.ToArray();
            gameManager.backgrounds = worldBackgrounds.ToArray();
            gameManager.myPoem = myPoem;
            gameManager.popUpController = popUp;
            gameManager.backgroundFade = worldBackgrounds[0];
            intro.gameManagerZaldetor = gameManager;
        }
    }
}
