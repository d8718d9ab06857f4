/*
 * Object that becomes active on Play and destroys itself lifeTime seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFX : ObjBase
{
	public float lifeTime = 2.0f;

	public void Play()
    {
        gameObject.SetActive(true);

		// The object is activated first because a coroutine cannot start on an inactive
		// GameObject.
		StartCoroutine(IEDelete(lifeTime));
	}

	private IEnumerator IEDelete(float delay)
    {
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
    }
}
