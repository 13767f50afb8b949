// Jobs 1-6 (PLAN.md) played through the host's commands as a player would: language, intro, poem
// menu, playing a poem, its saved progress, and completing it.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the game with host commands as strings and checks the text printed by show.
    /// Expected strings therefore follow object paths, component states and displayed texts.
    /// </summary>
    public class Jobs1to6Tests
    {
        /// <summary>
        /// string.Join enumerates the Select, which runs the commands one by one in the given
        /// order. Each command's output becomes one line of the result, so a single Contains can
        /// span several steps.
        /// </summary>
        static string Run(TestWorld w, params string[] commands) => string.Join("\n", commands.Select(w.Session.Execute));
        /// <summary>
        /// The name of the active scene, read fresh at each use.
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>From the menu's intro: skip the story, open the first poem, page through its tutorial.</summary>
        static string OpenFirstPoem(TestWorld w) => Run(w, "wait 5", "tap Overslaan", "wait 3", "tap \"Gedicht 1\"", "wait 2",
            "tap Volgende", "tap Volgende", "tap Volgende", "wait 3");

        /// <summary>
        /// Example: word "panel type lidwoord/het" with slotLine "Dan klinkt het gedicht./" drags
        /// "panel type lidwoord/het (WordInList)" onto "Dan klinkt het gedicht./het (WordIsSlot)".
        /// A null slotLine interpolates as empty text. The 1.5-second wait lets the drop settle
        /// before the next command.
        /// </summary>
        static string Place(TestWorld w, string word, string slotLine = null) =>
            Run(w, $"drag \"{word} (WordInList)\" \"{slotLine}{word.Split('/').Last()} (WordIsSlot)\"", "wait 1.5");

        [Fact]
        public void Job1_LanguageChoice_StoresLang_OpensMenu_LaterStartsSkipIt_SettingsComesBack()
        {
            // With lang set to null no language is stored yet, so the selection scene shows its
            // flag buttons.
            using var world = new TestWorld(lang: null);
            world.Load(Scenes.LanguageSelect);
            Assert.Contains("Canvas/Deutsch [button]", Run(world, "show"));
            // Closed before a choice: the next start asks again.
            world.Relaunch();
            // The relaunch happened before any choice, so loading the selection scene stays on it
            // with the flags showing.
            world.Load(Scenes.LanguageSelect);
            Assert.Equal(Scenes.LanguageSelect, Scene);
            Assert.Contains("Canvas/Deutsch [button]", Run(world, "show"));
            // Half a second after the German tap the fade is under way: the German background is
            // fully opaque, while the Dutch one is already below 0.5.
            Run(world, "tap Deutsch", "wait 0.5");
            // The other flags fade; the chosen one stays.
            Assert.Equal(1f, world.Get<UnityEngine.UI.Image>("Deutsch/Achtergrond").color.a);
            Assert.True(world.Get<UnityEngine.UI.Image>("Nederlands/Achtergrond").color.a < 0.5f);
            Run(world, "wait 1.5");
            // After 1.5 more seconds the choice is stored under the "lang" key, and the main scene
            // is active with German text.
            Assert.Equal("german", PlayerPrefs.GetString("lang"));
            Assert.Equal(Scenes.MainGame, Scene);
            Assert.Contains("\"Geschichte überschlagen\"", Run(world, "show"));

            // With a stored language, loading the selection scene moves straight on to MainGame.
            // Instellingen brings the selection back, and so does the hamburger's Taal entry.
            world.Relaunch();
            world.Load(Scenes.LanguageSelect);
            Assert.Equal(Scenes.MainGame, Scene);
            Run(world, "tap Instellingen", "wait 1");
            Assert.Equal(Scenes.LanguageSelect, Scene);
            Run(world, "tap Nederlands", "wait 2");
            Assert.Equal("dutch", PlayerPrefs.GetString("lang"));
            Run(world, "tap Hamburger", "tap Taal", "wait 1");
            Assert.Contains("Canvas/Nederlands [button]", Run(world, "show"));

            // The title path: the title shows instead of the flags and the main scene loads by itself.
            world.Relaunch();
            // viewMode is static and outlives this test, so the finally block resets it to Flags
            // even when an assertion fails. The tests that follow then see the flags again.
            try
            {
                LanguageSelector.viewMode = LanguageSelector.ViewMode.Title;
                PlayerPrefs.SetInt("wantToSelectLang", 1);
                world.Session.SettleFrames = 0;                 // see the first frame
                world.Load(Scenes.LanguageSelect);
                // After 0.03 seconds the title text is shown and no flag buttons are. One second
                // later the main scene has loaded without any tap.
                string title = Run(world, "wait 0.03", "show");
                Assert.Contains("Titel/Text: \"Puzzling Poetry\"", title);
                Assert.DoesNotContain("Canvas/Deutsch [button]", title);
                Run(world, "wait 1");
                Assert.Equal(Scenes.MainGame, Scene);
            }
            finally { LanguageSelector.viewMode = LanguageSelector.ViewMode.Flags; }
        }

        [Fact]
        public void Job2_Intro_EachTapFadesInTheNextGermanCaption_ThenTheMenu_SkippedOnceThePoemIsDone()
        {
            using var world = new TestWorld("german");
            world.Load();
            // The first caption needs five seconds to appear, and each later one needs a tap on
            // next plus four seconds. A third tap removes the intro and shows the poem menu.
            Assert.Contains("Intro 1/Titel: \"Ein dunkler Schatten fällt über die Welt.\"", Run(world, "wait 5", "show"));
            Assert.Contains("Intro 2/Titel: \"Benutze deine Fantasie, löse die Poesie Puzzles.\"", Run(world, "tap next", "wait 4", "show"));
            Assert.Contains("Intro 3/Titel: \"Und verleihe die Welt wieder Farbe.\"", Run(world, "tap next", "wait 4", "show"));
            string menu = Run(world, "tap next", "wait 2", "show");
            Assert.DoesNotContain("Intro 3", menu);
            Assert.Contains("Gedicht 1 [button]", menu);

            // Level 0 is saved as completed before the relaunch, so three seconds after loading
            // the menu shows no Canvas/Intro objects.
            ProgressRulesTests.Level(0).SetCompletedAndSave();
            world.Relaunch();
            world.Load();
            menu = Run(world, "wait 3", "show");
            Assert.DoesNotContain("Canvas/Intro/", menu);
            Assert.Contains("Gedicht 1 [button]", menu);
        }

        [Fact]
        public void Job3_PoemMenu_GermanTitles_RankStarsAndTotalFromTheSavedScore_NextSectionOpen()
        {
            using var world = new TestWorld("german");
            world.Load();
            LevelProgress first = ProgressRulesTests.Level(0);
            // RestartLevel clears any earlier progress, so the score built next starts from zero.
            first.RestartLevel();
            // The first three words in line order are scored as one run, earning 1, 2 and 3 points
            // for a total of 6.
            foreach (var word in PoemDataTests.WordsInLineOrder(first.poemSupplier.GetPoemVO()).Take(3)) first.UpdateScoreCorrectAndSave(word);
            first.SetCompletedAndSave();                       // saved: high score 1+2+3, completed
            world.Relaunch();
            world.Load();
            string menu = Run(world, "wait 5", "show");
            // The rank is 6 divided by the poem's maximum score, turned to text with ToString in
            // the current culture, just as the menu is expected to print it.
            string rank = (6f / first.poemSupplier.GetPoemVO().MaximumScore).ToString();
            Assert.Contains("Gedicht 1/Teksten/Titel: \"Erste Wörter\"", menu);
            Assert.Contains("Gedicht 1/Score: \"" + rank + "\"", menu);
            Assert.Contains("Gedicht 1/Sterren/Ster 2", menu);     // rank above 0.05
            Assert.DoesNotContain("Gedicht 1/Sterren/Ster 3", menu);
            Assert.Contains("Gedicht 4 [button]", menu);           // the next section (poems 2-4) is open
            // Only poem 1 has a score, so the total shown is its 6.
            Assert.Contains("TotaalScore: \"6\"", menu);
            Assert.Contains("TotaalLabel/DE: \"gesamt\"", menu);
        }

        [Fact]
        public void Job4_Play_GermanTutorialSlides_StarSlots_WordsByClass_ComboScores_WrongWordClearsIt()
        {
            using var world = new TestWorld("german");
            world.Load();
            // The tutorial appears in German: "Folie" captions are present and the Dutch "Dia"
            // captions are absent.
            string tutorial = Run(world, "wait 5", "tap Overslaan", "wait 3", "tap \"Gedicht 1\"", "wait 2", "show");
            Assert.Contains("Folie 1: \"Ziehe jedes Wort", tutorial);
            Assert.DoesNotContain("Dia 1", tutorial);                // only the language played
            Assert.Contains("Folie 2", Run(world, "tap Volgende", "show"));
            Assert.Contains("Folie 1", Run(world, "tap Vorige", "show"));
            // Three more Volgende taps pass the last slide. The tutorial's Volgende button is then
            // gone and the poem board shows.
            string poem = Run(world, "tap Volgende", "tap Volgende", "tap Volgende", "wait 3", "show");
            Assert.DoesNotContain("Uitleg/Volgende [button]", poem);
            // An unfilled slot shows asterisks instead of its word, here four for "Wort". List
            // words sit in panels named after their word class.
            Assert.Contains("Platz,/Wort (WordIsSlot)/Text: \"****\"", poem);
            Assert.Contains("panel type substantiv/Wort (WordInList)", poem);
            Assert.Contains("panel type verb/sucht (WordInList)", poem);

            // Wort and then sucht make a two-word combo. The score reaches 3 (1 + 2), and Munt 3
            // reads x3.
            Place(world, "Wort");
            string two = Place(world, "sucht") + Run(world, "show");
            Assert.Contains("Platz,/sucht (WordInPoemCorrect)/Text: \"sucht\"", two);
            Assert.Contains("PuntenFX/Wort/Text: \"+1\"", two);     // the combo's second word: +1 over each
            Assert.Contains("Munt 3/Text: \"x3\"", two);
            Assert.Contains("Telefoon/Score: \"3\"", two);

            // Platz dropped on the seinen slot goes back to the noun panel, and seinen stays a
            // slot. Munt 2 disappears, which shows the wrong word cleared the combo.
            string wrong = Run(world, "drag \"Platz (WordInList)\" \"seinen (WordIsSlot)\"", "wait 2", "show");
            Assert.Contains("substantiv/Platz (WordInList)", wrong);
            Assert.Contains("Platz,/seinen (WordIsSlot)", wrong);
            Assert.DoesNotContain("Munt 2", wrong);
        }

        [Fact]
        public void Job5_Progress_EveryMoveSaved_RestoredAfterARelaunch_RestartClearsIt()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            OpenFirstPoem(world);
            // The Dutch progress file exists right after two placements, with no pause or quit in
            // between.
            Place(world, "woord");
            Place(world, "zoekt");
            Assert.True(File.Exists(world.File("progress/introGame_Dutch.progress")));

            // After the relaunch, the same path back into poem 1 restores both words as correct,
            // takes woord out of the list and brings back score 3.
            world.Relaunch();
            world.Load();
            string back = OpenFirstPoem(world) + Run(world, "show");
            Assert.Contains("plek,/woord (WordInPoemCorrect)/Text: \"woord\"", back);
            Assert.Contains("plek,/zoekt (WordInPoemCorrect)", back);
            Assert.DoesNotContain("/woord (WordInList)", back);
            Assert.Contains("Telefoon/Score: \"3\"", back);
            Place(world, "plek");
            Place(world, "sleep");
            // The solved word of the own poem ("woord") is rebuilt once, not once more each move.
            Assert.Equal(1, world.Session.Find("Voltooide woorden").transform.childCount);

            // Restarting from the pause menu, after six seconds, turns woord back into a slot with
            // its list word in the noun panel, and resets the score to 0.
            string restarted = Run(world, "tap Pauze", "tap Herstart", "wait 6", "show");
            Assert.Contains("plek,/woord (WordIsSlot)", restarted);
            Assert.Contains("zelfstandigNaamwoord/woord (WordInList)", restarted);
            Assert.Contains("Telefoon/Score: \"0\"", restarted);
        }

        [Fact]
        public void Job6_Completion_SavesIt_Recites_FillsTheChest_PromptsBack_MenuShowsStarsAndNextSection()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            OpenFirstPoem(world);
            // Each of these twelve words has a single slot, so Place finds it by name alone.
            foreach (string word in new[] { "Elk", "woord", "zoekt", "zijn", "plek", "sleep", "zacht", "naar", "huis", "Dan", "klinkt", "gedicht" })
                Place(world, word);
            // "het" occurs twice, once as a pronoun and once as an article, so both the panel and
            // the line are named to pick the right list word and slot.
            Place(world, "panel type voornaamwoord/het", "sleep het zacht naar huis./");
            // This last word completes the poem, and its drag output must contain no exception.
            Assert.DoesNotContain("EXCEPTION", Place(world, "panel type lidwoord/het", "Dan klinkt het gedicht./"));
            // Three seconds after completion: the back-to-menu prompt shows, poem audio is
            // playing, level 0 is saved as completed, and the Dutch chest file holds the poem's
            // words.
            string end = Run(world, "wait 3", "show");
            Assert.Contains("BackToMainText: \"Tik hier om terug te gaan naar het menu\"", end);
            Assert.True(AudioEngine.Instance.IsPoemAudioPlaying);
            Assert.True(ProgressRulesTests.Level(0).GetCompleted());
            string chest = File.ReadAllText(world.File("progress/NL__0__myPoem.progress"));
            Assert.Contains("\"huis\"", chest);
            Assert.Contains("\"gedicht\"", chest);

            // Back in the menu, poem 1 shows its first star and poem 2's button is interactable.
            string menu = Run(world, "tap TerugNaarMenu", "wait 3", "show");
            Assert.Contains("Gedicht 1/Sterren/Ster 1", menu);
            Assert.Contains("Gedicht 2 [button]", menu);
            Assert.DoesNotContain("Gedicht 2 [button, not interactable]", menu);
        }
    }
}
