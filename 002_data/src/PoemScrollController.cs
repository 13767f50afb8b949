using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class PoemScrollController : MonoBehaviour {
	
	void Start () {

	}
	
	void Update () {
		
	}
}
