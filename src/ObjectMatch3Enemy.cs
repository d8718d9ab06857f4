/*
 * PlayStunning plays the stunning clip and marks the enemy as stunned. From then on, base
 * animation updates are skipped, because nothing in this class resets isStunning.
 */
using UnityEngine;

public class ObjectMatch3Enemy : ObjectMatch3Item {
	bool isStunning;
	public void PlayStunning(){
		PlayAnimation (GetAnimation (), clipStunning);
		isStunning = true;
	}
	protected override void UpdateAnimation(){
		if (!isStunning) {
			base.UpdateAnimation ();
		}
	}
}
