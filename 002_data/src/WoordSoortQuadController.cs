/*
 * Drives one quad that stands for either a word category or a single word. It colours the quad by
 * woordSoort, names the GameObject after its chunk IDs, and sizes and places it according to Type.
 * In Category mode the quad's area grows with its chunk count, and each quad is placed against a
 * sibling laid out earlier, so siblings must be updated in order. In BeginToEnd mode quads sit
 * side by side by poemWordVizIndex. Fading takes two steps: setting FadeDown only marks a change,
 * and DoTweenFade later applies it.
 */
using System.Collections.Generic;
using data;


using UnityEngine;

public class WoordSoortQuadController : MonoBehaviour
{
    /// <summary>
    /// Bounds is a struct, so the property hands out a copy. It is refilled on each Category layout
    /// pass.
    /// </summary>
    private Bounds categoryRotatingV3Bounds = new Bounds();
    public Bounds CategoryRotatingV3Bounds
    {
        get { return categoryRotatingV3Bounds; }
    }
    /// <summary>
    /// Changing Type does not rename the object. UpdateName reads it on the next WoordSoort,
    /// WordName or chunk-ID change.
    /// </summary>
    private VisualizerType type = VisualizerType.Category;
    public VisualizerType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }
    public bool tweenEnabled = false;

    public int poemWordVizIndex;

    /// <summary>
    /// A value of -1 means not yet ordered: Category layout leaves the quad untouched until a sort
    /// index is assigned.
    /// </summary>
    public int sortIndex = -1;
    /// <summary>
    /// In Category mode this multiplies the chunk count before the square root. In BeginToEnd mode
    /// it is the fraction of the full width that one quad takes.
    /// </summary>
    private float sizeMultiplier = 1.0f;
    public float SizeMultiplier
    {
        get { return sizeMultiplier; }
        set { sizeMultiplier = value; }
    }

    /// <summary>
    /// In the cat rotating solo bar version, I put the woordsoorten in a fixed order
    /// Next to the bars of a multi-element word, there needs to be space for other words,
    /// So this sortIndex is used to be able to swap objects in a list.
    /// </summary>
    

    #region variables  
    private WoordSoort woordSoort = WoordSoort.UNDEFINED;
    public WoordSoort WoordSoort
    {
        get { return woordSoort; }
        set { woordSoort = value; UpdateColorFromWoordSoort(); UpdateName(); }
    }

    private string wordName = string.Empty;
    public string WordName
    {
        get { return wordName; }
        set { wordName = value; UpdateName(); }
    }
   
    


    /// <summary>
    /// The setter stores the caller's list itself, so later Add/RemoveUniqueChunkID calls change
    /// that same list.
    /// </summary>
    private List<int> uniqueChunkIDs = new List<int>();
    public List<int> UniqueChunkIDs
    {
        set { uniqueChunkIDs = value; UpdateName(); }
    }


    /// <summary>
    /// A missing ID only logs an error and leaves the name unchanged.
    /// </summary>
    public void RemoveUniqueChunkID(int uniqueChunkID)
    {
        if (!uniqueChunkIDs.Contains(uniqueChunkID))
        {
            Debug.LogError("Cant remove unique chunk id. Not there!");
            return;
        }
        uniqueChunkIDs.Remove(uniqueChunkID);
        UpdateName();
    }

   

    /// <summary>
    /// Duplicates are refused, so the count used for size and name counts each chunk once.
    /// </summary>
    public void AddUniqueChunkID(int uniqueChunkID)
    {
        if (uniqueChunkIDs.Contains(uniqueChunkID))
        {
            Debug.LogError("Cant add unique chunk id. Already there!");
            return;
        }

        uniqueChunkIDs.Add(uniqueChunkID);
        UpdateName();
    }

   


    #endregion
    #region variables - visualise

    // cached components
    Material material;

    // render props
    float r;
    float g;
    float b;
    /// <summary>
    /// Alpha is kept apart from the category colour, so a colour change keeps the current fade
    /// level.
    /// </summary>
    private float a = 1.0f;

    
    private bool fadeDown = false;
    /// <summary>
    /// Only a real change sets fadeDownChanged, so assigning the same value again starts no new
    /// fade.
    /// </summary>
    public bool FadeDown  {
        get { return fadeDown; }
        set
        {
            // animate only once
            if (fadeDown != value)
            {
                fadeDown = value;
                fadeDownChanged = true;
            }
        }
    }

    private bool fadeDownChanged = false;


    #endregion
    #region MonoBehaviour functions     

    void Awake()
    {
       // Reading .material gives this renderer its own material instance, so recolouring one quad
       // leaves the others alone.
       material = GetComponent<MeshRenderer>().material;
        categoryRotatingV3Bounds = new Bounds();
    }

   
    void Start()
    {
        // Applies the colour again in case WoordSoort was set while material was still null.
        UpdateColorFromWoordSoort();
    }
   
   #endregion


    #region set renderprops 

    void UpdateColorFromWoordSoort()
    {
        // color always
            if (material != null)
        {
            Color col = ColorsForWoordSoorten.Instance.GetColor(woordSoort);

            r = col.r;
            g = col.g;
            b = col.b;

            UpdateMaterialColor();
        }
    }

    void UpdateMaterialColor()
    {
        material.color = new Color(r, g, b, a);
    }

    /// <summary>
    /// Also the iTween onupdate target, which is called by name with each interpolated value.
    /// </summary>
    public void SetAlpha(float a)
    {
        this.a = a;
        UpdateMaterialColor();
    }

    void UpdateName()
    {
        // IDs are joined with ", " and the trailing separator is cut off, giving the category
        // followed by " - 3(4, 7, 9)". With no IDs the result is " - 0()".
        if (type == VisualizerType.Category)
        {
            string ids = string.Empty;
            foreach (int id in uniqueChunkIDs)
            {
                ids = ids + id + ", ";
            }
            if (ids.Length > 1)
            {
                ids = ids.Substring(0, ids.Length - 2);
            }
            name = woordSoort.ToString() + " - " + uniqueChunkIDs.Count + "(" + ids + ")";
        }
        else
        {
            // The ID is shown only when exactly one chunk ID is held. Zero or several IDs give
            // "undefined".
            string idText = "undefined";
            if (uniqueChunkIDs.Count == 1)
            {
                idText = uniqueChunkIDs[0].ToString();
            }
            name = wordName + " (id=" + idText + ", " + woordSoort.ToString() + ")";
        }
    }

    #endregion


    #region updateSize and position
    public void UpdateSizeAndPosition(float screenWidth, float screenheight)
    {
        // Other VisualizerType values leave the transform as it is.
        switch (type)
        {
            case VisualizerType.Category:
               UpdateSizeAndPositionCategoryV3Rotating(screenWidth, screenheight);
                break;
            case VisualizerType.BeginToEnd:
                UpdateSizeAndPositionBeginToEnd(screenWidth, screenheight);
                break;
                
        }
    }
    
   

    void UpdateSizeAndPositionCategoryV3Rotating(float screenWidth, float screenHeight)
    {
        if (sortIndex == -1)
        {
            return;
        }

        // Units are screen heights: the height is 1 and the width equals the aspect ratio, so
        // 1920x1080 gives a width of about 1.78.
        float height = 1f;
        float width = 1f / screenHeight * screenWidth;


        float maxWidth = width * VisualizerSettings.Instance.MaxWidthPercentage;
        float maxHeight = height * VisualizerSettings.Instance.MaxHeightPercentage;

        // smallest is the side of a quad holding one chunk. The side grows with the square root,
        // so area is proportional to chunk count times sizeMultiplier. Example: smallest 1 with 4
        // IDs gives a side of 2.
        float smallest = 2 * Mathf.Min(maxWidth, maxHeight);

        float nrOfWordsMultiplied = uniqueChunkIDs.Count * sizeMultiplier;
        float sizeFactor = Mathf.Sqrt(nrOfWordsMultiplied);
        sizeFactor *= smallest;

        gameObject.transform.localScale = new Vector3(sizeFactor, sizeFactor, 1f);

        float posX = 0;
        float posY = 0;


        int mod4 = sortIndex % 4;
        // Quad 0 has its bottom-right corner at the origin. Quads 1 to 3 follow clockwise around
        // it, filling the four quadrants. Quads 4 to 7 attach to sibling index minus 4, and quads
        // 8 to 11 attach to sibling index minus 7.
        if (sortIndex == 0)
        {
            posX = -sizeFactor / 2;
            posY = +sizeFactor / 2;
        }
        else if (sortIndex < 8)
        {
            // prev is fetched by sibling order in the parent. Sibling order must therefore match
            // sortIndex, and that sibling must already be laid out this pass, or this quad is
            // placed against a stale position.
            Transform prev;

            if (sortIndex < 4)
            {
                prev = transform.parent.GetChild(Mathf.Max(0, sortIndex - 1));//Pos at top right corner (rotated button)
            }
            else
            {
                prev = transform.parent.GetChild(Mathf.Max(0, sortIndex - 4));//Pos at bottom right corner (real button)
            }


            // mod4 picks the side: 0 is above prev with right edges aligned, 1 is to the right
            // with bottoms aligned, 2 is below with left edges aligned, and 3 is to the left with
            // tops aligned.
            if (mod4 == 0)
            {
                posX = prev.localPosition.x + prev.localScale.x / 2 - sizeFactor / 2;
                posY = prev.localPosition.y + prev.localScale.y / 2 + sizeFactor / 2;
            }
            else if (mod4 == 1)
            {
                posX = prev.localPosition.x + prev.localScale.x / 2 + sizeFactor / 2;
                posY = prev.localPosition.y - prev.localScale.y / 2 + sizeFactor / 2;
            }
            else if (mod4 == 2)
            {
                posX = prev.localPosition.x - prev.localScale.x / 2 + sizeFactor / 2;
                posY = prev.localPosition.y - prev.localScale.y / 2 - sizeFactor / 2;
            }
            else if (mod4 == 3)
            {
                posX = prev.localPosition.x - prev.localScale.x / 2 - sizeFactor / 2;
                posY = prev.localPosition.y + prev.localScale.y / 2 - sizeFactor / 2;
            }
        }
        else if (sortIndex < 12)
        {
           
            Transform prev = transform.parent.GetChild(Mathf.Max(0, sortIndex - 7));//Pos next to the button in the end (stable button)            
            // Same sides as above with the other alignment: 0 is above with left edges aligned, 1
            // is right with tops aligned, 2 is below with right edges aligned, and 3 is left with
            // bottoms aligned.
            if (mod4 == 0)
            {
                posX = prev.localPosition.x - prev.localScale.x / 2 + sizeFactor / 2;
                posY = prev.localPosition.y + prev.localScale.y / 2 + sizeFactor / 2;
            }
            else if (mod4 == 1)
            {
                posX = prev.localPosition.x + prev.localScale.x / 2 + sizeFactor / 2;
                posY = prev.localPosition.y + prev.localScale.y / 2 - sizeFactor / 2;
            }
            else if (mod4 == 2)
            {
                posX = prev.localPosition.x + prev.localScale.x / 2 - sizeFactor / 2;
                posY = prev.localPosition.y - prev.localScale.y / 2 - sizeFactor / 2;
            }
            else if (mod4 == 3)
            {
                posX = prev.localPosition.x - prev.localScale.x / 2 - sizeFactor / 2;
                posY = prev.localPosition.y - prev.localScale.y / 2 + sizeFactor / 2;
            }
        }
        else
        {
            posX = 5;
            Debug.LogError("Implement more woordsoorten!!!");
        }


       
        // z is kept so the depth order stays the same. The bounds add 0.1 in front and behind so
        // they have thickness.
        float posZ = gameObject.transform.localPosition.z;

        gameObject.transform.localPosition = new Vector3(posX, posY, posZ);
        categoryRotatingV3Bounds.SetMinMax(new Vector3(posX - sizeFactor / 2, posY - sizeFactor / 2, posZ - .1f), new Vector3(posX + sizeFactor / 2, posY + sizeFactor / 2, posZ + .1f));
    }
   

    void UpdateSizeAndPositionBeginToEnd(float screenWidth, float screenHeight)
    {
        // Here the full height spans 2 units, and the width is 2 times the aspect ratio times
        // MaxWidthPercentage.
        float height = 2f * VisualizerSettings.Instance.MaxHeightPercentage;
        
        float width = 2f / screenHeight * screenWidth * VisualizerSettings.Instance.MaxWidthPercentage;



        float leftMostX = -width / 2;
        // Each quad takes sizeMultiplier of the row width. Example: width 2, multiplier 0.1 and
        // index 3 give a scale of 0.2 and posX = -1 + 0.2 × 3.5 = -0.3.
        float maxW = width * sizeMultiplier;
        gameObject.transform.localScale = new Vector3(maxW, height, 1f);

        // The pivot is the quad centre, so quad 0's centre lies half a quad in from the left edge.
        float posX = leftMostX + maxW * (poemWordVizIndex + 0.5f);
        float posY = 0;
        float z = gameObject.transform.localPosition.z;
        gameObject.transform.localPosition = new Vector3(posX, posY, z);
        
    

    }
    #endregion 




    /// <summary>
    /// Call after setting FadeDown. The flag is cleared so each change fades only once.
    /// </summary>
    public void DoTweenFade()
    {
        if (fadeDownChanged)
        {
            TweenFade(fadeDown);
            fadeDownChanged = false;
        }
    }

    void TweenFade(bool down)
    {

       float from = a;
       
           
        // Fading down targets AlphaForNonSolo and fading up targets full opacity. If alpha is
        // already at the target, nothing happens.
        float to =  down ? VisualizerSettings.Instance.AlphaForNonSolo : 1;

        if (from != to)
        {
            if (tweenEnabled)
            {
                Debug.LogError("triggering this multiple times, causes more and more lag. memory leak in iTween??");
                // Stopping this object's tweens first keeps an older tween from fighting the new
                // one. The new tween starts from the current alpha.
                iTween.Stop(gameObject);
                iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", WordRenderSettings.Instance.alphaTweenTime, "onupdate", "SetAlpha"));
            }
            else {
                // Without tweening, the alpha jumps to the target at once.
                SetAlpha(to);
            }
           
        }
      

    }
}
