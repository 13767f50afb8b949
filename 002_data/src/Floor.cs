using UnityEngine;

public class Floor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	int w = -1;
	// Update is called once per frame
	void Update () {
		// The collider is resized only when the screen width changes, such as on rotation, not
		// every frame.
		if( w != Screen.width ) {
			w = Screen.width;
			GetComponent<BoxCollider2D>().size = new Vector2( GetComponent<RectTransform>().GetWidth(), GetComponent<RectTransform>().GetHeight() );
		}
	}

}
