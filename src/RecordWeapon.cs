/*
 * Serializable weapon record: id, match3 item type and count, with a text form.
 */
using System;

[Serializable]
public class RecordWeapon
{
	public string id;
	public Match3Item.Type type;
	public int count;

	public string ToString()
	{
		return "{" + "id=" + this.id + ", type=" + this.type + ", count=" + this.count + "}";
	}
}
