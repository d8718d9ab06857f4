/*
 * uGUI bar. It scales the filler's x by the fraction, shows the count in a Text, places star
 * markers along the filler at thresholds from SetStars, and switches each star's sprite as the
 * count passes its threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUI : ProgressBar {

	public GameObject filler;
	public Text textCount;
	public GameObject[] stars;

	public Sprite starOff;
	public Sprite starOn;

	private float[] stars_counts;

	protected override void Redraw(float count, bool inverted)
	{
		if(textCount!=null)
			textCount.text = count.ToString();

		float v = Mathf.Max(0.0f,Mathf.Min(1.0f, count / maxCount)); 
		if(inverted)
			v = 1.0f-v;
		
		// x is set to the fraction itself, so full means scale 1 whatever the starting scale.
		filler.transform.localScale = new Vector3(v, 1.0f, 1.0f);

		CheckStars(count);
	}

	public void SetStars(float [] counts)
	{
		stars_counts = counts;
		string str = string.Empty;
		for (int i = 0; i < counts.Length; i++) {
			str +=  counts[i].ToString() + ", ";
		}
		str+= "maxCount=" + maxCount.ToString();
		Debug.Log (">>>>>>>>> SetStars: " + str);

		RectTransform filR = filler.GetComponent<RectTransform> ();

		float fX = filR.transform.localPosition.x;
		float fW = filR.rect.width;

		// Runs to the larger length: thresholds without a star are ignored and stars without a
		// threshold are hidden.
		for (int i = 0; i < Mathf.Max (counts.Length, stars.Length); i++) {

			if (i < counts.Length) {
				if (i < stars.Length) {

				// E.g. filler at x -100, width 200, max 10 and threshold 5 put the star at x 0.
				float v = counts[i] / maxCount;
				float x = fX + fW * v;
				stars [i].transform.localPosition = Vector3.right * x;

				// Evaluated with maxCount as the count, so any threshold not above it shows
				// starOn; CheckStars in the next Redraw uses the real count.
				CheckStar(maxCount, i);
				}
			} else {

				if(i < stars.Length)
				stars[i].SetActive(false);
			}
		}
	}

	private void CheckStar(float count, int i)
	{
		if (i < stars_counts.Length && i < stars.Length) {
			Image im = stars [i].GetComponent<Image> ();
			if (im != null) {

				Sprite newSprite = (count >= stars_counts[i]) ? starOn : starOff;
				im.sprite = newSprite;
			}
		}
	}

	private void CheckStars(float count)
	{
		// Stars are checked only when both sprites and the thresholds are set.
		if(starOn!=null && starOff!=null && stars_counts!=null)
		{
			for (int i = 0; i < Mathf.Max (stars_counts.Length, stars.Length); i++) {
				CheckStar(count, i);
			}
		}
	}

	public void PulseStar(int star_index)
	{
		// Out-of-range indexes are ignored. An existing scale component is reused but reconfigured
		// to a one-shot 3x over 0.5 s.
		if (star_index >= 0 && star_index < stars.Length) {
			GameObject s = stars[star_index];
			ObjectScale scal = s.GetComponent<ObjectScale>();
			if(scal==null)
				scal = s.AddComponent<ObjectScale>();
			scal.scaleTo = 3.0f;
			scal.scaleTime = 0.5f;
			scal.loop = false;
			scal.Play();
		}
	}
}
