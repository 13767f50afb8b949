/*
 * Keeps one static record of what currently holds touch interaction. Source is Nothing when free,
 * and a word drag also remembers its pointer ID, so only that pointer matches IsBlockedByWord.
 */
using UnityEngine;

public class SingleTouchInteractonController : MonoBehaviour
{
    public enum BlockSource
    {
        Nothing = 0,
        Game,
        Slot,
        WordDragging,
        WordFallingBack,
        WordListScroller,
        Mover,
        Zoomer,
        VisualisationSwitch
    }

    private static BlockSource source = BlockSource.Nothing;
    public static BlockSource Source {
        get
        {
            return source;
        }
        // Setting WordDragging here is refused with an error and leaves Source unchanged, so word
        // drags must go through SetSourceToWord to record their pointer.
        set
        {
            if (value == BlockSource.WordDragging)
            {
                UnityEngine.Debug.LogError("Please use SetSourceToWord()");
                return;
            }
            if (source != value)
                source = value;
        }
    }

    private static int wordPointerID;
    /// <summary>
    /// Has no effect while a word drag already holds the block, so the first dragging pointer keeps
    /// it until Source is set to something else.
    /// </summary>
    public static void SetSourceToWord(int pointerID)
    {
        if (source != BlockSource.WordDragging)
        {
            source = BlockSource.WordDragging;
            wordPointerID = pointerID;
        }
    }

    public static void Free()
    {
        Source = BlockSource.Nothing;
    }

    public static bool IsFree
    {
        get { return source == BlockSource.Nothing; }
    }

    public static bool IsBlockedByWord( int pointerID )
    {
        return source == BlockSource.WordDragging && wordPointerID == pointerID;
    }


    public static bool IsBlockedBy( BlockSource bs )
    {
        // Logs the misuse but still returns whether any word drag holds the block, whatever its
        // pointer.
        if(bs == BlockSource.WordDragging)
        {
            UnityEngine.Debug.LogError("Please use IsBlockedByWord(pointerID)");
        }
        return source == bs;
    }

    public static bool IsBlocked
    {
        get { return source != BlockSource.Nothing; }
    }
}
