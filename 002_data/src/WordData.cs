using UnityEngine;
using UnityEngine.Assertions;
using data;
using gamesetup;

[ExecuteInEditMode]
public class WordData : MonoBehaviour
{
	public WordData extraSpaceOnLeft, extraSpaceOnRight; // Associated spaces
	public WordData wordDataLeft, wordDataRight; // words to the left and right

	public data.WordVO WordVO { get; private set; }

	public data.SpaceVO SpaceVO { get; private set; }

	// object this is children of, as slot
	public GameObject slotObj;

	public bool isFilled;
	public Vector2 slotPosition;

	private WordRenderController wordRenderer;
	public float endFadeDelay = 2f;

	private bool requestUpdateRender = true;

	/// <summary>
	/// Only an ExtraSpacer removes itself, and only when each neighbour is missing or solved; a
	/// null neighbour counts as correct, so a spacer at a line end goes once its one neighbour is
	/// solved.
	/// </summary>
	public void DestroyExtraSpaceForNeightbouringWordsInPoemCorrect () {
		if (WordStatus != Status.ExtraSpacer) {
			return;
		}

		bool rightIsCorrect = true;

		if(wordDataRight != null) { 
			rightIsCorrect = (wordDataRight.WordStatus == Status.WordInPoemCorrect || wordDataRight.WordStatus == Status.WordInPoemCorrectWithoutCanvas);
		}

		bool leftIsCorrect = true;

		if(wordDataLeft != null) {
			leftIsCorrect = (wordDataLeft.WordStatus == Status.WordInPoemCorrect || wordDataLeft.WordStatus == Status.WordInPoemCorrectWithoutCanvas);
		}

		if(rightIsCorrect && leftIsCorrect) {
			Destroy(this.gameObject);
		}
	}

	public PoemVO PoemVO { get; private set; }

	/// <summary>
	/// Every assignment ends by requesting a redraw, so the conditions above never stop one; the
	/// next Update redraws even when the status is unchanged.
	/// </summary>
	public Status WordStatus {
		get { return wordStatus; }
		set {
			// The previous status is kept before overwriting, so LastWordStatus holds the value
			// before the latest set, even when the same value is set twice.
			lastWordStatus = wordStatus;
			wordStatus = value;
            // Mirrors the status into a public field so it shows in the Inspector; the property
            // never reads it back.
            wordStatusForEditor = value;

			if( lastWordStatus != wordStatus ) {
                if (WordStatus != Status.MyPoemSlotted || lastWordStatus != Status.MyPoemSlotted ) { 
				    requestUpdateRender = true;
                }
			}
			if( WordStatus == Status.MyPoemPreviouslySlotted ) {
				requestUpdateRender = false;
			}
            requestUpdateRender = true;
        }
    }
    public Status wordStatusForEditor = Status.Undefined;
    public enum Status {
		SpaceChunkInactive,	//inactive extra space chunk in level select
		SpaceChunkActive,	//active extra space chunk in level select
		ExtraSpacer,		//extra space in poem display...

		WordInList,	//word in the list
		WordInListTransparent, // word going to the list again: transparent
		Dragging, 	//dragging a word currently
		DraggingTransparent, // word back to list: transparency mode
		WordInPoemCorrect, //solved word in poem: correct
		WordInPoemCorrectWithoutCanvas,
		WordIsSlot, 	//Slot for a word
		WordIsSlotSemiTrans, // become slot transparently (will become WordIsSlotSnappable)
		WordIsSlotSnappable,	//snappable slot (when word is dragged over)
		EmptyLine, //for extra emptyspace above/below poem

		Undefined,

		MyPoemSlotted,
		MyPoemPreviouslySlotted
	}

	private Status wordStatus = Status.Undefined;
    private Status lastWordStatus = Status.Undefined;

    public Status LastWordStatus {
        get { return lastWordStatus; }
    }

	/// <summary>
	/// Spacer setup: WordVO stays null, so Update leaves the GameObject's name unchanged for these.
	/// </summary>
	public void Init(SpaceVO spaceVO, Status wordStatus){
		this.SpaceVO = spaceVO;
		this.WordStatus = wordStatus;
	}
	public void Init(PoemVO poemVO, WordVO wordVO, Status wordStatus) {
		this.PoemVO = poemVO;
        this.WordVO = wordVO;
		this.WordStatus = wordStatus;
	}

    // Use this for initialization
	void Awake(){
		// Runs in Awake so iTween is set up on this object before any tween is started on it.
		iTween.Init(this.gameObject);
	}
	void Start ()
	{
		// Fetched in Start, so an Update before Start would hit a null renderer; Unity runs Start
		// before the first Update.
		wordRenderer = this.gameObject.GetRequiredComponent<WordRenderController>();
	}

    // Update is called once per frame
    void Update() {
        // Drawing is batched to at most once per frame however many times the status changed in
        // between.
        if (requestUpdateRender) {
            wordRenderer.UpdateDisplay();
            if( WordVO != null ) {
                this.gameObject.name = WordVO.Word + " (" + WordStatus + ")";
            }
            requestUpdateRender = false;
        }
    }

    public bool getIfMyPoem() {
        return true;
    }
}
