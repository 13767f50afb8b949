// Scene "VisualisationsOfflineRenderer": renders every poem in every language with each category
// visualiser and writes PNG previews under <dataPath>/Resources/PoemVizPreviews; a button starts it and
// a text shows the status.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class OfflineRendererScene
    {
        public static void Build(PoemLibrary poems)
        {
            MainScene.AddSettings(poems);
            MainScene.AddLanguageSource();
            GameObject poemRoot = Go("POEMS");
            MainScene.AddPoemSuppliers(poems, poemRoot.transform, poems.Ids);

            var soort = Go("WoordSoortCAT").Add<Visualizer_WoordSoort3_Category>();
            soort.woordSoortPrefab = MainScene.QuadPrefab();
            var lengte = Go("WoordLengteCAT").Add<Visualizer_WoordLengte_Category>();
            lengte.material = Material("ring", Color.white);

            // OnPostRender is a camera callback, so the renderer sits on the camera.
            GameObject cameraObject = Go("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.Add<Camera>();
            var renderer = cameraObject.Add<VisualisationsOfflineRenderer>();
            renderer.poemSuppliers = poemRoot;
            renderer.woordSoortCAT = soort.gameObject;
            renderer.woordLengteCAT = lengte.gameObject;
            renderer.renderTexture = new RenderTexture(512, 512, 24);

            RectTransform canvas = Canvas();
            var view = canvas.Add<VisualisationOfflineRendererView>();
            view.statusText = Ui("Status", canvas).Centered(0, 200, 1000, 400).Text("", 44);
            renderer.statusReceiver.AddListener(view.SetStatus);
            Button render = Btn("RenderAll", canvas, "Render all", 52, renderer.RenderAll);
            ((RectTransform)render.transform).Centered(0, -200, 600, 140);
        }
    }
}
