/*
 * Puts the screen to sleep after a set idle time and wakes it through a popup. Update adds frame
 * time to Player's idle timer until it reaches MaxIdleTime hours. It then pauses music, shows the
 * sleep content and starts a yawn animation, followed by a looping snore animation. While asleep,
 * a tap opens the "MathExcercises" popup, and a true result stops the animations and resets the
 * sprites. A true result also restores the music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SleepScript : MonoBehaviour
{
	#region Interface
	[SerializeField] private Transform zzzRoot;
	[SerializeField] private GameObject content;
	[SerializeField] private tk2dSprite eyes;
	[SerializeField] private tk2dSprite mouth;
	#endregion

	void Start()
	{
		
	}
	
	void Update()
	{
		// Checked first, so a tap while asleep always goes to the popup. Removing the handler
		// before adding it stops repeated taps from stacking subscriptions.
		if (Input.GetMouseButtonDown(0) && Player.Instance.isSleeping)
		{
			PopupManager.GetWndManager().OnHide -= OnPopupHide;
			PopupManager.GetWndManager().OnHide += OnPopupHide;
			PopupManager.GetWndManager().ShowWnd("MathExcercises", true ,false);
		}
		else if (Player.Instance.currentIdleTime >= Player.Instance.MaxIdleTime * 60f * 60f 	&& Player.Instance.MaxIdleTime > 0.0f)
		{
			AudioController.GetCurrentMusic().Pause();

			// The idle timer is reset here and does not grow while asleep, so this branch fires
			// only once per sleep.
			Player.Instance.currentIdleTime = 0.0f;
			Player.Instance.isSleeping = true;
			content.SetActive(true);

			StartCoroutine(SleepAnimation());
		}
		else if (!Player.Instance.isSleeping)
		{
			Player.Instance.currentIdleTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// The yawn takes 1.1 seconds and the three blinks 1.2 seconds. The final blink leaves
	/// hare_eyes_1 showing before the snore starts.
	/// </summary>
	private IEnumerator SleepAnimation()
	{
		AudioController.Play("Yawn");

		yield return new WaitForSeconds(0.2f);
		
		mouth.SetSprite("hare_mouth_0");

		yield return new WaitForSeconds(0.7f);

		mouth.SetSprite("hare_mouth_1");

		yield return new WaitForSeconds(0.2f);
		
		for (int i=0; i<3; ++i)
		{
			eyes.SetSprite("hare_eyes_1");
			
			yield return new WaitForSeconds(0.2f);
			
			if (i < 2)
				eyes.SetSprite("hare_eyes_0");

			yield return new WaitForSeconds(0.2f);
		}
		
		AudioController.Play("Snore");

		StartCoroutine(ZzZAnimation());
	}

	private IEnumerator ZzZAnimation()
	{
		// Runs on a 0.5-second cycle until the hare wakes, and needs zzzRoot to have at least three
		// children.
		while (true)
		{
			// The three children light in a staggered order, so no more than two are visible at
			// once.
			zzzRoot.GetChild(0).gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			
			zzzRoot.GetChild(1).gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			
			zzzRoot.GetChild(0).gameObject.SetActive(false);
			zzzRoot.GetChild(2).gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			
			zzzRoot.GetChild(2).gameObject.SetActive(false);
			
			yield return new WaitForSeconds(0.1f);

			zzzRoot.GetChild(1).gameObject.SetActive(false);

			yield return new WaitForSeconds(0.1f);
		}
	}

	private void OnPopupHide(bool result)
	{
		PopupManager.GetWndManager().OnHide -= OnPopupHide;
		
		if (result)
		{
			Player.Instance.isSleeping = false;
			// This stops both the yawn and the snore coroutines. The children and sprites are then
			// reset explicitly, because the loop may have stopped mid-cycle.
			StopAllCoroutines();

			content.SetActive(false);
			
			zzzRoot.GetChild(0).gameObject.SetActive(false);
			zzzRoot.GetChild(1).gameObject.SetActive(false);
			zzzRoot.GetChild(2).gameObject.SetActive(false);
			
			mouth.SetSprite("hare_mouth_1");
			eyes.SetSprite("hare_eyes_0");

			AudioController.Stop("Snore");

			// The music resumes only on a true result. Otherwise the screen stays asleep, and the
			// next tap opens the popup again.
			AudioController.GetCurrentMusic().Unpause();
		}
	}
}
