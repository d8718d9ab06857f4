/*
 * Tracks one life pool for a match-3 boss. Any part with mainBoss set forwards its life reads and
 * writes to that main boss through the Boss property. Only a main boss (mainBoss null) sets up the
 * progress bar, which SetLife then updates along with a damage sprite. AddLife plays the hit clip
 * on the instance that was hit and suppresses the base animation until that clip ends.
 */
using UnityEngine;

public class ObjectMatch3Boss : ObjectMatch3Item {
	public int lifeMax = 100;
	public GameObject mainBoss;
	public GameObject progress;
	public AnimationClip clipGetHit;
	public AudioClip autioGetHit;
	int life;
	bool underAttack;
	ProgressBar progressBar;
	ObjectMatch3Boss boss;

	ObjectMatch3Boss Boss{
		get {
			if (mainBoss == null) {
				return this;
			} else {
				if (boss == null){
					boss = mainBoss.GetComponent<ObjectMatch3Boss>();
				}
				return boss;
			}
		}
	}

	protected override void Init(){
		Boss.life = Boss.lifeMax;
		if (progress != null && mainBoss == null) {
			progressBar = progress.GetComponent<ProgressBar>();
			progressBar.Init(lifeMax, lifeMax);
			Debug.Log ("boss inited: " + name + " maxLife=" + lifeMax + " progress=" + progress.name);
		}
	}
	public int GetLife(){
		return Boss.life;
	}
	public void AddLife(int dlife){
		// The change is applied through the main boss, so clamping and the bar update happen on
		// the instance that owns the bar.
		Boss.SetLife (Boss.life + dlife);
		if (clipGetHit != null && !underAttack) {
			underAttack = true;
			playAnimation(clipGetHit);
			playAudio(autioGetHit);
		}
	}
	protected void SetLife(int life){
		// Life never goes below zero.
		Boss.life = Mathf.Max (0, life);
		if (progressBar != null) {
			progressBar.SetCount(Boss.life);
			// The bar is hidden once life reaches zero.
			progressBar.gameObject.SetActive(Boss.life > 0);
			if (sprites != null && sprites.Count > 0) {
				// kAlpha is the fraction of life lost. For example, with lifeMax 100, life 25 and
				// 4 sprites: kAlpha = 0.75 and spriteN = floor(3·0.75) = 2.
				float kAlpha = Mathf.Max (0, Mathf.Min (1, 1 - (float)Boss.life / (float)Boss.lifeMax));
				int spriteN = Mathf.FloorToInt((sprites.Count-1) * kAlpha);
				spriteRenderer.sprite = sprites [spriteN];
				Debug.Log("s-s-s-s-s: n=" + spriteN + " sprite=" + sprites [spriteN].name);
			}
			Debug.Log("Boss.Life=" + Boss.life);
		}
	}
	protected override void UpdateAnimation(){
		// underAttack clears only once the hit animation has stopped. Until then, base animation
		// updates are skipped.
		if (underAttack) {
			if (anime != null){
				if (!anime.isPlaying) {
					underAttack = false;
				}
			}
		} else {
			base.UpdateAnimation ();
		}
	}
}
