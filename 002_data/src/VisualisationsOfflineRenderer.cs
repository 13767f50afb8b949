/*
 * Renders every poem in every language with each of two visualizers and writes each frame as a PNG
 * under the Resources folder. RenderAll loads the poems and their languages into parallel arrays,
 * deactivates both visualizers and sets the indices to zero. Each Update then prepares the current
 * poem/visualizer pair, and OnPostRender reads the frame back, saves it and advances the
 * visualizer index, wrapping to the next poem. OnPostRender runs only when the script sits on a
 * camera. When the poem index reaches the end, rendering stops and Finished is reported through
 * the UnityEvent.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;

/*
 * GENERAL IDEA
 * Render every poem in every language with each visualizer and write the
 * result as a PNG preview.
 * 
 * PROJECTRULE!
 * - texturename == filename
 */
public class VisualisationsOfflineRenderer : MonoBehaviour
{
    public GameObject poemSuppliers;

    public GameObject woordSoortCAT;
    public GameObject woordLengteCAT;

    public RenderTexture renderTexture;

    /// <summary>
    /// Awake applies this as Application.targetFrameRate; each rendered frame yields one image, so
    /// it caps the number of images per second.
    /// </summary>
    [Range(1, 120)]
    public int targetFps = 120;

    public bool saveToDisk = true;

    /* position tracker */
    private int poemIndex = -1;
    /// <summary>
    /// Both indices are -1 until InitIndices. poemIndex walks the parallel poemVOs/poemLanguages
    /// arrays and visualizerIndex walks visualizers.
    /// </summary>
    private int visualizerIndex = -1;

    /* constant data */
    private AbstractVisualizer[] visualizers;
    private Language[] poemLanguages;
    private PoemVO[] poemVOs;

    /* loop control */
    private bool renderLoop;

    /* status publishing */
    public StatusUpdateCallback statusReceiver = new StatusUpdateCallback();

    #region API
    [System.Serializable]
    public class StatusUpdateCallback : UnityEvent<Status, string>
    {

    }

    public enum Status
    {
        Initialisation,
        NextPoem,
        RenderVisualisation,
        Finished
    }

    void Awake()
    {
        Debug.Log("WARNING " + targetFps + " FPS!");
        Application.targetFrameRate = targetFps;
    }

    public void RenderAll()
    {
        // A second call while rendering is ignored; after Finished, a new call rebuilds all data
        // and starts over.
        if (!renderLoop)
        {
            InitRendering();
            renderLoop = true;
        }
    }
    #endregion API

    #region Implementation
    void InitRendering()
    {
        SendStatus(Status.Initialisation);

        InitPoems();
        InitVisualizers();
        InitIndices();
    }

    void InitPoems()
    {
        Debug.Log("InitPoems()");
        System.Collections.Generic.List<PoemVO> poemVOs = new System.Collections.Generic.List<PoemVO>();
        System.Collections.Generic.List<Language> poemLanguages = new System.Collections.Generic.List<Language>();
        // Every Language value is used, so the entry count is suppliers × languages. For example,
        // 3 suppliers and 2 languages give 6 entries, ordered by supplier with the languages
        // inside.
        Language[] possibleLanguages = (Language[])System.Enum.GetValues(typeof(Language));

        MultiLanguagePoemSupplier[] suppliers = poemSuppliers.GetComponentsInChildren<MultiLanguagePoemSupplier>();

        foreach (MultiLanguagePoemSupplier supplier in suppliers)
        {
            // Awake parsed only the current language; every language is parsed here.
            supplier.CreatePoemVOsAndAudioPaths();
            foreach (Language language in possibleLanguages)
            {
                // GetPoemVO gives the poem in the current language, so that language is set first.
                LanguageManager.CurrentLanguageWithoutSaving = language;
                PoemVO poemvo = supplier.GetPoemVO();
                poemVOs.Add(poemvo);
                // Both lists grow together, so one index gives a poem and the language it was read
                // in.
                poemLanguages.Add(language);
                Debug.Log(string.Format("- added poem {0} in {1}", poemvo.Title, language));
            }
        }
        Debug.Log(string.Format("- {0} poems added", poemVOs.Count));

        this.poemVOs = poemVOs.ToArray();
        this.poemLanguages = poemLanguages.ToArray();
    }

    void InitVisualizers()
    {
        visualizers = new AbstractVisualizer[] {
			woordSoortCAT.GetComponent<AbstractVisualizer>(),
			woordLengteCAT.GetComponent<AbstractVisualizer>()
			};

        // All visualizers start inactive; RenderVisualisation activates only the one in use.
        foreach (AbstractVisualizer vis in visualizers)
        {
            vis.gameObject.SetActive(false);
        }
    }

    void InitIndices()
    {
        poemIndex = 0;
        visualizerIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (renderLoop)
        {
            // Checked before any indexing, so the Update after the last image ends the loop
            // instead of reading past the arrays.
            if (poemIndex == poemVOs.Length)
            {
                renderLoop = false;
                EndOfRender();
            }
            else
            {
                // Per-poem setup runs only for the first visualizer of each poem.
                if (visualizerIndex == 0)
                {
                    InitSinglePoem();
                }

                RenderVisualisation();
            }
        }
    }

    void InitSinglePoem()
    {
        // Gradients and language are set before any visualizer builds, because InitFromPoem runs
        // later in this same Update.
        ColorsForWoordLengte.Instance.InitGradients(poemVOs[poemIndex].WordLengths);
        LanguageManager.CurrentLanguageWithoutSaving = poemLanguages[poemIndex];
        SendStatus(Status.NextPoem, poemVOs[poemIndex].Title);
    }

    void RenderVisualisation()
    {
        string title = poemVOs[poemIndex].Title;
        SendStatus(Status.RenderVisualisation, string.Format("{0}/{1}: \"{2}\" \nas {3}",
            (poemIndex + 1),
            poemVOs.Length,
            title,
            visualizers[visualizerIndex].GetCategoryType()));

        AbstractVisualizer visualizer = null;
        // Only the indexed visualizer is active, so the frame shows a single visualization.
        foreach (AbstractVisualizer vis in visualizers)
        {
            if (vis == visualizers[visualizerIndex])
            {
                visualizer = vis;
                visualizer.gameObject.SetActive(true);
            }
            else
            {
                vis.gameObject.SetActive(false);
            }
        }

        // The forced size makes the visualizer lay out for the render texture's dimensions instead
        // of the screen's.
        visualizer.useForcedScreenWidth = true;
        visualizer.forcedScreenWidthForOfflineRender = this.renderTexture.width;
        visualizer.forcedScreenHeightForOfflineRender = this.renderTexture.height;

        Debug.Log(string.Concat("RENDERING ", title, ": ", visualizer));
        visualizer.InitFromPoem(poemVOs[poemIndex]);
        visualizer.SetAllVisible();
    }

    void OnPostRender()
    {
        string writingPath = null;

        // The output path is built from the indices before they advance at the end of this method.
        if (renderLoop)
        {
            writingPath = GetWritingPathFor(poemVOs[poemIndex], poemLanguages[poemIndex], visualizers[visualizerIndex].GetCategoryType());
        }

        if (renderLoop)
        {

            if (saveToDisk)
            {
                int width = this.renderTexture.width;
                int height = this.renderTexture.height;

                // Create a 2D texture to create a PNG out of
                Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
                // ReadPixels copies from the render target active at this point, starting at its
                // lower-left corner, into the new texture.
                texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                texture.Apply();

                // Encode texture into PNG
                byte[] bytes = texture.EncodeToPNG();
                // The texture is made anew each frame, so each one is released once encoded.
                Destroy(texture);

                // Save it to disk
                IOUtils.EnsureParentDirectory(writingPath);
                File.WriteAllBytes(writingPath, bytes);

                Debug.Log("Image written to " + writingPath);
            }
            else
            {
                Debug.Log("NOT writing image to " + writingPath);
            }

            // Example: with 2 visualizers the pairs go (0,0), (0,1), (1,0) and so on. When
            // poemIndex reaches poemVOs.Length, the next Update ends the loop.
            ++visualizerIndex;
            if (visualizerIndex == visualizers.Length)
            {
                visualizerIndex = 0;
                ++poemIndex;
            }
        }
    }

    void EndOfRender()
    {
        renderLoop = false;
        SendStatus(Status.Finished);
    }

    /// <summary>
    /// Example: a poem with Id 7 gives Preview_7_&lt;language&gt;_&lt;category&gt;.png, where
    /// language and category are written as their enum names.
    /// </summary>
    public static string GetFilenameFor(PoemVO poemVO, Language language, data.categories.CategoryType catType)
    {
        return string.Format("Preview_{0}_{1}_{2}.png",
            poemVO.Id,
            language.ToString(),
            catType);
    }

    public static string GetFilenameWithFoldersFor(PoemVO poemVO, Language language, data.categories.CategoryType catType)
    {
        // Nests the file under language and then category folders, relative to Resources.
        return string.Format("PoemVizPreviews/{0}/{1}/{2}", language, catType, GetFilenameFor(poemVO, language, catType));
    }

    public static string GetWritingPathFor(PoemVO poemVO, Language language, data.categories.CategoryType catType)
    {
        // In the editor Application.dataPath is the project's Assets folder, so previews are
        // written into its Resources folder.
        string finalPath = string.Format("{0}/Resources/{1}", Application.dataPath, GetFilenameWithFoldersFor(poemVO, language, catType));
        return finalPath;
    }

    void SendStatus(Status s)
    {
        // Nothing is sent when no event object is assigned; this form sends an empty message.
        if (statusReceiver != null)
        {
            statusReceiver.Invoke(s, string.Empty);
        }
    }

    void SendStatus(Status s, string msg)
    {
        if (statusReceiver != null)
        {
            statusReceiver.Invoke(s, msg);
        }
    }

    #endregion Implementation
}
