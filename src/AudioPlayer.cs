/*
 * Queues clips with completion callbacks and plays them one at a time. Update waits until the
 * AudioSource is idle, runs the finished item's action, then starts the next queued clip.
 * PlayAudio lazily adds one shared AudioPlayer to ROOT and queues through it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AudioPlayer : ObjBase{

	class ListItem
	{
		public AudioClip clip;
		public System.Action action;
		public float delay;
	}
		
	private ArrayList audioList;
	private AudioSource audioSource;
	private  ListItem currItem = null;
	
	private static AudioPlayer audioPlayer = null;
	
	public static void PlayAudio(AudioClip clip, System.Action action, float delayBefore){
		if(audioPlayer == null){
			audioPlayer = ROOT.gameObject.AddComponent<AudioPlayer>();
		}
		audioPlayer.playAudio(clip,action,delayBefore);
	}
	
	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
		if(audioSource == null){
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		if(audioList==null){
			audioList = new ArrayList();
		}	
	}
	
	public void clearAudioList(){
		if(audioList!=null){
			audioList.Clear();
		}
		// Replaces the list, dropping every queued item; a clip already playing still fires its
		// action when it ends.
		audioList = new ArrayList();
	}
	
	public void playAudio(AudioClip clip, System.Action action, float delayBefore){
		if(audioList==null){
			audioList = new ArrayList();
		}
		audioList.Add(new ListItem(){clip=clip,action=action,delay=delayBefore});
	}
	
	private void playAudioVoice(AudioClip clip){
		playAudio(clip);
	}
	/// <summary>
	/// Callbacks run only after their clip ends and Update sees the source idle, so they fire in
	/// queue order.
	/// </summary>
	void Update () {
		if(!audioSource.isPlaying){
			if(currItem!=null){
				if(currItem.action!=null){
					currItem.action();
				}
				currItem = null;
			}
			
			if(audioList.Count>0){
				currItem = (ListItem)audioList[0];
				playAudioVoice(currItem.clip);
				audioList.RemoveAt(0); 
			}
		}
	}
}
