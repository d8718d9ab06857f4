/*
 * Gate menu that asks a simple addition and runs one callback on a correct answer and another when
 * it is closed any other way. EnterCode reuses one cached instance. Init stores the callbacks and
 * the title; init finds the texts, makes a question and wires the digit, OK and backspace buttons.
 */
using UnityEngine;

public class MenuEnterCode : Menu
{
	/// <summary>
	/// Cached across calls, so the menu is created only once.
	/// </summary>
	private static MenuEnterCode menuEnter = null; 

	public AudioClip audioWrong;

	System.Action onCorrectAction;
	System.Action onCancelAction;

	ObjectText	txtQuestion;
	ObjectText	txtEnter;

	string strAnswer;
	string strEnter;

	GameObject[] objNumbers;

	Vector3 basePos;

	public void Init(System.Action onCorrectAction, System.Action onCancelAction, string title)
	{
		this.onCorrectAction = onCorrectAction;
		this.onCancelAction = onCancelAction;
		
		// Any other way of closing runs the cancel callback; onOk swaps in the success callback
		// just before closing.
		this.onKillAction = onCancelAction;

		if (title != null)
		{
			SetText("txt-title", title);
		}
	}

	void outEnter(string str)
	{
		string outStr = str;

		// Pads the input with dashes up to the answer's length; for example, input 4 against
		// answer 57 shows "4-".
		for(int a=str.Length; a<strAnswer.Length; ++a)
		{
			outStr += "-";
		}

		txtEnter.setTextAll(outStr);
		txtEnter.redraw();
	}

	void resetQuestion()
	{
		// Integer Random.Range excludes its upper bound, so sums run from 12 to 108 and answers
		// have two or three digits.
		int aVal = Random.Range(11, 100);
		int bVal = Random.Range(1, 10);

		strAnswer = (aVal + bVal).ToString();
		strEnter = "";

		outEnter(strEnter);

		txtQuestion.setTextAll(aVal + "+" + bVal + " =");
		txtQuestion.redraw();
	}

	protected override void init()
	{
		txtQuestion = findWithNameDeep("txt-question").GetComponent<ObjectText>();
		txtEnter = findWithNameDeep("txt-enter").GetComponent<ObjectText>();

		resetQuestion();

		initButtons();

		attachTapAction(gameObject, "OK", onOk);
		attachTapAction(gameObject, "BS", onBs);
	}

	void initButtons()
	{
		objNumbers = new GameObject[10];

		for(int a=0; a<10; ++a)
		{
			objNumbers[a] = findWithNameDeep(a.ToString());
			
			TouchObject to = objNumbers[a].GetComponent<TouchObject>();
			
			if (to == null)
			{
				to = objNumbers[a].AddComponent<TouchObject>();
			}
			
			// Each digit button reports its instance id, and getNumber maps that back to the digit
			// by its index in objNumbers.
			to.onTapActionExternId = onNumber;
		}
	}

	int getNumber(int id)
	{
		for(int a=0; a<objNumbers.Length; ++a)
		{
			if (objNumbers[a].GetInstanceID() == id)
			{
				return a;
			}
		}

		return -1;
	}

	void onNumber(int id)
	{
		int number = getNumber(id);

		// Digits past the answer's length are ignored.
		if (number >= 0 && number <= 9 && strEnter.Length < strAnswer.Length)
		{
			strEnter += number.ToString();
			outEnter(strEnter);
		}
	}

	void onOk()
	{
		Debug.Log(strEnter + " vs " + strAnswer);

		if (strEnter == strAnswer)
		{
			onKillAction = onCorrectAction;
			Close();
		}
		else
		{
			playAudio(audioWrong);

			// A wrong answer plays a sound and makes a new question, discarding the input.
			resetQuestion();
		}
	}

	void onBs()
	{
		if (strEnter.Length > 0)
		{
			strEnter = strEnter.Remove(strEnter.Length-1);
		}
	
		outEnter(strEnter);
	}

	public static void EnterCode(System.Action onSuccess, System.Action onCancel, string title)
	{
		if (menuEnter == null)
		{
			menuEnter = PUBLIC.GetMenu("MENU-ENTER-CODE", Camera.main.transform, 3).GetComponent<MenuEnterCode>();
		}

		menuEnter.Init(onSuccess, onCancel, title);
		menuEnter.Activate();
	}
}
