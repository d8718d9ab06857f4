/*
 * Spaces timer pips so the whole row spans the distance between the two templates, e.g. 100 apart
 * with 5 slots gives 20 along x. The distance is cached the first time it is found and only x and
 * y count.
 */
using UnityEngine;

public class ProgressTimer : ProgressBar
{
	private Vector2 protoDV = Vector2.zero;

	protected override Vector3 getDV ()
	{
		if(protoOn==null || protoOff==null)
			return dv;
		if(protoDV==Vector2.zero)
			protoDV = protoOff.transform.localPosition - protoOn.transform.localPosition;
		if(maxCount<=0)
			return dv;
		return Vector3.right * protoDV.magnitude / maxCount;
	}
}
