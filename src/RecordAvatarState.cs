/*
 * Serializable saved state of one avatar: its id, enabled flag, position and rotation, with a
 * short text form showing id and enabled.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordAvatarState 
{
	public string id;
	public bool enabled;
	public Vector3 place;
	public Quaternion rotation;

	public string ToString()
	{
		return "{" + "id=" + id + ", enabled=" + enabled + "}";
	}
}
