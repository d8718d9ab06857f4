/*
 * Keeps an idle clip running and, after a random delay between delayMin and delayMax seconds,
 * plays one of the extra clips chosen by a Randomizer. Whenever nothing is playing, the idle clip
 * resumes. Awake adds an Animation component if none exists.
 */
using UnityEngine;

public class ObjectIdle : ObjBase {

	public float delayMin = 5;
	public float delayMax = 10;
	float nextClipTime = -1;
	public AnimationClip clipIdle;
	public AnimationClip[] clips;
	Animation anime;
	Randomizer rndClip;

	void Awake(){
		anime = gameObject.GetComponent<Animation> ();
		if (anime == null) {
			anime = gameObject.AddComponent<Animation>();
		}
		rndClip = new Randomizer (clips.Length);
		nextClipTime = getNextClipTime ();
		PlayAnimation (anime, clipIdle);
	}

	float getNextClipTime(){
		return Time.time+ Random.Range(delayMin, delayMax);
	}
	void Update (){
		// With an empty clips array, only the idle clip is replayed each time the animation stops.
		if (Time.time >= nextClipTime && clips.Length > 0) {
			nextClipTime = getNextClipTime();
			PlayAnimation(anime, clips[rndClip.GetRandom()]);
		} else if (!anime.isPlaying) {
			PlayAnimation(anime, clipIdle);
		}

	}
}
