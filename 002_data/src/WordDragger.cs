using System.Collections;
using System.Collections.Generic;
using data.categories;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sits on a word container. WordListAutoScroller hands it the drag that pulls the word out of the
/// list; the word then follows the finger on the drag layer and, on release, fills the slot under
/// the finger or falls back into the list. Holding a list word highlights its word class.
/// </summary>
public class WordDragger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private const int NO_POINTER = -1;
    private const float FALL_BACK_TIME = 0.25f;

    /// <summary>
    /// Pointer that holds a word. Shared by all words, so only one word is dragged at a time.
    /// </summary>
    private static int draggingPointerID = NO_POINTER;

    /// <summary>
    /// The word whose class is highlighted now; only that word switches the highlight off again.
    /// </summary>
    private static WordDragger soloHolder;

    /// <summary>
    /// The pointer of the drag that took this word; WordListAutoScroller reads its pointerId.
    /// </summary>
    public PointerEventData thisPointerId;

    private WordData wordData;
    private RectTransform rectTransformComponent;

    private bool isDragging = false;
    private Vector2 grabOffset;
    private Vector2 lastPointerPosition;
    private Vector3 positionInList;
    private List<WordData> slots = new List<WordData>();

    /// <summary>
    /// Called before a poem is built: no pointer holds a word any more.
    /// </summary>
    public static void InitializePointerIDs()
    {
        draggingPointerID = NO_POINTER;
        soloHolder = null;
    }

    void Awake()
    {
        wordData = GetComponent<WordData>();
        rectTransformComponent = GetComponent<RectTransform>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (wordData != null && wordData.WordStatus == WordData.Status.WordInList && SingleTouchInteractonController.IsFree)
        {
            EnableSolo();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A drag that took the word out of the list ends in EndDragging, which comes after this.
        if (!isDragging)
        {
            DisableSolo();
        }
    }

    /// <summary>
    /// Takes the word out of the list onto the drag layer. Returns false when the word is not in
    /// the list, another word is held, or something else (the begin animation, a falling word)
    /// holds the input.
    /// </summary>
    public bool DragFromList(PointerEventData eventData)
    {
        if (isDragging || draggingPointerID != NO_POINTER || wordData == null || wordData.WordStatus != WordData.Status.WordInList)
        {
            return false;
        }

        if (!SingleTouchInteractonController.IsFree &&
            !SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.WordListScroller))
        {
            return false;
        }

        SingleTouchInteractonController.SetSourceToWord(eventData.pointerId);
        draggingPointerID = eventData.pointerId;
        thisPointerId = eventData;
        isDragging = true;
        // For a second finger this is the word held by the other finger.
        WordListAutoScroller.Instance.CurrentlyDraggedWordByOtherFinger = this;

        positionInList = rectTransformComponent.position;
        grabOffset = (Vector2)rectTransformComponent.position - eventData.position;
        rectTransformComponent.SetParent(PoemToContainers.Instance.targetDragLayer.transform, false);
        wordData.WordStatus = WordData.Status.Dragging;

        EnableSolo();

        slots = GetFreeSlots();
        UpdatePosition(eventData);
        return true;
    }

    /// <summary>
    /// Moves the word with the finger; the free slot under the finger becomes snappable.
    /// </summary>
    public void UpdatePosition(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }

        lastPointerPosition = eventData.position;
        rectTransformComponent.position = eventData.position + grabOffset;

        WordData slotUnderPointer = GetSlotUnderPointer();
        foreach (WordData slot in slots)
        {
            if (slot == null)
            {
                continue;
            }

            if (slot == slotUnderPointer)
            {
                if (slot.WordStatus == WordData.Status.WordIsSlot)
                {
                    slot.WordStatus = WordData.Status.WordIsSlotSnappable;
                }
            }
            else if (slot.WordStatus == WordData.Status.WordIsSlotSnappable)
            {
                slot.WordStatus = WordData.Status.WordIsSlot;
            }
        }
    }

    /// <summary>
    /// Drops the word at the finger's last position. The pointer id is not compared: a held word
    /// must never stay behind without a finger.
    /// </summary>
    public void EndDragging(int pointerId)
    {
        if (!isDragging)
        {
            return;
        }

        isDragging = false;
        draggingPointerID = NO_POINTER;
        DisableSolo();

        WordData target = GetSlotUnderPointer();
        foreach (WordData slot in slots)
        {
            if (slot != null && slot.WordStatus == WordData.Status.WordIsSlotSnappable)
            {
                slot.WordStatus = WordData.Status.WordIsSlot;
            }
        }

        LevelProgress levelProgress = AppProgress.Instance.currentLevelProgress;

        if (GameManagerZaldetor.Instance.playingMyPoem)
        {
            if (target != null)
            {
                PlaceInMyPoem(target);
            }
            else
            {
                FallBack();
            }
        }
        else if (target != null && levelProgress.defaultLevel.OnDropWordIsCorrect(wordData.WordVO, target.WordVO))
        {
            PlaceInPoem(target, levelProgress);
        }
        else
        {
            levelProgress.ClearComboAndSave();
            FallBack();
        }
    }

    private void PlaceInPoem(WordData slot, LevelProgress levelProgress)
    {
        // A snappable slot may still be growing; that tween would scale the filled word.
        iTween.Stop(slot.gameObject);
        slot.WordStatus = WordData.Status.WordInPoemCorrect;

        MultiRowWordListBuilder.Instance.AddToRemovedWords(wordData.WordVO);
        MultiRowWordListBuilder.Instance.RebuildAll();
        Destroy(gameObject);
        SingleTouchInteractonController.Free();

        // Progress is kept by the slot's word, as the poem is rebuilt from its positions.
        GameProgressStep step = levelProgress.UpdateScoreCorrectAndSave(slot.WordVO);
        if (step == null)
        {
            return;
        }

        ScoreViewController.Instance.AddScore(step);

        if (step.PoemComplete)
        {
            CompletePoem(levelProgress);
        }
    }

    private void CompletePoem(LevelProgress levelProgress)
    {
        // The chest gets the poem's words only the first time the poem is completed.
        bool firstCompletion = !levelProgress.GetCompleted();
        levelProgress.SetCompletedAndSave();
        UserActionLogger.Instance.Stats_PuzzleCompleted();

        if (firstCompletion)
        {
            // Loaded first, so the words earned earlier are kept when the chest is saved.
            GameManagerZaldetor.Instance.myPoem.LoadFromDisk();
            GameManagerZaldetor.Instance.AddWords(levelProgress.poemSupplier.GetPoemVO().getAllMyPoemWords());
        }

        PoemToContainers.Instance.AnimateSchatkist();
        PoemToContainers.Instance.OnPoemComplete();
        GameViewController.Instance.showBacktohome();
    }

    /// <summary>
    /// Any word fits any empty slot of the own poem. The word stays in the list, so it can be
    /// placed again.
    /// </summary>
    private void PlaceInMyPoem(WordData slot)
    {
        string word = wordData.WordVO.Word;
        GameObject slotObject = slot.gameObject;

        slotObject.GetChildByName("Text").GetComponent<Text>().text = word;
        slot.WordStatus = WordData.Status.MyPoemSlotted;
        slot.isFilled = true;
        slotObject.AddComponent<Button>();
        // Clicking a filled slot empties it again, as for the words PoemToContainers restores.
        slotObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            PoemToContainers.Instance.RemoveFromGame(slotObject);
        });

        // MyPoem stores the word index doubled: the chunk index (with spaces) PoemToContainers reads back.
        GameManagerZaldetor.Instance.myPoem.AddNewPosition(word, new Vector2(slot.WordVO.LineIndex, slot.WordVO.WordIndex));

        MultiRowWordListBuilder.Instance.RebuildAll();
        Destroy(gameObject);
        SingleTouchInteractonController.Free();
    }

    private void FallBack()
    {
        SingleTouchInteractonController.Source = SingleTouchInteractonController.BlockSource.WordFallingBack;
        StartCoroutine(FallBackToList(rectTransformComponent.position, positionInList));
    }

    private IEnumerator FallBackToList(Vector3 from, Vector3 to)
    {
        float time = 0f;
        while (time < FALL_BACK_TIME)
        {
            time += Time.deltaTime;
            rectTransformComponent.position = Vector3.Lerp(from, to, time / FALL_BACK_TIME);
            yield return null;
        }

        // The rebuild puts the word back in its sorted place in the list, as WordInList.
        MultiRowWordListBuilder.Instance.RebuildAll();
        Destroy(gameObject);

        // A scroll that started meanwhile has taken the block over; it is left alone.
        if (SingleTouchInteractonController.IsBlockedBy(SingleTouchInteractonController.BlockSource.WordFallingBack))
        {
            SingleTouchInteractonController.Free();
        }
    }

    /// <summary>
    /// Empty slots this word may be dropped on: those of its word class, or in the own poem every
    /// empty slot.
    /// </summary>
    private List<WordData> GetFreeSlots()
    {
        List<WordData> result = new List<WordData>();

        if (GameManagerZaldetor.Instance.playingMyPoem)
        {
            foreach (WordRenderController wordRenderController in PoemToContainers.Instance.WordRenderControllersFromPoem)
            {
                WordData slot = wordRenderController.GetComponent<WordData>();
                if (IsFreeSlot(slot))
                {
                    result.Add(slot);
                }
            }
        }
        else
        {
            string description = wordData.WordVO.WordProperties.GetPropertyFor(CategoryType.woordSoort).Description;
            foreach (RectTransform rectTransform in PoemToContainers.Instance.GetSlotRectTransforms(description))
            {
                WordData slot = rectTransform.GetComponent<WordData>();
                if (IsFreeSlot(slot))
                {
                    result.Add(slot);
                }
            }
        }

        return result;
    }

    private static bool IsFreeSlot(WordData slot)
    {
        return slot != null && slot.WordVO != null && !slot.isFilled &&
            (slot.WordStatus == WordData.Status.WordIsSlot || slot.WordStatus == WordData.Status.WordIsSlotSnappable);
    }

    /// <summary>
    /// The free slot whose screen rect holds the finger; a slot that is already snappable (and so
    /// grown over its neighbours) wins.
    /// </summary>
    private WordData GetSlotUnderPointer()
    {
        WordData found = null;
        foreach (WordData slot in slots)
        {
            if (IsFreeSlot(slot) && ContainsScreenPoint(slot.GetComponent<RectTransform>(), lastPointerPosition))
            {
                if (slot.WordStatus == WordData.Status.WordIsSlotSnappable)
                {
                    return slot;
                }
                if (found == null)
                {
                    found = slot;
                }
            }
        }
        return found;
    }

    private static bool ContainsScreenPoint(RectTransform rectTransform, Vector2 point)
    {
        // Bottom-left, top-left, top-right, bottom-right; on the overlay canvas these are screen
        // pixels.
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        return point.x >= corners[0].x && point.x <= corners[2].x &&
            point.y >= corners[0].y && point.y <= corners[2].y;
    }

    private void EnableSolo()
    {
        // In the own poem any word fits any slot, so no word class is singled out.
        if (GameManagerZaldetor.Instance.playingMyPoem)
        {
            return;
        }
        soloHolder = this;
        GameViewController.Instance.EnableWordTypeSolo(wordData.WordVO);
    }

    private void DisableSolo()
    {
        if (soloHolder == this)
        {
            soloHolder = null;
            GameViewController.Instance.DisableWordTypeSolo();
        }
    }
}
