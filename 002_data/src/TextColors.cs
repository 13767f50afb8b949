using UnityEngine;

/// <summary>
/// Text colours of the words, title and writer. The NoSheet colours are used while the poem sheet
/// is hidden, on the dark background; the others on the light sheet.
/// </summary>
public class TextColors : MonoBehaviour
{
	public Color dragging = Color.black;
	public Color poemWithoutViz = new Color(0.1f, 0.1f, 0.1f, 1f);
	public Color title = new Color(0.1f, 0.1f, 0.1f, 1f);
	public Color titleNoSheet = Color.white;
	public Color writer = new Color(0.3f, 0.3f, 0.3f, 1f);
	public Color writerNoSheet = new Color(0.85f, 0.85f, 0.85f, 1f);
	public Color wordInList = Color.black;
	public Color wordInListNonSolo = new Color(0f, 0f, 0f, 0.3f);

	public TextColors()
	{
		Instance = this;
	}

	public static TextColors Instance { get; private set; }
}
