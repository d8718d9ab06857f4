/*
 * Shows one level on the map. Init stores the level and the tap callback, writes the 1-based level
 * number, and halves its alpha when the level is unavailable. It also turns on the earned stars,
 * sets the icon, and aims a connector line at the next cell. OnTap passes the stored level back to
 * the callback. Pulse adds a looping scale animation to the frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapCell : MonoBehaviour {

	public Text         text;
	public GameObject[] stars;
	public GameObject   line;
	public Image        frame;

	private RecordLevel level;
	private Action<RecordLevel> onTap;

	public void OnTap() {
		if(onTap != null)
			onTap(level);
	}

	public void Init(RecordLevel level, Action<RecordLevel> onTap, GameObject next) {
		this.level = level;
		this.onTap = onTap;

		if(level != null) {
			int lstars = ACCOUNT.GetStars(level.id);

			if(text != null) {
				text.text = (LEVELS.GetLevelIndex(level.id) + 1).ToString();
				RecordLevel prev = LEVELS.GetPreviousLevel(level.id);
				if(!ACCOUNT.IsAvailableLevel(level)) {
					Color color = text.color;
					color.a = 0.5f;
					text.color = color;
				}
			}

			if(next != null) {
				SetConnector(next);
			}

			SetStars(lstars);
			SetPic(level.pic);
		}
	}

	public void Pulse() {
		if(frame != null) {
			ObjectScale scale = frame.gameObject.AddComponent<ObjectScale>();
			scale.scaleTime = 1f;
			scale.startOnAwake = true;
			scale.scaleTo = 1.4f;
			scale.loop = true;
			scale.Play();
		}
	}

	void SetPic(string picName) {
		Sprite sprite = SpriteManager.GetLevelIcon(picName);
		if(sprite != null) {
			frame.sprite = sprite;
		}
	}

	void SetConnector(GameObject target) {
		Vector2 dt = target.transform.position - transform.position;
		// The angle is measured from straight down and gets its sign from x. A target at dt (10,0)
		// gives 90, and one at (-10,0) gives -90.
		float   angle = Vector2.Angle(Vector2.down, dt);
		if(dt.x < 0) {
			angle *= -1;
		}

		line.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

		// Scale is length over 10, so a next cell 20 units away stretches the line to 2.
		float height = dt.magnitude / 10f;
		line.transform.localScale = new Vector3(1f, height, 1f);
	}

	void SetAlpha(Image image, float a) {
		Color color = image.color;
		color.a = a;
		image.color = color;
	}

	void SetStars(int starsCount) {
		// With three star objects and starsCount 2, the first two show. Counts of 0 or less show
		// none.
		for(int i = 0; i < stars.Length; i++) {
			stars[i].SetActive(i < starsCount);
		}
	}
}
