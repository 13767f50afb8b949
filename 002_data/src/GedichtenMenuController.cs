/*
 * Holds the data for the poem menu buttons and can fill it from a JSON array file in
 * StreamingAssets through the nested JsonHelper. Start prepares the button list and reads layout
 * values from the background and the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

public class GedichtenMenuController : MonoBehaviour {

    public GameObject KnoppenContainer;
    public GameObject KnopPrefab;
    public GameObject background;
    public GameObject firstKnop;

    public GedichtKnopData[] gedichtKnopData;
    private List<GameObject> knoppen;
    private string gedichtKnoppenFilename = "gedichtKnoppen.json";

	// Use this for initialization
	void Start () {
        knoppen = new List<GameObject>();
        RectTransform rectTr = gameObject.GetComponent<RectTransform>();
        float height = background.GetComponent<RectTransform>().offsetMin.y;
        float tempLastButtonHeight = Screen.height;
    }

    public void SetHeight(float o) {
	
    }	
	
	// Update is called once per frame
	void Update () {
	
	}

    private void provideKnoppenData(){
        int i = 0;
        foreach (Transform child in KnoppenContainer.transform){
            i++;
        }
    }


    private void loadGedichtKnoppenData() {
        
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, gedichtKnoppenFilename);
        // When the file is absent, gedichtKnopData keeps whatever it held before, such as values
        // set in the inspector.
        if (File.Exists(filePath)) {
            string dataAsJson = File.ReadAllText(filePath);
            this.gedichtKnopData = JsonHelper.getJsonArray<GedichtKnopData>(dataAsJson);
        }
    }

    

    public class JsonHelper {
        public static T[] getJsonArray<T>(string json) {
            // JsonUtility cannot parse a top-level JSON array, so the text is wrapped in an object
            // whose single field name matches Wrapper.array; for example "[{...},{...}]" becomes {
            // "array": [{...},{...}]}.
            string newJson = "{ \"array\": " + json + "}";
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
            return wrapper.array;

        }
        /// <summary>
        /// JsonUtility only fills types marked Serializable.
        /// </summary>
        [System.Serializable]
        private class Wrapper<T> {
            public T[] array;
        }
    }
}
