/*
 * Destroys its object once its world bounds lie entirely below y = 0. On its second Update (frame
 * == 1), it copies the RectTransform's sizeDelta into the box collider.
 */
using UnityEngine;

public class OutOfBoundsRemover : MonoBehaviour {

	private RectTransform rt;
	private int frame = 0;

	void Awake() {
		rt = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
		if( frame == 1 ) {
			SetCollider();
		}

		Bounds b = rt.GetWorldBounds();
		if( b.max.y < 0 ) {
			Destroy( gameObject );
		}
		frame++;
	}

	void SetCollider() {
		GetComponent<BoxCollider2D>().size = GetComponent<RectTransform>().sizeDelta;
	}
}
