/*
 * Quit confirmation: yes, from the button tap or OnYes, quits the game; no and the Android back
 * key close the menu.
 */
using UnityEngine;

public class MenuExit : Menu
{
	Vector3 basePos;

	protected override void init()
	{
		attachTapAction(gameObject, "button-yes", onExit);
	}

	void onExit()
	{
		Debug.Log("-- Quit --");
		PUBLIC.QuitGame();
	}

	public void OnYes()
	{
		onExit();
	}

	public void OnNo()
	{
		Close();
	}

	protected override void onAndroidEscape()
	{
		Close();
	}
}
