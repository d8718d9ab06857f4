using UnityEngine;

/// <summary>
/// Pause menu: holds Game.pauseCount up while open. The give-up button (OnOk) is shown only in
/// a match-3 level; OnClose resumes.
/// </summary>
public class MenuPauseUI : MenuUI
{
	public GameObject buttonGiveUp;

	private bool pausing = false;

	public void Show(bool match3)
	{
		if(buttonGiveUp != null)
			buttonGiveUp.SetActive(match3);
		SwitchOn();
	}

	protected override void OnSwitchOn()
	{
		if(!pausing) {
			pausing = true;
			Game.pauseCount++;
		}
	}

	protected override void OnSwitchOff()
	{
		Resume();
	}

	void OnDestroy()
	{
		Resume();
	}

	private void Resume()
	{
		if(pausing) {
			pausing = false;
			Game.pauseCount = Mathf.Max(0, Game.pauseCount - 1);
		}
	}
}
