/*
 * Runs an end screen whose restart, other-apps and close buttons close it with a kill message for
 * the first level, other apps or the main menu. Go also plays the start clip, and Escape acts as
 * close.
 */
using UnityEngine;

public class GameEnd : Game {

	public string 	messageToReplay;

	protected override void Init(){
		Menu.attachTapAction(gameObject, "button-restart", onRestart);
		Menu.attachTapAction(gameObject, "button-others", onOthers);
		Menu.attachTapAction(gameObject, "button-close", onMenu);
	}

	public override void Go(){
		base.Go();
		SoundStartPlay();
	}

	void onOthers(){
		onKillMessage = Game.MESSAGE_OTHER_APPS;
		Close();
	}

	void onRestart(){
		onKillMessage = Game.MESSAGE_OPEN_GAME + ":" + LEVELS.GetLevel(0).id;
		Close();
	}

	void onMenu(){
		onKillMessage = Game.MESSAGE_MAIN_MENU;
		Close();
	}

	protected override void onAndroidEscape(){
		onMenu();
	}
}
