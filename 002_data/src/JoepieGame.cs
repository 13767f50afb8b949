/*
 * Shows the words of a randomly chosen poem falling from above the screen as physics bodies, and
 * any mouse press or touch loads the main game scene. Because w starts at -1, the first Update
 * rebuilds the state, and later Updates rebuild it whenever the screen width changes: existing
 * words are destroyed, a poem is picked, and words is filled with all of its words. After that,
 * each frame has a 10% chance to spawn one word, which is removed from words so it never falls
 * twice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using data;
using UnityEngine.SceneManagement;

public class JoepieGame : MonoBehaviour {

	public GameObject POEMS;

	public RectTransform targetWordLayer;
	public GameObject poemWordPrefab;
	public PhysicsMaterial2D physicsMaterial;

	PoemVO poemVO;
	List<WordVO> words;

	// Use this for initialization
	void Start () {
	
	}

	void ChooseRandomPoem() {
		// Random Poem
		MultiLanguagePoemSupplier[] mps = POEMS.GetComponentsInChildren<MultiLanguagePoemSupplier>();
		int r = Random.Range(0, mps.Length);
		this.poemVO = mps[r].GetPoemVO();		
	}

	void CreateWordList() {
		words = new List<WordVO>();
		for (int i = 0; i < poemVO.NumberOfLines; i++ ) {
			for( int j = 0; j < poemVO.GetNumberOfWords(i); j++ ) {
				words.Add(poemVO.getWordVO(i, j));
			}	
		}
	}

	int w = -1;
	// Update is called once per frame
	void Update () {
		if( Input.GetMouseButtonDown(0) || Input.touchCount > 0 ) {
			SceneManager.LoadScene( SceneSettings.MainGame );
		}
		if( w != Screen.width ) {
			w = Screen.width;

			// KILL ALL WORDS
			RectTransform[] rects = targetWordLayer.GetAllChildrenRecursively().ToArray();
			foreach( RectTransform r in rects ) {
				Destroy( r.gameObject );
			}

			ChooseRandomPoem();

			CreateWordList();
		}

		if( Random.Range(0f, 100f) < 10 ) {
			if( words.Count > 0 ) {
				CreateNewWord();
			}
		}
	}

	void CreateNewWord() {
		// Random Word
		int index = Random.Range(0, words.Count);
		WordVO wordVO = words[index];
		words.RemoveAt( index );

		GameObject g = (GameObject)Instantiate( poemWordPrefab );
		g.transform.SetParent( targetWordLayer, false );
		// The word spawns at a random x across the screen and up to 30% of the screen height above
		// the top edge, so it enters from out of view.
		g.transform.position = new Vector2( Random.Range(0f, Screen.width), Screen.height + Random.Range(0f, Screen.height * 0.3f) );
		g.transform.localScale = new Vector2(0.5f,0.5f);

		ContentSizeFitter csf = g.AddComponent<ContentSizeFitter>();
		csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		WordData wd = g.GetComponent<WordData>();
		wd.Init( poemVO, wordVO, WordData.Status.WordInList );

		Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
		rb.gravityScale = 6;
		rb.angularDrag = 0.05f;
		rb.velocity = new Vector2(Random.Range(-5f, 5f), Random.Range(0f, -200f));
		Vector2 centerOfMass = (Vector2)g.transform.position + new Vector2(5f, 0f);
		rb.AddForceAtPosition(new Vector2(Random.Range(-20f, 20f), Random.Range(-20f, 20f)), centerOfMass, ForceMode2D.Force);
		BoxCollider2D bl = g.AddComponent<BoxCollider2D>();
		// The collider matches sizeDelta at spawn, and OutOfBoundsRemover copies sizeDelta into it
		// again on its second frame.
		bl.size = g.GetComponent<RectTransform>().sizeDelta;
		bl.sharedMaterial = physicsMaterial;

		g.AddComponent<OutOfBoundsRemover>();
		Destroy( g.GetComponent<WordDragger>() );
	}
}
