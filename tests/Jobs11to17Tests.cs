// Jobs 11-17 (PLAN.md "The jobs") played through the host as a player would: visualisations, offline
// previews, the visualiser test scene, the easter egg, usage statistics, poem zoom and the iTween samples.
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test builds its own TestWorld in a using block and disposes it at the end, so no test
    /// inherits another's world.
    /// </summary>
    public class Jobs11to17Tests
    {
        /// <summary>Opens poem 1 and waits for its opening animation (title, words, sheet) to end.</summary>
        static void PlayPoem(TestWorld world)
        {
            // The poem is started directly through the game manager rather than by menu taps.
            // Eight seconds of waiting then let the board settle before any test inspects it.
            world.Load();
            GameManagerZaldetor.Instance.StartGame(1, ProgressRulesTests.Level(1));
            world.Session.Execute("wait 8");
        }

        /// <summary>
        /// Reads the Text component's current text at the moment of the call, so it reflects the
        /// state left by the last command.
        /// </summary>
        static string TextOf(TestWorld world, string name) { return world.Get<Text>(name).text; }

        [Fact]
        public void Job11_Visualisations_SwitchNamesTheCategory_AndHoldingRevealsBehindThePoem()
        {
            using var world = new TestWorld("dutch");
            PlayPoem(world);
            // The first tap from the opening state shows "lengte" and the second brings back
            // "soort", so each tap switches the category label.
            world.Session.Execute("tap VisualisatieSpel");
            Assert.Equal("lengte", TextOf(world, "CategorieSpel"));
            world.Session.Execute("tap VisualisatieSpel");
            Assert.Equal("soort", TextOf(world, "CategorieSpel"));

            // A one-second hold fades the poem image instead: straight after the hold its alpha is
            // below 0.5, and one second later it is above 0.95 again.
            string held = world.Session.Execute("hold VisualisatieSpel 1");
            Assert.DoesNotContain("EXCEPTION", held);
            Assert.True(world.Get<Image>("Spel/Gedicht").color.a < 0.5f);
            world.Session.Execute("wait 1");
            Assert.True(world.Get<Image>("Spel/Gedicht").color.a > 0.95f);
            Assert.Equal("soort", TextOf(world, "CategorieSpel"));   // a hold does not switch
        }

        [Fact]
        public void Job12_OfflinePreviews_ArePngsPerLanguageAndCategory_WithStatusFinished()
        {
            using var world = new TestWorld("dutch");
            world.Load(Scenes.OfflineRenderer);
            var titles = new System.Collections.Generic.List<string>();
            // The listener is attached before the first run, so every NextPoem status from both
            // runs adds its title; every other status is ignored.
            Object.FindObjectOfType<VisualisationsOfflineRenderer>().statusReceiver.AddListener((status, title) =>
            {
                if (status == VisualisationsOfflineRenderer.Status.NextPoem) titles.Add(title);
            });
            // The tap output and the wait output are joined, so an exception logged while
            // rendering or in the two seconds after it fails the test.
            string report = world.Session.Execute("tap RenderAll") + world.Session.Execute("wait 2");
            Assert.DoesNotContain("EXCEPTION", report);
            Assert.Contains("Finished", TextOf(world, "Status"));
            // Three titles in three languages show that the renderer loads each language's own
            // poem rather than reusing one title for all.
            Assert.Contains("Eerste woorden", titles);       // each language from its own poem
            Assert.Contains("Erste Wörter", titles);
            Assert.Contains("First words", titles);
            // perRun holds the count from the first run. The second run must add exactly as many
            // titles again, so it has to render the same poems a second time.
            int perRun = titles.Count;
            report = world.Session.Execute("tap RenderAll") + world.Session.Execute("wait 2");   // and once more
            Assert.DoesNotContain("EXCEPTION", report);
            Assert.Equal(2 * perRun, titles.Count);
            // Previews are nested by language and then category, and named after the poem, the
            // language and the category. That gives 3 languages times 2 categories, or 6 files to
            // check.
            string folder = Path.Combine(world.DataPath, "Resources", "PoemVizPreviews");
            foreach (string language in new[] { "Dutch", "German", "English" })
                foreach (string category in new[] { "woordSoort", "woordLengte" })
                {
                    string png = Path.Combine(folder, language, category, "Preview_campert_jeugd_" + language + "_" + category + ".png");
                    Assert.True(File.Exists(png), png);
                    // The PNG signature begins with byte 0x89, so this checks that the file starts
                    // like PNG data and is not just present.
                    Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
                }
        }

        [Fact]
        public void Job13_VisualizerTestScene_StepsPoems_SwitchesAndBuilds()
        {
            using var world = new TestWorld("dutch");
            world.Load(Scenes.VisualizerTest);
            // The first title is kept so the Volgende-then-Vorige round trip can be checked to
            // land on the same poem.
            string first = TextOf(world, "Titel");
            world.Session.Execute("tap Volgende");
            Assert.NotEqual(first, TextOf(world, "Titel"));
            world.Session.Execute("tap Vorige");
            Assert.Equal(first, TextOf(world, "Titel"));
            Assert.NotNull(world.Session.Find("Category/WoordLengteCat"));

            // Wissel and then Opbouwen are tapped, with three seconds to build; after that
            // BeginToEnd must hold more than five child quads.
            world.Session.Execute("tap Wissel");
            world.Session.Execute("tap Opbouwen");
            world.Session.Execute("wait 3");
            Transform quads = world.Session.Find("BeginToEnd").transform;
            Assert.True(quads.childCount > 5);
            // The solo-on tap, one second of waiting and the solo-off tap are collected into one
            // output, which must carry neither ERROR nor EXCEPTION.
            string solo = world.Session.Execute("tap \"Solo werkwoord\"") + world.Session.Execute("wait 1") + world.Session.Execute("tap \"Solo uit\"");
            Assert.DoesNotContain("ERROR", solo);
            Assert.DoesNotContain("EXCEPTION", solo);
        }

        [Fact]
        public void Job14_EasterEgg_FiveQuickTapsOpenFallingWords_ATapGoesBack()
        {
            using var world = new TestWorld("dutch");
            world.Load();
            // The hamburger menu is opened first. The five Logo taps follow without waits, and
            // right after the fifth the active scene is the easter egg.
            world.Session.Execute("tap Hamburger");
            for (int i = 0; i < 5; i++) world.Session.Execute("tap Logo");
            Assert.Equal(Scenes.EasterEgg, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // After three seconds, words have been spawned under Canvas/Woorden. After ten more,
            // every word still there must sit above y = -200.
            world.Session.Execute("wait 3");
            Transform words = world.Session.Find("Canvas/Woorden").transform;
            Assert.True(words.childCount > 0);
            world.Session.Execute("wait 10");
            foreach (Transform word in words) Assert.True(word.position.y > -200);   // fallen ones are removed

            // A tap at any screen point, here 500 500, leads back to the main game scene.
            world.Session.Execute("tap 500 500");
            Assert.Equal(Scenes.MainGame, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Job15_UsageStatistics_LogStartPuzzlePauseResumeAndQuit()
        {
            using var world = new TestWorld("dutch");
            PlayPoem(world);
            // Going to the background, coming back and quitting stand for pause, resume and end.
            // All three log files read below must exist after the quit.
            world.Session.Execute("background");
            world.Session.Execute("foreground");
            world.Session.Execute("quit");

            // One app start and one puzzle: the StartGame call in PlayPoem counts as the only
            // puzzle started.
            UserStats stats = JsonUtility.FromJson<UserStats>(File.ReadAllText(world.File("logs/UserStats.json")));
            Assert.Equal((1, 1), (stats.appStartCount, stats.totalPuzzlesStarted));
            Assert.Contains("totalPuzzlesStarted: \t1", File.ReadAllText(world.File("logs/UserStats.log")));
            string activity = File.ReadAllText(world.File("logs/AppActivity.log"));
            // IndexOf returns the first occurrence of each marker, or -1 if it is absent. Because
            // started >= 0 and each later index must exceed the one before, the chain proves all
            // four markers are present and in this order.
            int started = activity.IndexOf("STARTED"), paused = activity.IndexOf("PAUSED"),
                resumed = activity.IndexOf("RESUMED"), ended = activity.IndexOf("ENDED");
            Assert.True(started >= 0 && started < paused && paused < resumed && resumed < ended, activity);
            Assert.Contains("activeTimeSinceStart=", activity);
            Assert.Contains("totalActiveTime=", activity);

            // Quit while in the background: the time up to the pause is counted once.
            world.Relaunch();
            // After the relaunch only Load runs, and no poem is played.
            world.Load();
            world.Session.Execute("background");
            // totalActiveDays is read right after going to the background and again after the
            // quit. Equal values mean the quit added nothing for the time spent in the background.
            double atPause = JsonUtility.FromJson<UserStats>(File.ReadAllText(world.File("logs/UserStats.json"))).totalActiveDays;
            world.Session.Execute("quit");
            Assert.Equal(atPause, JsonUtility.FromJson<UserStats>(File.ReadAllText(world.File("logs/UserStats.json"))).totalActiveDays);
        }

        [Fact]
        public void Job16_PoemZoom_PinchZooms_SpringsBack_AndAScreenChangeRefits()
        {
            using var world = new TestWorld("dutch");
            PlayPoem(world);
            Transform poem = world.Session.Find("Spel/Gedicht").transform;
            float fit = poem.localScale.x;                   // fitted: both its smallest and its largest scale
            // Pinching by 3 pushes the scale above 1.1 times the fitted scale. One second later it
            // is back within one percent of that scale.
            world.Session.Execute("pinch 3");
            Assert.True(poem.localScale.x > fit * 1.1f);
            world.Session.Execute("wait 1");
            Assert.InRange(poem.localScale.x, fit * 0.99f, fit * 1.01f);   // springs back from over its largest scale
            // Pinching by 0.3 pushes the scale below 0.9 times the fitted scale, and it likewise
            // returns within a second.
            world.Session.Execute("pinch 0.3");
            Assert.True(poem.localScale.x < fit * 0.9f);
            world.Session.Execute("wait 1");
            Assert.InRange(poem.localScale.x, fit * 0.99f, fit * 1.01f);   // and from under its smallest

            // After a switch to 1920 by 1080 and one second of waiting, the poem is refitted to a
            // scale that differs from the starting one.
            world.Session.Execute("screen 1920 1080");
            world.Session.Execute("wait 1");
            Assert.NotEqual(fit, poem.localScale.x);
        }

        [Fact]
        public void Job17_ITweenSamples_MoveAndRotateBackAndForth()
        {
            using var world = new TestWorld("dutch");
            world.Load(Scenes.ITweenSamples);
            Transform mover = world.Session.Find("MoveSample").transform, rotator = world.Session.Find("RotateSample").transform;
            // The mover starts at x = -2 (checked to two decimals), reaches 0 after one second and
            // is back at -2 after the next, so each leg takes about a second.
            Assert.Equal(-2f, mover.position.x, 2);
            world.Session.Execute("wait 1");
            Assert.Equal(0f, mover.position.x, 1);
            // Worked numbers: |w| < 0.92 means a half-angle above about 23.1 degrees, so a turn of
            // about 46 degrees or more. Later, |w| > 0.996 means a half-angle under about 5.1
            // degrees.
            Assert.True(Mathf.Abs(rotator.rotation.w) < 0.92f);   // turned more than 45 degrees: w = cos(angle / 2)
            world.Session.Execute("wait 1");
            Assert.Equal(-2f, mover.position.x, 1);
            world.Session.Execute("wait 0.6");
            Assert.True(Mathf.Abs(rotator.rotation.w) > 0.996f);   // back within 10 degrees
            // The object listing printed by Show must mention iTween somewhere.
            Assert.Contains("iTween", world.Session.Show());
        }
    }
}
