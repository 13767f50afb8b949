/*
 * Starts an endless ping-pong move of this object by 2 along x.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour {

	void Start () {
		iTween.MoveBy( gameObject, iTween.Hash( "x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1 ) );
	}
}
