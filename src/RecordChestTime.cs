using System;
using UnityEngine;

[System.Serializable]
public class RecordChestTime
{
	public RecordChest.Type type;
	public long time; // время сундука данного типа
}
