// The scene names the scripts load, each with its builder (registered with the engine's SceneManager).
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string LanguageSelect = "LanguageSelect";
        /// <summary>SceneSettings.MainGame.</summary>
        public static readonly string MainGame = SceneSettings.MainGame;
        /// <summary>The easter egg (falling words); the main scene's SceneSettings.EasterEgg names it.</summary>
        public const string EasterEgg = "Joepie";
        /// <summary>The offline preview renderer (VisualisationsOfflineRenderer).</summary>
        public const string OfflineRenderer = "VisualisationsOfflineRenderer";
        public const string VisualizerTest = "VisualizerTest";
        public const string ITweenSamples = "iTweenSamples";

        public static readonly string[] Names = { LanguageSelect, MainGame, EasterEgg, OfflineRenderer, VisualizerTest, ITweenSamples };

        public static void RegisterAll(PoemLibrary poems)
        {
            SceneManager.RegisterScene(LanguageSelect, LanguageSelectScene.Build);
            SceneManager.RegisterScene(MainGame, () => new MainScene(poems).Build());
            SceneManager.RegisterScene(EasterEgg, () => EasterEggScene.Build(poems));
            SceneManager.RegisterScene(OfflineRenderer, () => OfflineRendererScene.Build(poems));
            SceneManager.RegisterScene(VisualizerTest, () => VisualizerTestScene.Build(poems));
            SceneManager.RegisterScene(ITweenSamples, ITweenSampleScene.Build);
        }
    }
}
