/*
 * Saved state of one location: lists of item and avatar states plus thing ids, with linear lookups
 * by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RecordLocationState
{
	public string location_id;
	public List<RecordItemState> items;
	public List<RecordAvatarState> avatars;
	public List<string> things;

	public RecordAvatarState GetAvatarState(string avatar_id)
    {
		// Both lookups return the first entry with a matching id, and null when the list is absent
		// or has no match.
		if (null != avatars)
        {
			foreach (RecordAvatarState avatar in avatars)
            {
				if (avatar.id == avatar_id)
				{
					return avatar;
				}
            }
        }
		return null;
	}

	public RecordItemState GetItemState(string item_id)
	{
		if(null != items)
        {
			foreach (RecordItemState item in items)
            {
				if (item.id == item_id)
				{
					return item;
				}
			}
        }
		return null;
	}
}
