using UnityEngine;

/// <summary>
/// Holds the spin kinds of flying pieces (ObjectFallSimple.spin).
/// </summary>
public class ObjectExplosion : MonoBehaviour
{
	public enum SpinType
	{
		NONE,
		ROTATE
	}
}
