/*
 * Loads the easter-egg scene once Click is called clicksToActivate times within
 * secondsForThoseClicks. A fixed-length list holds the latest click times. OnEnable seeds it with
 * -1000 so that early clicks cannot trigger the scene. After activation, further clicks are
 * ignored until the component is enabled again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class JoepieActivator : MonoBehaviour {

	private bool activated = false;

	[Range(2, 10)]
	public int clicksToActivate = 5;
	public float secondsForThoseClicks = 1.5f;
	private List<float> lastNTimes = new List<float>();

	void OnEnable() {
		this.activated = false;
		lastNTimes.Clear();
		for( int i = 0; i < clicksToActivate; i++ ) {
			lastNTimes.Add(-1000);
		}
	}

	public void Click() {
		if( activated ) return;
		lastNTimes.RemoveAt(0);
		lastNTimes.Add( Time.fixedTime );

		float duration = lastNTimes[clicksToActivate-1] - lastNTimes[0];

		if( duration < secondsForThoseClicks ) {
			this.activated = true;
			EnableJoepie();
		}
	}

	private void EnableJoepie() {
		SceneManager.LoadScene( SceneSettings.Instance.EasterEgg );
	}
}
