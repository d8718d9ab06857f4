using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from StartTimer, writing the time left into text (in colorAlarm below secsAlarm
/// seconds). At zero it hides itself when hideOnZero is set, then calls onDone.
/// </summary>
public class TimerDisplay : MonoBehaviour
{
	public Text text;
	public int secsAlarm = 0;
	public Color colorAlarm = Color.red;
	public bool hideOnZero = false;

	private float timeLeft;
	private bool running = false;
	private Action onDone;
	private Color colorNormal;
	private bool colorKept = false;

	public void StartTimer(float seconds, Action onDone)
	{
		this.onDone = onDone;
		timeLeft = Mathf.Max(0, seconds);
		running = true;
		Redraw();
	}

	void Update()
	{
		if(!running)
			return;
		timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
		Redraw();
		if(timeLeft <= 0) {
			running = false;
			if(hideOnZero)
				gameObject.SetActive(false);
			// onDone may start the timer again.
			Action done = onDone;
			onDone = null;
			if(done != null)
				done();
		}
	}

	private void Redraw()
	{
		if(text == null)
			return;
		if(!colorKept) {
			colorNormal = text.color;
			colorKept = true;
		}
		text.text = Tools.SecondsToString(timeLeft);
		text.color = timeLeft < secsAlarm ? colorAlarm : colorNormal;
	}
}
