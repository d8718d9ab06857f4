/*
 * Presents one level cell: its number, picture, lock state and up to three stars, and reports the
 * level id, or null when it has no level, to the tap callback given to Init. Redraw finds its
 * child objects by name on first use and restyles them from the account's stars.
 */
using UnityEngine;

public class GameIndexItem : TouchObject {
	private RecordLevel recordLevel = null;
	private GameObject txtLockObj = null;

	private System.Action<string> onTap = null;

	private SpriteTextureMap2D pic = null;

	public void Init (RecordLevel recordLevel, System.Action<string> onTap) {
		this.recordLevel = recordLevel;
		this.onTap = onTap;
		Redraw ();
	}

	public void Redraw () {
		if (txtLockObj == null) {
			txtLockObj = findWithNameDeep("txt-locked");
		}

		if (pic == null) {
			pic = this.findWithNameDeep("pic").GetComponent<SpriteTextureMap2D>();
		}

		if (recordLevel != null) {
			int index = LEVELS.GetLevelIndex(recordLevel.id);
			MenuClass.SetText(gameObject, "txt-number", (index+1).ToString());

			pic.gameObject.SetActive(true);

			pic.setPictureName(recordLevel.pic + ".png");

			if (txtLockObj != null) {
				txtLockObj.SetActive (false);
			}

			RecordLevel prevLevel = LEVELS.GetPreviousLevel(recordLevel.id);

			// The first level is always open. Any other level opens only once its previous level
			// has at least one star; a locked cell is dimmed and its collider disabled so it takes
			// no taps.
			if (index < 1 || (prevLevel != null && ACCOUNT.GetStars(prevLevel.id) > 0)) {
				pic.setAlpha(1f);
				this.GetComponent<Collider>().enabled = true;
			}
			else {
				pic.setAlpha(0.3f);
				this.GetComponent<Collider>().enabled = false;
			}

			setStars(ACCOUNT.GetStars (recordLevel.id));
		}
		else {
			outLockedInFree();
		}
	}

	void outLockedInFree () {
		if (pic != null) {
			pic.gameObject.SetActive(false);
		}

		if (txtLockObj != null) {
			txtLockObj.SetActive (true);
		}

		setStars (0);
	}

	/// <summary>
	/// Zero stars hides all three; otherwise, for example, 2 stars shows star-1 and star-2 full and
	/// star-3 empty.
	/// </summary>
	void setStars (int stars) {
		for (int i=0; i < 3; i++) {
			SpriteTextureMap2D star = this.findWithNameDeep("star-" + (i+1).ToString()).GetComponent<SpriteTextureMap2D>();
			if (stars < 1) {
				star.gameObject.SetActive (false);
			}
			else {
				star.gameObject.SetActive (true);
				if ((i+1) <= stars) {
					star.setPictureName ("star-full.png");
				} else {
					star.setPictureName ("star-empty.png");
				}
			}
		}
	}

	protected override void onTapAction () {
		if (onTap != null) {
			if (recordLevel != null) {
				onTap (recordLevel.id);
			}
			else {
				onTap(null);
			}
		}
	}
}
