/*
 * Drives a loading screen. Start places four dots in a row next to the mushroom and starts two
 * coroutines: an endless eye blink and a simulated progress. The progress coroutine lights dots in
 * random steps of one or two until offset reaches 3, moving the mushroom onto the sibling at that
 * index. It then loads the scene named in Player.Instance.levelToLoadName with activation held
 * back. At 0.9 progress it lights the next dot, waits, and lets the scene activate. The dots are
 * read back as siblings of the mushroom at child index 1 and up.
 */
using UnityEngine;
using System.Collections;

public class LoaderScript : MonoBehaviour 
{
	[SerializeField] private Transform mushroom;
	[SerializeField] private GameObject loadingDotPrefab;
	[SerializeField] private tk2dSprite caterpillarEyes;

	private int offset;
	private float fakeWaitTime = 0.7f;

	// Use this for initialization
	void Start () 
	{
		Vector3 startPosition = mushroom.localPosition;
		Vector3 dotSize = Vector3.zero;
		for(int i=0; i<4; ++i)
		{
			GameObject dot = Instantiate(loadingDotPrefab) as GameObject;
			if(dotSize == Vector3.zero)
			{
				dotSize = dot.GetComponent<tk2dSprite>().GetUntrimmedBounds().size;
			}
			dot.transform.parent = mushroom.parent;
			// Dots are spaced 2.3 dot widths apart, starting at the mushroom's position.
			dot.transform.localPosition = new Vector3(startPosition.x + dotSize.x * 2.3f * i, startPosition.y);
		}
		StartCoroutine(WinkAnimation());
		StartCoroutine(FakeProgressLoading());
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	IEnumerator WinkAnimation()
	{
		int state = 0;
		while(true)
		{
			yield return new WaitForSeconds(0.6f);

			int newState;
			if(state == 0)
			{
				newState = 1;
				// Blinking swaps the digit 0 and 1 in the current sprite name every 0.6 seconds.
				caterpillarEyes.SetSprite(caterpillarEyes.CurrentSprite.name.Replace(state.ToString(), newState.ToString()));
			}
			else
			{
				newState = 0;
				caterpillarEyes.SetSprite(caterpillarEyes.CurrentSprite.name.Replace(state.ToString(), newState.ToString()));
			}
			state = newState;
		}
	}

	IEnumerator FakeProgressLoading()
	{
		while(offset < 3)
		{
			yield return new WaitForSeconds(fakeWaitTime);
			// The int overload of Random.Range excludes the upper bound, so the step is 1 or 2.
			int random = Random.Range(1, 3);
			// This keeps offset from passing 3: from offset 2, a step of 2 becomes 1, ending
			// exactly at 3.
			if(offset + random > 3)
				random = 1;
			for(int i=offset; i<offset + random; ++i)
			{
				Transform childDot = mushroom.parent.GetChild(i + 1);
				tk2dSprite childSprite = childDot.GetComponent<tk2dSprite>();
				childSprite.SetSprite(childSprite.CurrentSprite.name.Replace("off", "on"));
			}
			offset += random;
			mushroom.transform.position = mushroom.parent.GetChild(offset).position;
		}
		StartCoroutine(AsyncLevelLoading());
	}

	IEnumerator AsyncLevelLoading()
	{
		AsyncOperation async = Application.LoadLevelAsync(Player.Instance.levelToLoadName);
		// With activation held back, Unity stops progress at 0.9 and isDone stays false until
		// activation is allowed.
		async.allowSceneActivation = false;
		while(!async.isDone)
		{
			if(async.progress == 0.9f)
			{
				yield return new WaitForSeconds(fakeWaitTime);
				Transform childDot = mushroom.parent.GetChild(offset + 1);
				tk2dSprite childSprite = childDot.GetComponent<tk2dSprite>();
				childSprite.SetSprite(childSprite.CurrentSprite.name.Replace("off", "on"));
				mushroom.transform.position = mushroom.parent.GetChild(offset + 1).position;
				yield return new WaitForSeconds(1.0f);
				async.allowSceneActivation = true;
			}
			yield return null;
		}
	}
}
