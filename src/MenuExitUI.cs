/*
 * UI quit confirmation: yes quits the game, no hides the menu.
 */
using UnityEngine;

public class MenuExitUI : MenuUI
{
	public void OnYes()
	{
		Debug.Log("-- Quit --");
		PUBLIC.QuitGame();
	}

	public void OnNo()
	{
		SwitchOff();
	}
}
