/*
 * Publishes the last constructed pause menu view as the static Instance, set from the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PauseMenuView : MonoBehaviour {

	public static PauseMenuView Instance {
		get; private set;
	}

	public PauseMenuView() {
		Instance = this;
	}
}
