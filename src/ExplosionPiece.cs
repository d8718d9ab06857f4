/*
 * Makes a debris piece fall under gravity in the XY plane, and deletes it once it leaves a fixed
 * area or outlives lifeTime seconds.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]

public class ExplosionPiece : ObjBase {
		public float lifeTime = 10000000;
		private float dTime;
		void Start() {
			GetComponent<Rigidbody>().useGravity = true;
			// Freezing Z position and X/Y rotation keeps the piece in the 2D plane, spinning only
			// about Z.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
		
		void Update() {
			Vector3 point = transform.position;
			// The bounds are in world coordinates: beyond ±400 on x or ±600 on y, the piece is
			// removed.
			if (point.x > 400 || point.x < -400) delete();
			if (point.y > 600 || point.y < -600) delete();
			dTime += Time.deltaTime;
			if (dTime >= lifeTime) {
				dTime = 0;
				delete();
			}
		}
		
		public void setLifeTime(float time) {
			this.lifeTime = time;
		}
		
}
