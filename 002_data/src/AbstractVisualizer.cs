/*
 * Base for the poem visualizers. Subclasses build their display from a poem, control overall and
 * per-chunk visibility and fade level, report their category and refit themselves to the screen.
 * Update calls that refit whenever the screen width or height differs from the last seen size.
 */
using data.categories;
using UnityEngine;

public abstract class AbstractVisualizer : MonoBehaviour
{
    public float nonUsePixelsTop;

    /*
	 * For rendering images exactly our size, we shouldn't fit out video inside screen.
	 */
    public bool useForcedScreenWidth = false;
    public float forcedScreenWidthForOfflineRender = 512;
    public float forcedScreenHeightForOfflineRender = 512;

    /// <summary>
    /// These start at -1, which no screen size can equal, so the first Update always calls
    /// FitInsideScreenAfterOrientationChange once.
    /// </summary>
    private int lastWidth = -1;
    private int lastHeigh = -1;

    /// <summary>
    /// Copies the top bar's height only when a TopMenuBarView exists; otherwise nonUsePixelsTop
    /// keeps its inspector value.
    /// </summary>
    protected void SetNonUsePixelsTopOnStart()
    {
        if (TopMenuBarView.Instance != null)
        {
            nonUsePixelsTop = TopMenuBarView.Instance.Height;
        }
    }

    public abstract void InitFromPoem(PoemVO poemVO);

    public abstract void SetAllVisible();

    public abstract void SetAllInvisible();

    public abstract void SetVisibility(bool visible);

    public abstract void SetVisibility(int uniqueChunkIndex, bool visible);

    public abstract void SetFadeOutLevel(float ip);

    public abstract void FitInsideScreenAfterOrientationChange();

    public abstract CategoryType GetCategoryType();

    #region UnityAPI
    void Update()
    {
        if (Screen.width != lastWidth || Screen.height != lastHeigh)
        {
            FitInsideScreenAfterOrientationChange();
            lastWidth = Screen.width;
            lastHeigh = Screen.height;
        }
    }
    #endregion UnityAPI
}
