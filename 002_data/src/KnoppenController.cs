/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class KnoppenController : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
		
	}
}
