/*
 * Shows a random multiplication exercise loaded from a JSON resource, then closes on an answer, on
 * the close button, or after five seconds with no mouse press. Show subscribes every child of
 * answers to AnswerButtonClicked and Hide removes them, so each Show needs a matching Hide or
 * handlers stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MathExcercisesRoot
{
	/// <summary>
	/// Each inner list is one exercise, and only its first two values, the factors, are read.
	/// </summary>
	public List<List<int>> numbers { get; set; }
}

public class MathExcercises : wqWindowCustomClip
{
	[SerializeField] tk2dTextMesh firstNumberTextMesh;
	[SerializeField] tk2dTextMesh secondNumberTextMesh;
	[SerializeField] Transform answers;

	private float idleTime = 0f;

	public override void Show()
	{
		base.Show();

		string jsonContents = (Resources.Load("MathExcercises/MathExercises") as TextAsset).text;

		var root = Newtonsoft.Json.JsonConvert.DeserializeObject<MathExcercisesRoot>(jsonContents);
		// Range with int arguments excludes the upper bound, so any index from 0 to Count - 1 can
		// be picked.
		int randomExcercise = UnityEngine.Random.Range(0, root.numbers.Count);

		var excercise = root.numbers[randomExcercise];
		firstNumberTextMesh.text = excercise[0].ToString();
		firstNumberTextMesh.Commit();
		secondNumberTextMesh.text = excercise[1].ToString();
		secondNumberTextMesh.Commit();

		for(int i = 0, childs = answers.childCount; i < childs; i++)
		{
			Transform answerButton = answers.GetChild(i);

            answerButton.GetComponent<tk2dUIItem>().OnClickUIItem += AnswerButtonClicked;
		}
	}

	public override void Hide()
	{
		base.Hide();

		idleTime = 0f;

		for (int i = 0, childs = answers.childCount; i < childs; i++)
		{
			Transform answerButton = answers.GetChild(i);

			answerButton.GetComponent<tk2dUIItem>().OnClickUIItem -= AnswerButtonClicked;
		}
	}

	void Update()
	{
		// A left mouse press restarts the five-second idle countdown.
		if(Input.GetMouseButtonDown(0))
		{
			idleTime = 0f;
		}
		else if(idleTime >= 5f)
		{
			idleTime = 0f;

			PopupManager.GetWndManager().HideWnd("MathExcercises", true, true, false);
		}
		else if(gameObject.activeSelf)
		{
			idleTime += Time.deltaTime;
		}
	}

	public void CloseButtonClicked()
	{
		PopupManager.GetWndManager().HideWnd("MathExcercises", true, true, false);
    }

	public void AnswerButtonClicked(tk2dUIItem clickedItem)
	{
		// The button's index is the product it offers, and the factors are parsed back from the
		// text Show wrote. For 3 and 4, only index 12 hides the window with the final argument
		// true.
		int number = clickedItem.GetComponent<Indexer>().index;
		int firstNumber = int.Parse(firstNumberTextMesh.text);
		int secondNumber = int.Parse(secondNumberTextMesh.text);

		if(firstNumber * secondNumber == number)
		{
			PopupManager.GetWndManager().HideWnd("MathExcercises", true, true, true);
		}
		else
		{
            PopupManager.GetWndManager().HideWnd("MathExcercises", true, true, false);
        }
	}
}
