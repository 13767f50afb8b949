// Rules of saved progress in the main scene: LevelProgress per poem and language (score, combo,
// high score, completion), its corrupt-file fallback, and the unlocking of poems (checkPrivileges).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using data;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressRulesTests
    {
        /// <summary>The LevelProgress of the poem at this menu position.</summary>
        internal static LevelProgress Level(int index)
        {
            // progressPaths is indexed by the poem's place in the menu, and each entry carries
            // that poem's LevelProgress; the tests fetch it again after every relaunch instead of
            // reusing an earlier reference.
            return AppProgress.Instance.progressPaths[index].GetComponent<LevelProgress>();
        }

        /// <summary>Drops the poem's n-th word (line order) on its slot, as WordDragger does for a right word.</summary>
        static GameProgressStep PlaceRightWord(LevelProgress level, int n)
        {
            // Goes through the same scoring-and-saving call a right word triggers. n counts words
            // only, in line order across all lines, and an n past the poem's word count throws
            // from the list indexer.
            return level.UpdateScoreCorrectAndSave(PoemDataTests.WordsInLineOrder(level.poemSupplier.GetPoemVO())[n]);
        }

        static (int score, int combo, int high) State(LevelProgress level)
        {
            // Returns the three values most assertions compare: the running score of the round in
            // progress, the current combo length and the saved high score.
            return (level.GetInProgressCurrentScore(), level.GetComboLength(), level.GetHighscore());
        }

        [Fact]
        public void Progress_IsSavedOnEveryMove_AndRestoredAfterARelaunch_HighScoreNeverDrops()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            LevelProgress level = Level(1);
            level.RestartLevel();
            // The total word count is kept to check, after the relaunch, how many words should
            // still be in the word list.
            int words = level.poemSupplier.GetPoemVO().TotalNumberOfWords;

            PlaceRightWord(level, 0);
            PlaceRightWord(level, 1);
            PlaceRightWord(level, 2);
            // Three right words in a row score 1 + 2 + 3 = 6 with a combo of 3, and the high score
            // follows the running score up to 6.
            Assert.Equal((6, 3, 6), State(level));
            level.ClearComboAndSave();              // a wrong word
            PlaceRightWord(level, 3);
            // Clearing the combo makes the fourth word the first of a new combo, so it adds 1
            // rather than 4: score 7, combo 1, high score 7.
            Assert.Equal((7, 1, 7), State(level));
            // Each move is written to disk at once, into a file named by poem id and language.
            Assert.True(File.Exists(world.File("progress/" + level.poemSupplier.poemID + "_Dutch.progress")));

            world.Relaunch();
            // A load report without EXCEPTION means the saved progress files were read back
            // without throwing.
            Assert.DoesNotContain("EXCEPTION", world.Load());
            level = Level(1);
            Assert.Equal((7, 1, 7), State(level));
            // The placed words come back as well as the counters: four in the poem, the rest still
            // in the list.
            Assert.Equal((4, words - 4), (level.GetInProgressWordsInPoemLength(), level.GetInProgressWordsInListLength()));
            Assert.True(level.GetInProgress());
            WordVO fourth = PoemDataTests.WordsInLineOrder(level.poemSupplier.GetPoemVO())[3];
            // A solved word is matched by its line, its word index and its text together.
            Assert.True(level.IsSolved(new GameProgressData.WordDef(fourth.LineIndex, fourth.WordIndex, fourth.Word)));

            // Restart clears the round; the high score stays, and a lower new score does not lower it.
            level.RestartLevel();
            // Restart zeroes score and combo but keeps the high score of 7.
            Assert.Equal((0, 0, 7), State(level));
            Assert.Equal(0, level.GetInProgressWordsInPoemLength());
            PlaceRightWord(level, 0);
            world.Relaunch();
            world.Load();
            // The new round's single word gives score 1 and combo 1, and after a relaunch the high
            // score is still 7.
            Assert.Equal((1, 1, 7), State(Level(1)));
        }

        [Fact]
        public void Progress_IsKeptPerLanguage()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            LevelProgress level = Level(0);
            level.RestartLevel();
            PlaceRightWord(level, 0);
            PlaceRightWord(level, 1);
            level.SetCompletedAndSave();

            // The language comes from the lang player pref at launch, so the switch only takes
            // effect with the relaunch that follows.
            PlayerPrefs.SetString("lang", "german");
            world.Relaunch();
            world.Load();
            level = Level(0);
            Assert.Equal(Language.German, GameManagerZaldetor.Instance.GetComponent<LanguageManager>().currentLanguage);
            // German progress for the same poem is separate and starts blank, with nothing carried
            // over from the Dutch round.
            Assert.Equal((0, 0, 0), State(level));
            Assert.False(level.GetCompleted());
            level.RestartLevel();
            PlaceRightWord(level, 0);
            Assert.True(File.Exists(world.File("progress/introGame_German.progress")));

            PlayerPrefs.SetString("lang", "dutch");
            world.Relaunch();
            world.Load();
            level = Level(0);
            // Back in Dutch the earlier round returns untouched: score 1 + 2 = 3, combo 2, high
            // score 3, completed.
            Assert.Equal((3, 2, 3), State(level));
            Assert.True(level.GetCompleted());
        }

        /// <summary>A save cut short, or a file holding other types than progress (the binder refuses them), reads
        /// as new progress and is written again, and the other poems still load.</summary>
        [Theory]
        [InlineData("truncated")]
        [InlineData("foreign type")]
        public void CorruptProgressFile_FallsBackToDefaults_AndIsRewritten(string corruption)
        {
            using var world = new TestWorld("dutch");
            world.Load();
            LevelProgress level = Level(1);
            level.RestartLevel();
            PlaceRightWord(level, 0);
            level.SetCompletedAndSave();
            string file = world.File("progress/" + level.poemSupplier.poemID + "_Dutch.progress");
            if (corruption == "truncated")
            {
                byte[] bytes = File.ReadAllBytes(file);
                // Keeps only the first half of the bytes, as a write cut short would leave the
                // file.
                File.WriteAllBytes(file, bytes.Take(bytes.Length / 2).ToArray());
            }
            else
            {
                using Stream stream = File.Open(file, FileMode.Create);
#pragma warning disable SYSLIB0011
                // Writes a well-formed serialized stream that holds a Hashtable instead of
                // progress data.
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new System.Collections.Hashtable { { "highScore", 999 } });
#pragma warning restore SYSLIB0011
            }

            world.Relaunch();
            string report = world.Load();
            // The bad file shows up as a message in the load report, not as an exception.
            Assert.Contains("Can't deserialize ProgressData", report);
            Assert.DoesNotContain("EXCEPTION", report);
            level = Level(1);
            // Defaults everywhere, although the file had held a completed round with a score.
            Assert.Equal((0, 0, 0), State(level));
            Assert.False(level.GetCompleted());
            Assert.True(level.GetUnlocked());
            // Another poem's progress file is still there after the load that met the damaged one.
            Assert.True(File.Exists(world.File("progress/" + Level(3).poemSupplier.poemID + "_Dutch.progress")));

            world.Relaunch();
            // The next launch reads the poem without complaint, so the fallback wrote a fresh file
            // over the damaged one.
            Assert.DoesNotContain("Can't deserialize", world.Load());
        }

        /// <summary>The first poem is playable alone; completing it opens the next section of three. A later
        /// poem completed out of order opens nothing. Completion is saved, so the menu unlocks the same after a
        /// relaunch.</summary>
        [Fact]
        public void PoemsUnlockInSectionsAsThePoemsBeforeThemAreCompleted()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            GameManagerZaldetor manager = GameManagerZaldetor.Instance;
            Assert.True(manager.gedichtKnoppen.Length >= 4, "the menu needs four poems for this rule");
            // Playable reads whether the first four poem buttons are interactable;
            // ActiveBackground gives the index of the first active background, or -1 when none is
            // active.
            bool[] Playable() => manager.gedichtKnoppen.Take(4).Select(k => k.button.interactable).ToArray();
            int ActiveBackground() => System.Array.FindIndex(manager.backgrounds, b => b.activeSelf);

            // checkPrivileges recomputes buttons, section and background from the saved completion
            // flags; the test calls it after each change before reading them.
            manager.checkPrivileges();
            Assert.Equal(new[] { true, false, false, false }, Playable());
            Assert.Equal((1, 1), (manager.sectionCompleted, ActiveBackground()));

            Level(1).SetCompletedAndSave();
            manager.checkPrivileges();
            // Completing poem 1 before poem 0 leaves the buttons as they were.
            Assert.Equal(new[] { true, false, false, false }, Playable());

            Level(0).SetCompletedAndSave();
            manager.checkPrivileges();
            // Completing poem 0 opens poems 1 to 3 at once and moves to section 2, background 2.
            Assert.Equal(new[] { true, true, true, true }, Playable());
            Assert.Equal((2, 2), (manager.sectionCompleted, ActiveBackground()));
            // Only the current section's background stays active.
            Assert.Single(manager.backgrounds, b => b.activeSelf);

            Level(2).SetCompletedAndSave();
            Level(3).SetCompletedAndSave();
            manager.checkPrivileges();
            Assert.Equal((3, 3), (manager.sectionCompleted, ActiveBackground()));

            world.Relaunch();
            world.Load();
            manager = GameManagerZaldetor.Instance;
            manager.checkPrivileges();
            // After the relaunch the same poems open, from the saved completion flags alone.
            Assert.Equal(new[] { true, true, true, true }, Playable());
            Assert.Equal(3, manager.sectionCompleted);
        }
    }
}
