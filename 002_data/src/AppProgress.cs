/*
 * Tracks saved progress for every level path and exposes itself through the static Instance. On
 * Start each LevelProgress under each path object is loaded from disk, and with the testing flag
 * on each is also marked completed and saved. GetTotalScore adds up the high scores.
 */
using UnityEngine;

public class AppProgress : MonoBehaviour
{
	public bool testingUnlockAllLevels = false;
	
	public int totalScore = 0;
	public GameObject[] progressPaths;
	
	private LevelProgress[][] mainLevels;
	public LevelProgress currentLevelProgress;
	
	public AppProgress()
	{
		Instance = this;
	}

	public static AppProgress Instance { get; private set; }

	void Start()
	{
		CreateLevelProgressObjects();
	}
	
	void Update()
	{
	}

	public int GetTotalScore() {
		int score = 0;
		foreach(GameObject go in progressPaths) {
			// Reads the LevelProgress on the path object itself, not its children.
			int levelScore = go.GetComponent<LevelProgress>().GetHighscore();
			score += levelScore;
		}
		return score;
	}

	private void CreateLevelProgressObjects()
	{
		// Sized for 13 paths; slot i holds the LevelProgress components found under
		// progressPaths[i].
		mainLevels = new LevelProgress[13][];

		for(int i = 0; i<progressPaths.Length; i++){
			GameObject pathObj = progressPaths[i];
			mainLevels[i] = pathObj.GetComponentsInChildren<LevelProgress>();
			
			foreach(LevelProgress lp in mainLevels[i])
			{
				lp.LoadFromDisk();
				if(testingUnlockAllLevels)
				{
					lp.SetCompletedAndSave();
				}
            }
		}
	}
	

	
}
