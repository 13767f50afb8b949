using UnityEngine;

/// <summary>
/// Fills a bar by moving its right anchor between 0 (empty) and 1 (full).
/// </summary>
public class ProgressBarController : MonoBehaviour 
{
	public RectTransform bar;

	float progress;
	bool dirty = false;

	public float Progress
	{
		set 
		{	
			if (value != progress)
			{
				progress = Mathf.Max(0, Mathf.Min(value));
				dirty = true;
			}
		}
	}

	void OnEnable()
	{
		// Empties the bar each time it is shown, so a reused bar starts from zero; the stored
		// progress follows, so any later value is drawn.
		progress = 0;
		bar.anchorMax = new Vector2(0, bar.anchorMax.y);	
	}

	void Update()
	{
		if (dirty)
		{
			// Applied in Update so several Progress changes within one frame cause one layout
			// change.
			bar.anchorMax = new Vector2(progress, bar.anchorMax.y);	
			dirty = false;
		}

	}
}
