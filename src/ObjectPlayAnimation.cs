using System;
using UnityEngine;

/// <summary>
/// Plays the object's Animation once and calls back with the object when it has stopped.
/// </summary>
public class ObjectPlayAnimation : MonoBehaviour
{
	private Action<GameObject> onComplete;
	private Animation anime;
	private bool playing = false;

	public void Play(Action<GameObject> onComplete)
	{
		this.onComplete = onComplete;
		anime = GetComponent<Animation>();
		if(anime != null)
			anime.Play();
		playing = true;
	}

	void Update()
	{
		// Without an Animation the effect ends on the next frame.
		if(playing && (anime == null || !anime.isPlaying)) {
			playing = false;
			Action<GameObject> done = onComplete;
			onComplete = null;
			if(done != null)
				done(gameObject);
		}
	}
}
