/*
 * Shuffle effect: Remix pulls the given objects into the container and tweens them over
 * collectTime, then a coroutine plays the mix sound and fires the Animator's Remix trigger. After
 * remixTime each object is returned to its old parent with its rotation reset before OnComplete
 * runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Mixer : MonoBehaviour {

	public GameObject itemsContainer;
	public AudioClip mixAudio;

	public float radius = 250f;
	public float collectTime = 0.5f;
	public float remixTime = 2.0f;

	Action OnComplete;
	GameObject[] objs;
	Transform[] objsParents;

	public void Remix(List<GameObject> objs, Action OnComplete) {
		this.OnComplete = OnComplete;
		this.objs = objs.ToArray();
		objsParents = new Transform[objs.Count];

		Debug.Log("Remix count: " + objs.Count);

		for(int i = 0; i < objs.Count; i++) {
			GameObject obj = objs[i];
			if(obj != null) {
				objsParents[i] = obj.transform.parent;
				Vector3 dt = itemsContainer.transform.position - obj.transform.position;
				// The target lies on the line from the container's centre toward the object, at
				// 0.2 to 1 times radius: with radius 250, that is 50 to 250 units out.
				Vector3 newPosition = itemsContainer.transform.position - dt.normalized * UnityEngine.Random.Range(0.2f, 1f) * radius;
				obj.transform.SetParent(itemsContainer.transform);
				iTween.MoveTo(obj, newPosition, collectTime);
			}
		}
		StartCoroutine(IERemix(collectTime * 1.05f));
	}

	IEnumerator IERemix(float delay) {
		
		yield return new WaitForSeconds(delay);
		
		ObjBase.playAudio(gameObject, mixAudio);
		GetComponent<Animator>().SetTrigger("Remix");

		StartCoroutine(IEStopMix(remixTime));
	}

	IEnumerator IEStopMix(float delay) {
		yield return new WaitForSeconds(delay);

		for(int i = 0; i < objs.Length; i++) {
			if(objs[i] != null) {
				objs[i].transform.SetParent(objsParents[i]);
				objs[i].transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			}
		}
		if(OnComplete != null) 
			OnComplete();
	}
}
