// Jobs 7-10 played as a player would, through the host's commands: the own poem, saving it as a
// picture, the menus, and the level intro / reading / pause screens of WorldMenuNavigator.
using System.IO;
using System.Linq;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from the Dutch menu and checks both the show output and files under the
    /// world's data folder.
    /// </summary>
    public class Jobs7to10Tests
    {
        /// <summary>
        /// Runs the commands in order and joins their outputs with newlines.
        /// </summary>
        static string Play(TestWorld world, params string[] commands)
        {
            return string.Join("\n", commands.Select(world.Session.Execute));
        }

        /// <summary>
        /// The current screen listing. It is fetched again after each change, because a string
        /// taken earlier is stale.
        /// </summary>
        static string Screen(TestWorld world)
        {
            return world.Session.Execute("show");
        }

        /// <summary>A fresh start in Dutch: the intro story is skipped (once its first caption has scrolled in).</summary>
        static TestWorld StartAtMenu()
        {
            // The caller owns the returned world and disposes it with using. The five seconds
            // before Overslaan let the first caption scroll in; the five after let the menu
            // appear.
            var world = new TestWorld("dutch");
            world.Load();
            Play(world, "wait 5", "tap Overslaan", "wait 5");
            return world;
        }

        /// <summary>The screen point of the own poem's slot (line, word): its slots all carry the same name.</summary>
        static string Slot(TestWorld world, int line, int word)
        {
            // Slots are matched by their WordVO's line and word index under Regels, and entries
            // without a WordVO are skipped. If no slot matches, First throws and the test fails.
            WordData slot = world.Get<UnityEngine.Transform>("Regels").GetComponentsInChildren<WordData>()
                .First(w => w.WordVO != null && w.WordVO.LineIndex == line && w.WordVO.WordIndex == word);
            UnityEngine.Vector2 p = HostSession.Centre(slot.gameObject);
            // The invariant culture keeps a point as the decimal separator, so the command always
            // receives two numbers such as "412.5 300".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
        }

        /// <summary>Drags every word of the list onto its own slot until the poem is complete.</summary>
        static void CompletePoem(TestWorld world)
        {
            // Each pass reads the list afresh and takes the first word still in it. After 50
            // passes the method returns regardless.
            for (int i = 0; i < 50; i++)
            {
                var word = world.Get<UnityEngine.Transform>("Woorden").GetComponentsInChildren<WordData>()
                    .FirstOrDefault(w => w.WordStatus == WordData.Status.WordInList);
                // An empty list means every word has been placed, so the poem is complete.
                if (word == null) return;
                // The target is the slot with the same line and word index. Matching by index and
                // then dragging by full path picks the right one even where names repeat.
                var slot = world.Get<UnityEngine.Transform>("Regels").GetComponentsInChildren<WordData>().First(w =>
                    w.WordStatus == WordData.Status.WordIsSlot && w.WordVO.LineIndex == word.WordVO.LineIndex && w.WordVO.WordIndex == word.WordVO.WordIndex);
                // Both ends are named by object path. No wait follows, so the next pass reads the
                // state right after the drop.
                Play(world, "drag \"" + HostSession.PathOf(word.gameObject) + "\" \"" + HostSession.PathOf(slot.gameObject) + "\"");
            }
        }

        /// <summary>The first poem played to its end from the menu (tutorial slides clicked away).</summary>
        static void CompleteFirstPoem(TestWorld world)
        {
            // Three seconds open the poem and three Volgende taps dismiss the tutorial. After
            // completion, twelve seconds cover the ending before TerugNaarMenu.
            Play(world, "tap \"Gedicht 1\"", "wait 3", "tap Volgende", "tap Volgende", "tap Volgende", "wait 3");
            CompletePoem(world);
            Play(world, "wait 12", "tap TerugNaarMenu", "wait 3");
        }

        [Fact]
        public void Job7_OwnPoem_EmptyChestPopup_ThenSlotsAndTitleSavedPerLanguage()
        {
            using TestWorld world = StartAtMenu();
            // With no poem completed, the chest opens only the Oeps popup, and OkKnop closes it.
            Play(world, "tap Schatkist", "wait 1");
            Assert.Contains("PopUp/Paneel/Titel: \"Oeps!\"", Screen(world));
            Play(world, "tap OkKnop", "wait 2");
            Assert.DoesNotContain("Oeps!", Screen(world));

            // Once poem 1 is completed the chest opens the own poem, and ten seconds let it build.
            CompleteFirstPoem(world);
            Play(world, "tap Schatkist", "wait 10");
            Play(world, "drag \"panel type alles/woord (WordInList)\" " + Slot(world, 2, 1));
            Play(world, "drag \"panel type alles/huis (WordInList)\" " + Slot(world, 0, 0));
            // Tapping slot (0,0) and typing sets the custom title. Afterwards huis is not shown as
            // slotted, but woord is.
            Play(world, "tap " + Slot(world, 0, 0), "type InputField \"Mijn lied\"");
            string screen = Screen(world);
            Assert.Contains("(MyPoemSlotted)/Text: \"woord\"", screen);
            Assert.DoesNotContain("(MyPoemSlotted)/Text: \"huis\"", screen);
            // The file is already written without any quit. The slot at line index 2 and word
            // index 1 is saved as row 2, word 2, so the saved word number is one above the WordVO
            // index.
            string saved = File.ReadAllText(world.File("progress/NL__0__myPoem.progress"));
            Assert.Contains("\"customTitle\":\"Mijn lied\"", saved);
            Assert.Contains("\"word\":\"woord\",\"wordPos\":[{\"row\":2,\"word\":2}]", saved);

            // After the relaunch the chest restores woord and the title. Wissen then clears all
            // slotted words and the saved rows, and no German file exists, since saving is per
            // language.
            world.Relaunch();
            world.Load();
            Play(world, "wait 3", "tap Schatkist", "wait 10");
            screen = Screen(world);
            Assert.Contains("(MyPoemSlotted)/Text: \"woord\"", screen);
            Assert.Contains("InputField [input \"Mijn lied\"]", screen);
            Play(world, "tap Wissen", "wait 1");
            Assert.DoesNotContain("MyPoemSlotted", Screen(world));
            Assert.DoesNotContain("\"row\"", File.ReadAllText(world.File("progress/NL__0__myPoem.progress")));
            Assert.False(File.Exists(world.File("progress/DE__0__myPoem.progress")));
        }

        [Fact]
        public void Job8_SaveAsPicture_HidesControls_WritesAlbumFile_ShowsPopup()
        {
            using TestWorld world = StartAtMenu();
            CompleteFirstPoem(world);
            Play(world, "tap Schatkist", "wait 10");
            Play(world, "drag \"panel type alles/woord (WordInList)\" " + Slot(world, 0, 0));
            Assert.Contains("(MyPoemSlotted)/Text: \"woord\"", Screen(world));

            // Opslaan hides both buttons and shows the watermark while saving. The Album folder
            // then holds exactly one non-empty file.
            Play(world, "tap Opslaan");
            string saving = Screen(world);
            Assert.DoesNotContain("Spel/Opslaan [button]", saving);
            Assert.DoesNotContain("Spel/Wissen [button]", saving);
            Assert.Contains("Spel/Watermerk: \"Puzzling Poetry\"", saving);
            string[] pictures = Directory.GetFiles(world.File("Album"));
            Assert.Single(pictures);
            Assert.True(new FileInfo(pictures[0]).Length > 0);

            // Three seconds later both buttons are back and the Opgeslagen popup shows.
            Play(world, "wait 3");
            string after = Screen(world);
            Assert.Contains("Spel/Opslaan [button]", after);
            Assert.Contains("Spel/Wissen [button]", after);
            Assert.Contains("PopUp/Paneel/Titel: \"Opgeslagen!\"", after);
        }

        [Fact]
        public void Job9_Menus_HamburgerColofonInfoScreenAndEscape()
        {
            using TestWorld world = StartAtMenu();
            // Opening the menu swaps the hamburger icon to the sluiten image and shows the version
            // line.
            Play(world, "tap Hamburger", "wait 1");
            string menu = Screen(world);
            Assert.Contains("Hamburger [image sluiten]", menu);
            Assert.Contains("HamburgerMenu/Versie: \"Puzzling Poetry versie 1.0. Copyright 2017", menu);

            // Colofon closes the hamburger menu and shows the Dutch image with bgMat fully opaque
            // (alpha 1, to two decimals). Tapping the hamburger then closes it and restores the
            // hamburger icon.
            Play(world, "tap Colofon", "wait 2");
            Assert.Contains("Colofon/Afbeelding [image colofon_nl]", Screen(world));
            Assert.DoesNotContain("HamburgerMenu/", Screen(world));
            Assert.Equal(1f, ColofonController.Instance.bgMat.color.a, 2);
            Play(world, "tap Hamburger", "wait 2");
            Assert.DoesNotContain("Colofon/Afbeelding", Screen(world));
            Assert.Contains("Hamburger [image hamburger]", Screen(world));

            // Dichters opens the info screen with an entry per poet giving a name and poems. The
            // first entry must have a laid-out height above 0.
            Play(world, "tap Hamburger", "tap Dichters", "wait 1");
            string poets = Screen(world);
            Assert.Contains("Dichter Mira Tessel/Rechts/Naam: \"Mira Tessel\"", poets);
            Assert.Contains("Dichter Teun Avondrood/Rechts/Gedichten: \"Nachtlicht\"", poets);
            Assert.True(world.Get<UnityEngine.RectTransform>("Dichter Mira Tessel").rect.height > 0);
            // Escape on the info screen closes it and does not quit the app.
            Play(world, "key Escape");
            Assert.False(world.Session.HasQuit);
            Assert.DoesNotContain("InfoScherm/", Screen(world));

            // Info toggles the info screen: one tap opens it and the next closes it.
            Play(world, "tap Info");
            Assert.Contains("InfoScherm/", Screen(world));
            Play(world, "tap Info");
            Assert.DoesNotContain("InfoScherm/", Screen(world));
        }

        [Fact]
        public void Job10_LevelIntro_ReadingAndPause_EscapeStepsBack()
        {
            using TestWorld world = StartAtMenu();
            // Tapping a poem opens its introduction with title and writer. While the poem is
            // unfinished, Luister is not interactable and no check mark shows.
            Play(world, "tap Gedichten", "tap \"Eerste woorden\"", "wait 1");
            string intro = Screen(world);
            Assert.Contains("Introductie/Info/Titel: \"Eerste woorden\"", intro);
            Assert.Contains("Introductie/Info/Schrijver: \"Mira Tessel\"", intro);
            Assert.Contains("Introductie/Knoppen/Luister [button, not interactable]", intro);
            Assert.Equal(20, world.Get<UnityEngine.UI.VerticalLayoutGroup>("Knoppen").spacing);   // the phone spacing
            Assert.DoesNotContain("Vinkje", intro);
            // Escape from the introduction returns to the poem list.
            Play(world, "key Escape");
            Assert.Contains("GedichtenLijst/Lijst/Eerste woorden [button]", Screen(world));
            Assert.DoesNotContain("Introductie/", Screen(world));

            // Played from the intro: the pause button (beside the settings button) opens the pause menu, so does Escape.
            Play(world, "tap \"Eerste woorden\"", "tap Speel", "wait 12", "tap Pauze");
            Assert.Contains("Pauzemenu/Hervat [button]", Screen(world));
            Play(world, "tap Hervat");
            Assert.DoesNotContain("Pauzemenu/", Screen(world));
            Play(world, "key Escape", "tap Pauzemenu/Menu", "wait 1");
            Assert.Contains("GedichtenLijst/Lijst/Eerste woorden [button]", Screen(world));

            Play(world, "tap Gedichten");
            CompleteFirstPoem(world);
            // After completion the introduction shows the check mark, a score starting with a
            // nonzero digit and an interactable Luister.
            Play(world, "tap Gedichten", "tap \"Eerste woorden\"", "wait 1");
            intro = Screen(world);
            Assert.Contains("Introductie/Info/Vinkje: \"✓\"", intro);
            Assert.Matches("Introductie/Info/Score: \"[1-9]", intro);
            Assert.Contains("Introductie/Knoppen/Luister [button]", intro);

            // Reading shows every word in its place and none left in the list. Pauze then opens
            // the reading menu with its Stop button.
            Play(world, "tap Luister", "wait 10", "tap Pauze");
            string reading = Screen(world);
            Assert.Contains("Dan klinkt het gedicht./gedicht (WordInPoemCorrect)/Text: \"gedicht\"", reading);
            Assert.DoesNotContain("WordInList)", reading);
            Assert.Contains("Leesmenu/Stop [button]", reading);
            // Stop turns into Start, and the settings button stays hidden while reading.
            Play(world, "tap Stop");
            Assert.Contains("Leesmenu/Start [button]", Screen(world));
            Assert.DoesNotContain("Telefoon/Instellingen [button]", Screen(world));
            // Back in the menu, the buttons the reading hid show again.
            Play(world, "tap Leesmenu/Menu", "wait 1");
            string menu = Screen(world);
            Assert.Contains("Telefoon/Instellingen [button]", menu);
            Assert.Contains("Telefoon/Info [button]", menu);
        }
    }
}
