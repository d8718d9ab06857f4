/*
 * Win popup showing title, result, message and earned stars, plus lives, money and a character
 * icon when an award is given. Its audio plays once the show animation completes. Next runs the
 * given callback if there is one; otherwise it goes to the main menu when the location has a ready
 * action, or to the next level.
 */
using UnityEngine;

public class MenuGameWinUI : MenuUI
{
	public GameObject[] stars;

	public UnityEngine.UI.Text textResultTime;
	public UnityEngine.UI.Text textTitle;
	public UnityEngine.UI.Text textMessage;

	public GameObject awards;

	public MoneyDisplayUI ingameDisplay;
	public MoneyDisplayUI specialDisplay;

	public UnityEngine.UI.Image persImage;

	public GameObject life;
	public GameObject[] hearts;

	private string audioName;
	private System.Action onNext;

	public void Set(string title, string txtResult, string text, string audioName, int stars, RecordAward award, System.Action onNext = null)
	{
		this.onNext = onNext;

		this.audioName = audioName;
		
		if (textTitle != null)
		{
			textTitle.text = title;
		}

		if (textResultTime != null)
		{
			textResultTime.text = txtResult;
		}

		if (textMessage != null)
		{
			textMessage.text = text;
		}

		SetStars(stars);
		
		if (award != null)
		{
			SetLife(award.life);

			SetAwards(award);
		}
	}

	void SetStars(int count)
	{
		for(int a=0; a<stars.Length; ++a)
		{
			// Shows the first count stars; for example, 2 shows stars 0 and 1, and counts above
			// the array length show all of them.
			stars[a].SetActive((a<count));
		}
	}

	void SetLife(int count)
	{
		if (life == null)
		{
			return;
		}

		// Zero or negative life hides the whole life block; the hearts follow the same first-count
		// rule as the stars.
		life.SetActive((count > 0));
		
		for(int a=0; a<hearts.Length; ++a)
		{
			hearts[a].SetActive((a<count));
		}
	}

	void SetAwards(RecordAward award)
	{
		if (award.money != null)
		{
			ingameDisplay.SetIngame(award.money.ingame);
			specialDisplay.SetSpecial(award.money.special);
		}

		// Each money display shows only for a positive amount, even though both values are set
		// whenever money exists.
		ingameDisplay.gameObject.SetActive(award.money != null && award.money.ingame > 0);
		specialDisplay.gameObject.SetActive(award.money != null && award.money.special > 0);

		if (award.person != Match3Item.Type.NONE)
		{
			persImage.sprite = SpriteManager.GetItemIcon(award.person);
		}

		// The icon is hidden for NONE, so the sprite is only replaced for a real character type.
		persImage.gameObject.SetActive(award.person != Match3Item.Type.NONE);
	}

	protected override void OnSwitchOnComplete()
	{
		Debug.Log("OnSwitchedOnComplete: " + audioName);
		PlayAudio(audioName);
	}

	public void OnReplay()
	{
		SwitchOff("MENU_MESSAGE_REPLAY");
	}

	public void OnNext()
	{
		if (onNext != null)
		{
			SwitchOff(onNext);
		}
		else
		{
			string action = Location.HasReadyAction() ? "MENU_MESSAGE_MAIN" : "MENU_MESSAGE_NEXT";
			SwitchOff(action);
		}
	}
}
