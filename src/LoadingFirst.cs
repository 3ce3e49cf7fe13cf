using UnityEngine;
using System.Collections;

/// <summary>
/// Splash scene: shows the background, then loads the "Start" scene about 1.5 seconds later.
/// </summary>
public class LoadingFirst : MonoBehaviour
{
	public GameObject BackGround = null;

	// Use this for initialization
	void Start ()
	{
		// Turning the object off and on again restarts its OnEnable logic.
		BackGround.SetActive (false);
		BackGround.SetActive (true);
		
		StartCoroutine (LoadNextScene ());
	}

	// Update is called once per frame
	void Update ()
	{
	}

	IEnumerator LoadNextScene ()
	{
		// Waiting one frame first lets the splash draw before the timer starts.
		yield return null;
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel ("Start");
	}
}
