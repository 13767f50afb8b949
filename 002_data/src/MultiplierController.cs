/*
 * Shows a row of coin objects for the current combo count through a static instance that other
 * game code can reach.
 */
using UnityEngine;

public class MultiplierController : MonoBehaviour {

    public static MultiplierController Instance {
        get;
        private set;
    }

    public GameObject[] multiCoins;

    /// <summary>
    /// Holds the value last passed to SetMultiplier.
    /// </summary>
    private int comboCount;

    // Use this for initialization

    public MultiplierController() {
        Instance = this;
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void ShowCoins(int count) {
        for (int i = 0; i < multiCoins.Length; i++) {
            // The comparison is <=, so count 0 still shows the first coin, count 2 shows coins 0
            // to 2, and a negative count hides them all.
            if (i <= count) {
                multiCoins[i].SetActive(true);
            } else {
                multiCoins[i].SetActive(false);
            }
        }
    }

    public void SetMultiplier(int count) {
        comboCount = count;
        ShowCoins(comboCount);
    }
}
