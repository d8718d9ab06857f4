/*
 * Plays a frame sequence on the SpriteTextureMap2D, stepping on a timer in Update_This or one
 * frame per tap when switchOnTap is set. The dir field is the shared playback state: 0 stopped, 1
 * forward, -1 backward. switchCader moves currIndex by dir, picks the next direction and sets the
 * picture, and Play restarts from frame 0 only when stopped.
 */
using UnityEngine;
using System.Xml.Serialization;


[RequireComponent(typeof(SpriteTextureMap2D))]
public class AnimatedSpriteCaders : TouchObject {
	
	public string cadersName = "none";
	public int[] caders = new int[]{1,2,1};
	public float caderDelay = 0.1f;
	public float lastCaderDelay = 0.1f;
	public bool frontAndBack = true;
	public string startMessage = "";
	
	/// <summary>
	/// Frame that waits lastCaderDelay instead of caderDelay; a negative value becomes the last
	/// index in Start, e.g. 2 for {1,2,1}.
	/// </summary>
	public int topIndex = -1;
	
	public  bool startOnAwake = false;
	public bool loop = false;
	public float loopDelay = 0.1f;
	public bool switchOnTap = false;
	
	private SpriteTextureMap2D spr;
	
	private float lastCaderTime;
	private int dir = 0;
	private int currIndex = -1;
	
	/// <summary>
	/// Set when frame 0 was reached by looping, so the wait before the next step uses loopDelay.
	/// </summary>
	private bool isLoopDelay = false;


	void Start (){
		onTapMessageOn = false;
		currIndex = 0;
		if(topIndex < 0){
			topIndex = caders.Length - 1;
		}
		spr = (SpriteTextureMap2D)gameObject.GetComponent(typeof(SpriteTextureMap2D));
		
		if(startOnAwake){
			dir = 1;
		}
		
		if(switchOnTap){
			caderDelay = 10000000;
			loopDelay = 10000000;
			lastCaderDelay = 10000000;
		}
	}
	protected override void Update_This(){
		if(dir!=0 && !switchOnTap){
			float deltaTime = Time.time - lastCaderTime;
			float delay = caderDelay;
			if(currIndex == topIndex){
				delay = lastCaderDelay;
			}
			if(currIndex == 0 && isLoopDelay){
				delay = loopDelay;
			}
			
			if(deltaTime >= delay || switchOnTap){
				switchCader();
			}
		}
	}
	
	void switchCader(){
		// A forward loop steps from the last frame back to frame 0 with the loop delay.
		isLoopDelay = currIndex == caders.Length-1 && !frontAndBack && loop;
		lastCaderTime = Time.time;
		// Clamped to the array: with 3 frames, index 2 plus dir 1 stays at 2.
		currIndex = isLoopDelay ? 0 : Mathf.Min(caders.Length - 1, Mathf.Max(0, currIndex+dir));
		
		// At the last frame, ping-pong reverses; otherwise a loop goes on to frame 0 on the next
		// step, or playback stops with dir at 0.
		if(currIndex == caders.Length-1){
			if(frontAndBack){
				dir = -1;
			}else{
				if(!loop){
					dir = 0;
				}
			}
		}
		
		if(currIndex == 0 && dir < 0){
			if(loop){
				dir = 1;
				isLoopDelay = true;
			}else{
				dir = 0;
			}
		}
		
		// With cadersName "none" and currIndex 1 of {1,2,1} this gives "none2.png".
		string pic = cadersName + caders[currIndex]+".png";
		spr.setPictureName(pic);
		
		Debug.Log(currIndex +" pic="+pic);
		if(dir<0 && currIndex == 0 && !loop){
			dir = 0;
		}
		
	}
	
	override protected void CatchMessage(string message){
		if(message!=null && message.Length>0){
			if(message == startMessage){
				activateOnTap();
			}
		}
	}
	
	override protected void onTapAction(){
		// The tap message is sent only from a stopped state, so tapping during playback does not
		// send it again.
		if(dir == 0 && onTapMessage!=null && onTapMessage.Length>0){
			SendMessage(onTapMessage);
		}
		Play();
		if(switchOnTap){
			switchCader();
		}
	}
	
	public void Play(){
		print("play --- "+name);
		if(dir == 0){
			dir = 1;
			currIndex = 0;
		}
	}
	public bool isPlaying(){
		bool playing = false;
		if(dir != 0){
			playing = true;
		}
		return playing;
	}
}
