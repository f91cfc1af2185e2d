/*
 * Loads player data, then plays splash music and shows the children of letters one at a time,
 * pausing after each. After a final delay it loads the StartPage scene.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenScript : MonoBehaviour 
{
	[SerializeField]
	private Transform letters;
	[SerializeField]
	private float startPageLoadingDelay = 1f;

	/// <summary>
	/// Seconds to wait after each letter appears, in child order; holds one entry per child of
	/// letters.
	/// </summary>
	private float[] timings = {0.5f, 0.6f, 0.3f, 0.33f,
		0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f,
		0.5f, 0.3f
	};

	private void Start() 
	{
		Player.Instance.Load ();

		Application.targetFrameRate = 300;
		StartCoroutine(LettersAnimation());
	}

	private void Update() 
	{
	}

	private IEnumerator LettersAnimation()
	{
		int lettersCount = letters.childCount;
		
		AudioController.PlayMusic("Splash");

		for (int i = 0; i < lettersCount; i++) 
		{
			GameObject letter = letters.GetChild (i).gameObject;
			letter.SetActive (true);
			yield return new WaitForSeconds (timings[i]);
		}

		yield return new WaitForSeconds (startPageLoadingDelay);

		LoadDesiredLevel ();
	}





	private void LoadDesiredLevel() 
	{
		Application.LoadLevel ("StartPage");
	}
}
