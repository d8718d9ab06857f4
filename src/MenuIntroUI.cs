using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro of a match-3 level or of a location: title and intro text. The start button (OnOk)
/// closes it and then runs onStart/onGo; OnClose runs onClose.
/// </summary>
public class MenuIntroUI : MenuUI
{
	public Text textTitle;
	public Text textMessage;

	public void Set(RecordLevel level, Action onStart)
	{
		SetTexts(level.txt_title, level.txt_intro);
		if(level.audio_intro != null)
			PlayAudio(level.audio_intro);
		Set(onStart, null);
	}

	public void Set(RecordLocation location, Action onGo, Action onClose)
	{
		SetTexts(location.text_title, location.text_intro);
		Set(onGo, onClose);
	}

	private void SetTexts(StringLocalized title, StringLocalized intro)
	{
		SetText(textTitle, title);
		SetText(textMessage, intro);
	}

	// A missing text hides its field.
	private static void SetText(Text text, StringLocalized str)
	{
		if(text != null) {
			text.gameObject.SetActive(str != null);
			if(str != null)
				text.text = str.getString();
		}
	}
}
