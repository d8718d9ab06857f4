/*
 * Fills and runs the end-of-level dialog: Init writes the texts, loads an optional clip, marks the
 * stars and lays out the award icons, while InitFail builds the plain version and wires a
 * buy-steps button. Go plays the loaded clip with the sound manager turned down to 0.2, and
 * Update_This restores full volume once the clip ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStartEndGame : Menu {
	public GameObject awardIngame = null;			//for count ingame money
	public GameObject awardSpecial = null;		//for count special
	public GameObject awardPerson = null;				//skin
	public GameObject awardNoText = null;				//text
	public ControlLifeAward awardLife = null;		//count Life

	public int textMaxWidth = 20;
	AudioClip audioClip = null;
	bool audioClipPlaying = false;

	GameObject buttonReplay = null; //reply button

	Rect awardRange;

	override protected void init() {

	}

	/// <summary>
	/// Starts a zero-width rect at the first icon's position and widens it to the others' x; the
	/// zero-width check keeps it from being rebuilt after setAward has moved the icons.
	/// </summary>
	void calcAwardRange() {
		if(awardRange.width == 0 && awardIngame != null && awardPerson != null && awardSpecial != null) {
			Vector3[] pos = new Vector3[]{
				awardIngame.transform.localPosition,
				awardSpecial.transform.localPosition,
				awardPerson.transform.localPosition
			};
			awardRange = new Rect(pos[0], Vector2.zero);
			foreach(Vector3 p in pos) {
				if(p.x > awardRange.xMax) awardRange.xMax = p.x;
				if(p.x < awardRange.xMin) awardRange.xMin = p.x;
			}
		}
	}

	public void Init(string title, string text, string audioName) {
		Init(title, null, text, audioName, 0, null);
	}

	/// <summary>
	/// Callback handed to onKillAction when the player can afford the extra steps; it is set only
	/// through InitFail.
	/// </summary>
	System.Action onBuySteps = null;
	public void InitFail(string title, string text, string audioName, System.Action onBuySteps) {
		Init(title, null, text, audioName, 0, null);
		this.onBuySteps = onBuySteps;
		setBuyButton();
	}

	public void Init(string title, string txtResult, string text, string audioName, int stars, RecordAward award) {
		
		if(title != null)
			SetText("txt-title", PUBLIC.formatString(title, 25));

		SetText("txt-info", PUBLIC.formatString(text, textMaxWidth));
		SetText("txt-result", txtResult);

		audioClip = Resources.Load("sounds/" + audioName) as AudioClip;

		// The replay button is looked up once and cached; three or more stars hide it, fewer show
		// it.
		if(buttonReplay == null)
			buttonReplay = findWithNameDeep("button-replay");
		if(buttonReplay != null) {
			if(stars >= 3) {
				buttonReplay.SetActive(false);
			}
			else {
				buttonReplay.SetActive(true);
			}
		}

		setStars(stars);
		setAward(award);
	}

	void setBuyButton() {
		GameObject button = findWithNameDeep("button-buy");
		SetText(button, "txt-count", BALLANCE.EXTRA_STEPS_COUNT.ToString());
		SetText(button, "txt-cost", BALLANCE.EXTRA_STEPS_COST.ToString());
		Menu.attachTapAction(button, OnButtonBuy);
	}

	void setAward(RecordAward award) {
		List<GameObject> awards = new List<GameObject>();

		if(award != null) {
			calcAwardRange();

			//award life
			if(award.life > 0)
				awardLife.SetCount(award.life);
			else
				awardLife.gameObject.SetActive(false);

			if(award.money != null) {
				//award ingame
				if(award.money.ingame > 0) {
					awardIngame.SetActive(true);
					SetText(awardIngame, "txt", award.money.ingame.ToString());
					awards.Add(awardIngame);
				}
				else {
					awardIngame.SetActive(false);
				}

				//award special
				if(award.money.special > 0) {
					awardSpecial.SetActive(true);
					SetText(awardSpecial, "txt", award.money.special.ToString());
					awards.Add(awardSpecial);
				}
				else {
					awardSpecial.SetActive(false);
				}
			}
			else {
				awardIngame.SetActive(false);
				awardSpecial.SetActive(false);
			}

			//award skins
			if(award.person != Match3Item.Type.NONE) {
				Debug.Log("--- award: " + award.person);
				Vector3 spos = Vector2.zero;
				awardPerson.SetActive(true);
				// The first child of the person award is replaced by a fresh copy of the skin
				// prototype at the same local position; with no child, the award is shown as it
				// is.
				if(awardPerson.transform.childCount > 0) {
					GameObject scln = awardPerson.transform.GetChild(0).gameObject;
					spos = scln.transform.localPosition;
					ObjBase.Delete(scln);
					GameObject bonusProto = Match3Item.GetSkinProto(award.person);
					GameObject bonus = Instantiate(bonusProto) as GameObject;
					bonus.transform.parent = awardPerson.transform;
					bonus.transform.localPosition = spos;
				}

				awards.Add(awardPerson);
			} else {
				awardPerson.SetActive(false);
			}

			// Visible awards are spaced half the range width apart and centred on the range.
			// Example with xMin -100 and xMax 100: step is 100; two awards give mp 0.5 and cx -50,
			// so x -50 and 50; three give cx -100, so -100, 0 and 100.
			if(awards.Count > 0) {
				if(awardNoText != null) awardNoText.SetActive(false);
				int count = awards.Count;
				float step = awardRange.width/2;
				float mp = 0.5f * count - 0.5f;
				float cx = (awardRange.xMin + awardRange.xMax) / 2 - step * mp;
				for(int i = 0; i < awards.Count; i++) {
					Vector3 pos = awards[i].transform.localPosition;
					pos.x = cx + step * i;
					awards[i].transform.localPosition = pos;
				}
			} else if(awardNoText != null) {
				awardNoText.SetActive(true);
			}
		}
		else {
			if(awardIngame != null) awardIngame.SetActive(false);
			if(awardSpecial != null) awardSpecial.SetActive(false);
			if(awardPerson != null) awardPerson.SetActive(false);
		}
	}

	void setStars(int stars) {
		for(int i = 0; i < 3; i++) {
			GameObject go = findWithNameDeep("star-" + (i + 1));
			if(go != null) {
				SpriteTextureMap2D stmap = go.GetComponent<SpriteTextureMap2D>();
				if(stmap != null) {
					string pictureName = "star-full.png";
					// Star n is full when n is at most stars: stars 2 fills star-1 and star-2 and
					// leaves star-3 empty.
					if((i + 1) > stars)
						pictureName = "star-empty.png";
					stmap.setPictureName(pictureName);
				}
			}
		}
	}

	void OnButtonBuy() {
		// Shortfall of in-game money against the extra-steps cost. Example: cost 50 with 30 held
		// gives 20, which opens the no-money menu asking for 20; zero or less closes with
		// onBuySteps.
		int dingame = BALLANCE.EXTRA_STEPS_COST - ACCOUNT.GetMoney().ingame;
		if(dingame <= 0) {
			onKillAction = onBuySteps;
			Close();
			return;
		}

		OnNoMoney(dingame);
	}

	void OnNoMoney(int dingame) {
		Money money = new Money();
		money.ingame = dingame;
		Menu.OpenNoMoney(money);
	}

	protected override void Go() {
		if(audioClip != null) {
			SoundManager.MANAGER.setVolume(0.2f);
			audioClipPlaying = true;
			playAudio(audioClip);
		}
	}

	override protected void Update_This() {
		// The playing flag makes the volume reset happen once, after the audio source stops.
		if(audioClipPlaying && audioClip != null && GetAudioSource() != null && !GetAudioSource().isPlaying) {
			audioClipPlaying = false;
			SoundManager.MANAGER.setVolume(1);
		}
	}
}
