/*
 * An ObjectMatch3Enemy that adds only a public matchType field of type Match3Item.Type.
 */
using UnityEngine;

public class ObjectMatch3Enemy_BeatleColor : ObjectMatch3Enemy {
	public Match3Item.Type matchType;
}
