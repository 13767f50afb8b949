// Rules of the main scene's services: the own poem's saved words and slots (MyPoem), the usage
// statistics files (UserActionLogger / UserStatsUtils), the colours of word classes and word
// lengths, and the recitation events of the AudioEngine.
using System.IO;
using System.Linq;
using data;
using data.categories;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SceneRulesTests
    {
        static MyPoem.MyPoemData ReadSaved(string file)
        {
            // Reads the save straight from disk with JsonUtility, so the assertions see what was
            // written, not what is in memory.
            return JsonUtility.FromJson<MyPoem.MyPoemData>(File.ReadAllText(file));
        }

        static (int row, int word)[] Slots(MyPoem.MyPoemData data, string word)
        {
            // Gives one word's slots as (row, word) pairs. Single throws unless the word appears
            // exactly once in the list, so a word whose slots were all emptied must still keep its
            // entry.
            return data.myWords.Single(w => w.word == word).wordPos.Select(p => (p.row, p.word)).ToArray();
        }

        /// <summary>Fills the chest with the first poem's marked words (woord, huis, gedicht), as completing it does.</summary>
        static MyPoem FillChest()
        {
            GameManagerZaldetor manager = GameManagerZaldetor.Instance;
            // Adds the words that getAllMyPoemWords returns for the poem at menu position 0.
            manager.AddWords(ProgressRulesTests.Level(0).poemSupplier.GetPoemVO().getAllMyPoemWords());
            return manager.myPoem;
        }

        [Fact]
        public void OwnPoem_IsSavedPerLanguageAsJson_WithItsSlots()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            MyPoem myPoem = FillChest();
            // The Dutch chest file carries the NL prefix; the German one later carries DE.
            string dutchFile = world.File("progress/NL__0__myPoem.progress");
            // Words are saved in the order they were added.
            Assert.Equal(new[] { "woord", "huis", "gedicht" }, ReadSaved(dutchFile).myWords.Select(w => w.word));
            // The word class is stored as the text of its enum name.
            Assert.Equal("zelfstandigNaamwoord", ReadSaved(dutchFile).myWords[0].wordType);

            // Slots are named by (line, word index) and saved as (line, chunk index with spaces).
            myPoem.AddNewPosition("woord", new Vector2(1, 1));
            myPoem.AddNewPosition("huis", new Vector2(2, 2));
            myPoem.AddNewPosition("gedicht", new Vector2(2, 3));
            // Empties the slot where gedicht was just placed.
            myPoem.removeWord(new Vector2(2, 3));
            MyPoem.MyPoemData saved = ReadSaved(dutchFile);
            Assert.Equal(new[] { (1, 2) }, Slots(saved, "woord"));
            Assert.Equal(new[] { (2, 4) }, Slots(saved, "huis"));
            // The emptied word keeps its entry, with no slot left.
            Assert.Empty(Slots(saved, "gedicht"));

            world.Relaunch();
            world.Load();
            myPoem = GameManagerZaldetor.Instance.myPoem;
            // LoadFromDisk refills myPoemData from the file written in the earlier session.
            myPoem.LoadFromDisk();
            Assert.Equal(new[] { (1, 2) }, Slots(myPoem.myPoemData, "woord"));
            // All three words come back, gedicht included, though it has no slot.
            Assert.Equal(3, myPoem.myPoemData.myWords.Count);

            // An unreadable file leaves the words in memory as they are.
            File.WriteAllText(dutchFile, "{ \"myWords\": [ {");
            // The cut-off JSON cannot be parsed, and the three words already in memory stay.
            myPoem.LoadFromDisk();
            Assert.Equal(3, myPoem.myPoemData.myWords.Count);

            // The German chest is its own file and starts empty.
            string dutchText = "{ \"customTitle\": \"NL\", \"myWords\": [ { \"word\": \"woord\" } ] }";
            // A small known Dutch file, used to show that the German session neither reads nor
            // rewrites it.
            File.WriteAllText(dutchFile, dutchText);
            PlayerPrefs.SetString("lang", "german");
            world.Relaunch();
            world.Load();
            myPoem = GameManagerZaldetor.Instance.myPoem;
            myPoem.LoadFromDisk();
            // None of the Dutch words reach the German chest.
            Assert.Empty(myPoem.myPoemData.myWords);
            Assert.True(File.Exists(world.File("progress/DE__0__myPoem.progress")));
            // The Dutch file still holds exactly the text written before the switch.
            Assert.Equal(dutchText, File.ReadAllText(dutchFile));
        }

        [Fact]
        public void OwnPoem_PlacingAndEmptyingASlot_TouchesOnlyThatSlot()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            MyPoem myPoem = FillChest();
            myPoem.AddNewPosition("woord", new Vector2(0, 0));
            myPoem.AddNewPosition("huis", new Vector2(0, 2));
            myPoem.AddNewPosition("gedicht", new Vector2(0, 1));
            // Emptying the middle slot leaves both neighbouring slots in place.
            myPoem.removeWord(new Vector2(0, 1));
            MyPoem.MyPoemData saved = ReadSaved(world.File("progress/NL__0__myPoem.progress"));
            Assert.Equal(new[] { (0, 0) }, Slots(saved, "woord"));
            Assert.Equal(new[] { (0, 4) }, Slots(saved, "huis"));
            Assert.Empty(Slots(saved, "gedicht"));

            // A word placed in a filled slot takes it over.
            myPoem.AddNewPosition("gedicht", new Vector2(0, 2));
            saved = ReadSaved(world.File("progress/NL__0__myPoem.progress"));
            // huis loses the slot to gedicht and keeps no slot of its own.
            Assert.Empty(Slots(saved, "huis"));
            // gedicht is saved at the slot it took over, chunk 4.
            Assert.Equal(new[] { (0, 4) }, Slots(saved, "gedicht"));
        }

        [Fact]
        public void UsageStats_AreCountedInLogsFiles_UnderTheLanguagePlayed_AndKeptAcrossLaunches()
        {
            using var world = new TestWorld("german");
            world.Load();
            // The statistics are kept as logs/UserStats.json, and Read parses the file from disk
            // every time it is called.
            string json = world.File("logs/UserStats.json");
            UserStats Read() => JsonUtility.FromJson<UserStats>(File.ReadAllText(json));
            Assert.True(File.Exists(world.File("logs/AppActivity.log")));
            // The first load counts one app start.
            Assert.Equal(1, Read().appStartCount);

            LevelProgress level = ProgressRulesTests.Level(1);
            // Starting the game on the poem at menu position 1 counts one puzzle start for that
            // poem.
            GameManagerZaldetor.Instance.StartGame(1, level);
            UserActionLogger.Instance.Stats_PuzzleRestarted();
            UserActionLogger.Instance.Stats_PuzzleRestarted();
            UserActionLogger.Instance.Stats_PuzzleCompleted();

            UserStats stats = Read();
            // One start, two restarts and one completion, both in the totals and for that poem.
            Assert.Equal((1, 2, 1), (stats.totalPuzzlesStarted, stats.totalPuzzlesRestarted, stats.totalPuzzlesCompleted));
            PoemInOneLanguageStats poem = UserStatsUtils.GetPoemInOneLanguageStats(stats, level.poemSupplier.poemID);
            Assert.Equal((1, 2, 1), (poem.startCount, poem.restartCount, poem.completedCount));
            // The counts are kept per poem: the poem at menu position 0 shows no start.
            Assert.Equal(0, UserStatsUtils.GetPoemInOneLanguageStats(stats, ProgressRulesTests.Level(0).poemSupplier.poemID).startCount);
            // UserStats.log is a readable summary written alongside the JSON.
            string log = File.ReadAllText(world.File("logs/UserStats.log"));
            Assert.Contains("totalPuzzlesStarted: \t1", log);
            Assert.Contains("totalPuzzlesRestarted: \t2", log);
            // App starts are broken down by NL/DE/EN, and the single launch counts as German.
            Assert.Contains("appStartCount (NL/DE/EN): \t1 (0/1/0)", log);
            Assert.Contains("German:\tstartCount=1\trestartCount=2\tcompletedCount=1", log);

            world.Relaunch();
            world.Load();
            stats = Read();
            // A second launch raises appStartCount to 2, while the puzzle counts from the first
            // launch, 1 started and 2 restarted, are kept.
            Assert.Equal((2, 1, 2), (stats.appStartCount, stats.totalPuzzlesStarted, stats.totalPuzzlesRestarted));
            // AppActivity.log is added to rather than replaced: one STARTED line per launch.
            Assert.Equal(2, File.ReadAllLines(world.File("logs/AppActivity.log")).Count(l => l.Contains("STARTED")));
        }

        [Fact]
        public void WordClassColours_DifferPerClass_AndWordLengthColoursCoverThePoemsLengths()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            ColorsForWoordSoorten classColours = ColorsForWoordSoorten.Instance;
            foreach (string suffix in new[] { "nl", "de", "en" })
            {
                // As WordRenderController asks: by the word's class description.
                var classes = PoemDataTests.ShippedPoemIds()
                    .SelectMany(id => PoemDataTests.WordsInLineOrder(PoemDataTests.ShippedPoem((string)id[0], suffix)))
                    .Select(w => w.WordProperties.GetPropertyFor(CategoryType.woordSoort).Description).Distinct().ToList();
                // Looks up each colour as WordRenderController does, turning the class description
                // back into a WoordSoort.
                var colours = classes.Select(c => classColours.GetColor(WoordSoortUtil.GetWoordSoortByName(c))).ToList();
                // Every word class used in this language's shipped poems gets a different colour.
                Assert.Equal(classes.Count, colours.Distinct().Count());
                // No class falls back to missingColor.
                Assert.DoesNotContain(classColours.missingColor, colours);
            }

            // Each poem gets its own gradient from its shortest to its longest word, lengths between included.
            ColorsForWoordLengte lengthColours = ColorsForWoordLengte.Instance;
            lengthColours.InitGradients(PoemDataTests.ShippedPoem("campert_jeugd", "nl").WordLengths);   // 2..8, no 7
            // The keys still run from 2 to 8: Range(2, 7) yields seven lengths, so the missing 7
            // gets a colour too.
            Assert.Equal(Enumerable.Range(2, 7), lengthColours.colorDictionary.Keys.OrderBy(k => k));
            // Each of those seven lengths has its own colour.
            Assert.Equal(7, lengthColours.colorDictionary.Values.Distinct().Count());
            int[] lengths = PoemDataTests.ShippedPoem("introGame", "nl").WordLengths;
            lengthColours.InitGradients(lengths);
            // Calling it again with another poem's lengths gives keys from that poem's shortest to
            // its longest length.
            Assert.Equal(Enumerable.Range(lengths.Min(), lengths.Max() - lengths.Min() + 1), lengthColours.colorDictionary.Keys.OrderBy(k => k));
            Assert.True(lengthColours.shortestWordColor == lengthColours.colorDictionary[lengths.Min()]);
            // The gradient's end colours are the ones given to the shortest and the longest word.
            Assert.True(lengthColours.longestWordColor == lengthColours.colorDictionary[lengths.Max()]);
        }

        [Fact]
        public void Recitation_RaisesStartedAndStopped_OnStop_OnAnotherSound_AndAtItsEnd()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            AudioEngine audio = AudioEngine.Instance;
            int started = 0, stopped = 0;
            audio.PoemStartedEvent.AddListener(() => started++);
            audio.PoemStoppedEvent.AddListener(() => stopped++);
            // PlayCurrentLevelPoemAudio plays for the current level progress, so it is set to the
            // poem at menu position 1.
            AppProgress.Instance.currentLevelProgress = ProgressRulesTests.Level(1);

            audio.PlayCurrentLevelPoemAudio();
            Assert.Equal((1, 0, true), (started, stopped, audio.IsPoemAudioPlaying));
            // The clip length sets the timing of the runs below.
            float length = audio.GetComponent<AudioSource>().clip.length;
            // The recitation clip is the one named by the poem id.
            Assert.Equal(ProgressRulesTests.Level(1).poemSupplier.poemID, audio.GetComponent<AudioSource>().clip.name);
            audio.Stop();
            // A second Stop, with nothing playing, raises no further stopped event.
            audio.Stop();
            Assert.Equal((1, 1, false), (started, stopped, audio.IsPoemAudioPlaying));

            audio.PlayCurrentLevelPoemAudio();
            // Halfway through the clip it is still playing and no stop has fired.
            world.Session.Run(length / 2);
            Assert.Equal((2, 1, true), (started, stopped, audio.IsPoemAudioPlaying));
            // Running half a second past the end shows that the clip's end raises the stopped
            // event by itself.
            world.Session.Run(length / 2 + 0.5f);
            Assert.Equal((2, 2, false), (started, stopped, audio.IsPoemAudioPlaying));

            audio.PlayCurrentLevelPoemAudio();
            // Another sound ends the recitation: starting the level-complete sound raises the
            // stopped event.
            audio.PlayLevelComplete();
            Assert.Equal((3, 3), (started, stopped));
            world.Session.Run(audio.levelCompleteClip.length + 0.5f);
            // No extra stopped event follows when the level-complete sound ends.
            Assert.Equal(3, stopped);

            // No recitation for the poem: nothing plays, no event.
            audio.dutchPoemClips = new AudioClip[0];
            audio.PlayCurrentLevelPoemAudio();
            // Nothing starts and no started event is raised.
            Assert.Equal((3, false), (started, audio.IsPoemAudioPlaying));
        }
    }
}
