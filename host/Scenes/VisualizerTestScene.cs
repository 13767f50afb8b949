// Scene "VisualizerTest": one poem at a time with a category visualiser (word lengths) and a
// begin-to-end visualiser (word classes): next / previous poem, switch, dissolve / create / clear, and
// solo buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The test controller receives the visualisers and poem texts directly; unlike the main scene,
    /// no language manager or poem supplier objects are created, only the settings and audio engine
    /// from AddSettings.
    /// </summary>
    public static class VisualizerTestScene
    {
        public static void Build(PoemLibrary poems)
        {
            MainScene.AddSettings(poems);

            var beginToEnd = Go("BeginToEnd").Add<Visualizer_WoordSoort2_BeginToEnd>();
            beginToEnd.woordSoortPrefab = MainScene.QuadPrefab();
            var category = Go("Category").Add<Visualizer_WoordLengte_Category>();
            category.material = Material("ring", Color.white);

            var test = Go("VisualizerTestController").Add<VisualizerTestController>();
            test.beginToEndVisualizer = beginToEnd;
            test.categoryVisualizer = category;
            // Takes the Dutch text of each poem and drops ids that have none, so this array can be
            // shorter than poems.Ids and its indices need not match the id order.
            test.poemJSONs = poems.Ids.Select(id => poems.Get(id, Language.Dutch)).Where(a => a != null).ToArray();

            RectTransform canvas = Canvas();
            test.poemTitleText = Ui("Titel", canvas).Band(1, 120, -40).Text("", 56);
            test.wordText = Ui("Woorden", canvas).Band(1, 100, -160).Text("", 40);

            RectTransform buttons = Ui("Knoppen", canvas).Band(0, 520, 20);
            // Counts the buttons placed so far; the local Btn below captures it and advances it on
            // every call.
            int n = 0;
            // Shadows SceneKit.Btn inside Build, so each call below also places its button in the
            // grid, in call order.
            void Btn(string name, RectTransform parent, string label, int size, UnityEngine.Events.UnityAction onClick)
            {
                // Three columns, from the top left.
                var rt = (RectTransform)SceneKit.Btn(name, parent, label, size, onClick).transform;
                // Button n goes to column n % 3 and row n / 3. For example, n = 4 gives 25 + 350 =
                // 375 and -130, the middle of the second row; the eleven buttons fill four rows,
                // the last holding two.
                rt.Box(0, 1, 25 + (n % 3) * 350, -(n / 3) * 130, 330, 110);
                n++;
            }
            Btn("Vorige", buttons, "Vorige", 44, test.PreviousPoem);
            Btn("Volgende", buttons, "Volgende", 44, test.NextPoem);
            Btn("Wissel", buttons, "Wissel", 44, test.Switch);
            Btn("Oplossen", buttons, "Oplossen", 44, test.Dissolve);
            Btn("Opbouwen", buttons, "Opbouwen", 44, test.Create);
            Btn("Leeg", buttons, "Leeg", 44, test.Clear);
            Btn("Solo 3", buttons, "Solo 3", 44, () => test.Solo3(true));
            Btn("Solo werkwoord", buttons, "Solo werkwoord", 40, () => test.SoloWerkwoord(true));
            Btn("Solo zelfst. nw.", buttons, "Solo zelfst. nw.", 40, () => test.SoloZelfstandigNaamwoord(true));
            Btn("Solo uit", buttons, "Solo uit", 44, () => test.Solo3(false));
            Btn("Spel", buttons, "Spel", 44, test.LoadGame);
        }
    }
}
