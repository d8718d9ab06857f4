/*
 * Serializable saved state of one item: its id, activated and enabled flags and position; the text
 * form shows only id and activated.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordItemState
{
	public string id;
	public bool activated;
	public bool enabled;
	public Vector3 place;

	public string ToString()
	{
		return "{" + "id=" + id + ", activated=" + activated + "}";
	}
}
