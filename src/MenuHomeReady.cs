/*
 * Tapping the homes button disables its collider against repeat taps and closes the current game;
 * then it opens the homes scene and closes this menu.
 */
using UnityEngine;

public class MenuHomeReady : Menu
{
	public GameObject buttonHomes;

	protected override void init()
	{
		attachTapAction(buttonHomes, onHomes);
	}

	void onHomes()
	{
		buttonHomes.GetComponent<Collider>().enabled = false;
		Game.GetCurrGame().Close(OpenHomes);
	}

	void OpenHomes()
	{
		Root.OpenScene("homes");
		Close();
	}
}
