/*
 * Plays one clip through objBase, chosen by a lazily created Randomizer over the indices of
 * audioClips, but only when objBase has no AudioSource or its source is idle; Stop halts that
 * source.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipSet {
	public AudioClip[] audioClips;
	public ObjBase objBase;
	
	Randomizer randomizer = null;
	
	public void Play(){
		if(randomizer == null){
			randomizer = new Randomizer(0,audioClips.Length-1);
		}
		
		if(objBase.GetComponent<AudioSource>()==null || !objBase.GetComponent<AudioSource>().isPlaying){
			objBase.playAudio(audioClips[randomizer.GetRandom()]);
		}
	}
	
	public void Stop(){
		if(objBase.GetComponent<AudioSource>()!=null){
			objBase.GetComponent<AudioSource>().Stop();
		}
	}
}
