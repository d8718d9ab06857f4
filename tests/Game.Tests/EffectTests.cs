using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Effect components (issue 6) added by the game's own callers and run through engine frames (job 29).
public class EffectTests : GameTest
{
	[Fact]
	public void BurstPiecesFlySpinAndAreDestroyedAfterTheirLifeTime()
	{
		GameObject board = new GameObject("board");
		GameObject piece = new GameObject("piece");
		ObjectMatch3Item item = new GameObject("item").AddComponent<ObjectMatch3Item>();
		item.pieces = new GameObject[] { piece };
		piece.transform.SetParent(item.transform);
		piece.SetActive(false);

		item.DropOut(board.transform);
		Frames(15, 0.1f);

		Assert.True(piece != null && piece.activeSelf);
		Assert.Same(board.transform, piece.transform.parent);
		Assert.NotEqual(0f, piece.transform.position.magnitude);
		Assert.NotEqual(Quaternion.identity, piece.transform.rotation);
		// pieceLifeTime 2 s, give or take 10 percent
		Frames(8, 0.1f);
		Assert.True(piece == null);
	}

	[Fact]
	public void ItemPulseLoopsUntilStopPutsItsScaleBack()
	{
		ObjectMatch3Item item = new GameObject("item").AddComponent<ObjectMatch3Item>();
		item.transform.localScale = Vector3.one * 2f;

		item.StartPulse();
		Frames(5, 0.1f);
		Assert.Equal(2.4f, item.transform.localScale.x, 3);
		Frames(10, 0.1f);
		Assert.Equal(2.4f, item.transform.localScale.x, 3);

		item.StopPulse();
		Assert.Equal(2f, item.transform.localScale.x, 5);
		Frames(3, 0.1f);
		Assert.Equal(2f, item.transform.localScale.x, 5);
	}

	[Fact]
	public void StarPulsePlaysOnceAndEndsAtRestSize()
	{
		ProgressBarUI bar = new GameObject("bar").AddComponent<ProgressBarUI>();
		GameObject star = new GameObject("star");
		bar.stars = new GameObject[] { star };

		bar.PulseStar(0);
		Frames(5, 0.05f);
		Assert.Equal(3f, star.transform.localScale.x, 3);
		Frames(10, 0.05f);
		Assert.Equal(1f, star.transform.localScale.x, 5);
	}

	[Fact]
	public void AssembledBarPulsesTheCurrentSlotFromStartAndStopsTheOldOne()
	{
		GameObject bar = new GameObject("bar");
		GameObject[] slots = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			slots[i] = new GameObject("slot-" + (i + 1));
			slots[i].transform.SetParent(bar.transform);
		}
		ProgressBarAssembledOne progress = bar.AddComponent<ProgressBarAssembledOne>();
		progress.SetCount(2);

		Frames(6, 0.1f);
		Assert.True(slots[1].transform.localScale.x < 0.95f);
		Assert.Equal(1f, slots[0].transform.localScale.x, 5);

		progress.SetCount(3);
		Assert.Equal(1f, slots[1].transform.localScale.x, 5);
		Frames(6, 0.1f);
		Assert.True(slots[2].transform.localScale.x < 0.95f);
		Assert.Equal(1f, slots[1].transform.localScale.x, 5);
	}

	[Fact]
	public void StarEffectShowsAndHidesWhenItsClipEnds()
	{
		GameObject proto = new GameObject("star-effect");
		proto.AddComponent<Animation>().clip = new AnimationClip();
		GameObject hud = new GameObject("hud");
		hud.SetActive(false);
		Interface ui = hud.AddComponent<Interface>();
		ui.effectStarProtos = new GameObject[] { proto };
		hud.SetActive(true);
		GameObject effect = hud.transform.GetChild(0).gameObject;

		ui.PlayStarEffect(1);
		Assert.True(effect.activeSelf);
		Frames(1);
		Assert.False(effect.activeSelf);
	}

	[Fact]
	public void TraceBulletWalksThePointsToThePersonThenCallsBackOnceAndGoes()
	{
		// as GameMatch3.TraceResult: one bullet per matched cell, flying to the new person
		List<Vector3> cells = new List<Vector3>() { Vector3.zero, Vector3.right, Vector3.right * 2 };
		GameObject bullet = new GameObject("sun");
		bullet.transform.position = cells[2];
		object[] param = new object[] { "person" };
		List<object[]> calls = new List<object[]>();

		bullet.AddComponent<ObjectGoTo>().GoTo(cells, 2, cells[0] + Vector3.down, 0.3f, delegate(object[] p) { calls.Add(p); }, param);
		Frames(1, 0.05f);
		Assert.Equal(0f, bullet.transform.position.y, 5);
		Assert.InRange(bullet.transform.position.x, 1.01f, 1.99f);
		Frames(4, 0.05f);
		Assert.Equal(0f, bullet.transform.position.x, 5);
		Assert.True(bullet.transform.position.y < 0);
		Assert.Empty(calls);

		Frames(2, 0.05f);
		Assert.Same(param, Assert.Single(calls));
		Assert.True(bullet == null);
	}

	[Fact]
	public void WalkerClipSpeedFollowsItsTiltVelocity()
	{
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		GameObject walker = new GameObject("walker");
		Animation anime = walker.AddComponent<Animation>();
		anime.clip = new AnimationClip();
		anime.clip.name = "walk";
		ObjectAccelerated acc = walker.AddComponent<ObjectAccelerated>();
		acc.syncAnimation = true;
		acc.maxVelocity = new Vector2(3, 4);
		acc.yFrom = acc.yTo = 0;

		Frames(1);
		Input.acceleration = new Vector3(1, 0, 0);
		Frames(1);
		Assert.Equal(0.6f, anime["walk"].speed, 4);
		Input.acceleration = Vector3.zero;
		Frames(1);
		Assert.Equal(0f, anime["walk"].speed, 4);
	}
}
