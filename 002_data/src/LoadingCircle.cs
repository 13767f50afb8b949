/*
 * Spins a UI element about its z axis at 500 degrees per second, scaled by frame time so the speed
 * holds at any frame rate.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour {

    RectTransform rectComponent;
    float rotateSpeed = 500f;

    void Start() {
        rectComponent = GetComponent<RectTransform>();
    }

    void Update() {
        rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
