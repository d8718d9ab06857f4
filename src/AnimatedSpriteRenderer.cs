/*
 * Cycles an array of sprites on a UI Image when one is assigned, otherwise on this object's
 * SpriteRenderer, through a chain of coroutines. Play shows frame n and schedules IENext, which
 * advances n with AddN and calls Play again. Stop breaks the chain, and Reset also returns to
 * frame 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AnimatedSpriteRenderer : MonoBehaviour {

	public bool startOnAwake = true;
	public float caderDelay = 0.04f;
	public float lastCaderDelay = 0.08f;
	public float delay = 2f;
	public Image image;
	public Sprite[] caders; 
	public bool oneWay = false;

	SpriteRenderer sprRenderer;

	IEnumerator nextCoroutine = null;
	int n = 0;
	int dir = 0;
	// Use this for initialization
	void Start () {
		if(startOnAwake){
			Play(); 
		}
	}

	/// <summary>
	/// With 3 frames and oneWay the order is 0,1,2,0,1,2. Otherwise it is 0,1,2,2,1,0,1, because
	/// overrunning resets n to the last frame, which is then shown again.
	/// </summary>
	void AddN(){
		n+=dir;
		if(n>caders.Length-1){
			if(oneWay){
				n = 0;
				dir = -1;
			}else{
				dir = -1;
				n = caders.Length-1;
			}
		}
		if(n==0 && dir<0){
				dir = 1;
		}
	}

	float getDelay(int n){
		if(n == 0){
			return delay;
		}else{
			if(n == caders.Length-1 && dir >0){
				return lastCaderDelay;
			}
			return caderDelay;
		}
	}

	public void Play(){
		if(dir == 0){
			dir = 1;
		}
		SetCader(n);

		nextCoroutine = IENext(getDelay(n));
		StartCoroutine(nextCoroutine);
	}

	/// <summary>
	/// Stop clears dir and cancels the pending step, so the current frame stays shown.
	/// </summary>
	public void Stop(){
		dir = 0;
		if(nextCoroutine!=null) StopCoroutine(nextCoroutine);
	}

	public void Reset(){
		Stop();
		n = 0;
		SetCader(0);
	}

	IEnumerator IENext(float delay){
		yield return new WaitForSeconds(delay);
		StopCoroutine(nextCoroutine);
		nextCoroutine = null;
		AddN();
		Play();
	}

	void SetCader(int n){
		if(image!=null){
			// A null entry sets alpha to 0, which hides the image.
			float alf = (caders[n]!=null) ? 1: 0;
			image.sprite = caders[n];
			image.color = new Color(image.color.r,image.color.g,image.color.b,alf);
		}else{
			if(sprRenderer == null){
				sprRenderer = GetComponent<SpriteRenderer>();
			}
			sprRenderer.sprite = caders [n];
		}
	}
}
