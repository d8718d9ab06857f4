/*
 * Checks the public helpers by their effects. Scene openers are judged by the level name seen two
 * frames later. SortByIndex is judged by the order of names, the darkness fade by when its
 * callbacks run, and OpenMenu by where the menu lands under ObjBase.ROOT.
 */
using UnityEngine;
using Xunit;

public class PublicTests : GameTest
{
	/// <summary>
	/// Runs the opener, lets two frames pass and then reads the loaded scene name, so each opener
	/// must finish its load within those two frames.
	/// </summary>
	static string SceneAfter(System.Action open)
	{
		open();
		Frames(2);
		return Application.loadedLevelName;
	}

	[Fact]
	public void OpenersLoadTheirScenes()
	{
		RecordLevel level = LEVELS.GetLevel(0);
		Assert.Equal(level.visual, SceneAfter(() => Root.OpenGame(level.id)));
		Assert.Same(level, Game.GetCurrLevel());
		Assert.Equal("index", SceneAfter(Root.OpenMainMenu));
		RecordLocation loc = LOCATIONS.GetRecordLocation(0);
		Assert.Equal(loc.scene_name, SceneAfter(() => Root.OpenLocation(loc.id)));
		// An unknown level id ends on the index scene rather than on any level.
		Assert.Equal("index", SceneAfter(() => Root.OpenGame("no-such-level")));
	}

	[Fact]
	public void SortByIndexOrdersByTheNumberInTheName()
	{
		GameObject[] objs = { new GameObject("node-12"), new GameObject("node-3"), new GameObject("txt"), new GameObject("node-1") };
		GameObject[] sorted = PUBLIC.SortByIndex(objs);
		Assert.Equal(new[] { "txt", "node-1", "node-3", "node-12" }, System.Array.ConvertAll(sorted, o => o.name));
	}

	[Fact]
	public void DarknessRunsTheActionWhenTheFadeEnds()
	{
		PUBLIC.createDarkness();
		bool dark = false, clear = false;
		PUBLIC.riseDarkness(() => dark = true);
		Assert.False(dark);
		Frames(15);
		Assert.True(dark);
		PUBLIC.downDarkness(() => clear = true);
		Frames(15);
		Assert.True(clear);
	}

	[Fact]
	public void OpenMenuPutsTheMenuUnderRootAtDepth()
	{
		ObjBase.ROOT = new GameObject("ROOT");
		GameObject menu = PUBLIC.OpenMenu("MENU-CHESTS", 20f);
		Assert.Same(ObjBase.ROOT.transform, menu.transform.parent);
		Assert.Equal(20f, menu.transform.localPosition.z);
		Assert.Equal("MENU-CHESTS", menu.name);
	}
}
