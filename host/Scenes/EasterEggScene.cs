// Scene "Joepie" (SceneSettings.EasterEgg): the words of a random poem fall down the screen and are
// removed below it; a tap goes back to the game.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class EasterEggScene
    {
        public static void Build(PoemLibrary poems)
        {
            MainScene.AddSettings(poems);
            MainScene.AddLanguageSource();
            GameObject poemRoot = Go("POEMS");
            MainScene.AddPoemSuppliers(poems, poemRoot.transform, poems.Ids);

            RectTransform canvas = Canvas();
            Ui("Achtergrond", canvas).Image(Dark, false);
            Ui("Joepie", canvas).Band(1, 200, -60).Text("Joepie!", 90);
            RectTransform words = Ui("Woorden", canvas);

            RectTransform floor = Ui("Vloer", canvas).Band(0, 40);
            floor.Add<BoxCollider2D>();
            floor.Add<Floor>();

            var game = Go("JoepieGame").Add<JoepieGame>();
            game.POEMS = poemRoot;
            game.targetWordLayer = words;
            game.poemWordPrefab = MainScene.WordPrefab();
            game.physicsMaterial = new PhysicsMaterial2D();
        }
    }
}
