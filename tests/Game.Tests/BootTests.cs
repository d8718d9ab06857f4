/*
 * Boots the game from initROOT and checks the state every subsystem leaves behind.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Job 1: the game boots from ObjBase.initROOT() as the engine starts it.
public class BootTests : GameTest
{
	[Fact]
	public void InitRootBootsEveryPartUntilReady()
	{
		ObjBase.initROOT();
		// The 200-frame cap keeps a boot that never becomes ready from looping forever; the assert
		// below then fails.
		for (int i = 0; i < 200 && !Root.IsReady(); i++)
			Frames(1);

		Assert.True(Root.IsReady());
		Assert.True(File.Exists("account.save"));
		Assert.NotEqual(Language.UNKNOWN, PUBLIC.language);
		Assert.NotNull(PUBLIC.DARKNESS);
		Assert.NotNull(SoundManager.MANAGER);
		Assert.NotNull(ObjBase.ROOT.GetComponent<CollectionsManager>());
		Assert.Equal(BALLANCE.LIFE_MAX, ACCOUNT.GetLife());
		Assert.Empty(Host.Exceptions);
	}
}
