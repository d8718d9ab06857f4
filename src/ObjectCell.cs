using System;
using UnityEngine;

/// <summary>
/// A level cell of the level map: number, earned stars ("star-1".."star-3"), dimmed while the
/// level is locked. A tap on an open level passes its id to onTap.
/// </summary>
public class ObjectCell : TouchObject
{
	private RecordLevel level;
	private Action<string> onTap;

	public void Init(RecordLevel level, Action<string> onTap)
	{
		this.level = level;
		this.onTap = onTap;
	}

	public RecordLevel GetLevel()
	{
		return level;
	}

	public void Redraw()
	{
		if(level == null)
			return;
		MenuClass.SetText(gameObject, "txt-number", (LEVELS.GetLevelIndex(level.id) + 1).ToString());
		int stars = ACCOUNT.GetStars(level.id);
		for(int i = 0; i < 3; i++) {
			GameObject star = findWithNameDeep("star-" + (i + 1));
			if(star != null)
				star.SetActive(i < stars);
		}
		SetAlpha(ACCOUNT.IsAvailableLevel(level) ? 1f : 0.3f);
	}

	protected override void onTapAction()
	{
		if(onTap != null && ACCOUNT.IsAvailableLevel(level))
			onTap(level.id);
	}
}
