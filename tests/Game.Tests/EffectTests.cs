/*
 * Drives game effect components through engine frames of fixed length and checks what they leave
 * behind: positions, scales, parents, sprites, active flags and callbacks. Each test builds only
 * the objects and fields the component reads and starts the effect as the game calls it. It then
 * advances time with Frames(count, dt) and asserts the state after a known elapsed time. Several
 * tests check end states, such as destruction, a restored scale or a single callback, where a
 * stopped, repeated or overlapping effect must leave nothing behind.
 */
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

		// The piece starts inactive under the item. After 15 frames of 0.1 s (1.5 s) it must be
		// shown, moved under board, displaced from the origin and rotated.
		item.DropOut(board.transform);
		Frames(15, 0.1f);

		Assert.True(piece != null && piece.activeSelf);
		Assert.Same(board.transform, piece.transform.parent);
		Assert.NotEqual(0f, piece.transform.position.magnitude);
		Assert.NotEqual(Quaternion.identity, piece.transform.rotation);
		// pieceLifeTime 2 s, give or take 10 percent
		Frames(8, 0.1f);
		// By now 2.3 s have passed, beyond the longest life the comment above allows (2.2 s), so
		// the piece must be gone. Unity's overloaded == reports a destroyed object as null.
		Assert.True(piece == null);
	}

	[Fact]
	public void ItemPulseLoopsUntilStopPutsItsScaleBack()
	{
		ObjectMatch3Item item = new GameObject("item").AddComponent<ObjectMatch3Item>();
		// Starting from scale 2, the asserts expect 2.4 both after 0.5 s and after 1.5 s, so the
		// pulse must keep running rather than play once.
		item.transform.localScale = Vector3.one * 2f;

		item.StartPulse();
		Frames(5, 0.1f);
		Assert.Equal(2.4f, item.transform.localScale.x, 3);
		Frames(10, 0.1f);
		Assert.Equal(2.4f, item.transform.localScale.x, 3);

		// StopPulse must put the scale back to 2 within the call itself, and the frames after it
		// must not start the pulse again.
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

		// With 0.05 s frames the star must read 3 at 0.25 s and be back at 1 by 0.75 s, which
		// shows a single play ending at rest size.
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
		// Slots are numbered from slot-1, so a count of 2 makes slots[1] pulse, and later a count
		// of 3 makes slots[2] pulse, as the asserts show.
		progress.SetCount(2);

		Frames(6, 0.1f);
		Assert.True(slots[1].transform.localScale.x < 0.95f);
		Assert.Equal(1f, slots[0].transform.localScale.x, 5);

		// Changing the count must snap the old slot back to scale 1 within the call, before any
		// frame runs.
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
		// The hud stays inactive while effectStarProtos is assigned, so its startup code sees the
		// prototype. The test then expects the hud's first child to be the effect made from it.
		hud.SetActive(false);
		Interface ui = hud.AddComponent<Interface>();
		ui.effectStarProtos = new GameObject[] { proto };
		hud.SetActive(true);
		GameObject effect = hud.transform.GetChild(0).gameObject;

		ui.PlayStarEffect(1);
		Assert.True(effect.activeSelf);
		Frames(1);
		// The empty clip lets the effect's end come within one frame, which this assert relies on.
		Assert.False(effect.activeSelf);
	}

	[Fact]
	public void ForwardLoopsShowTheirLastFrameBeforeTheFirstAgain()
	{
		AnimatedSprite sprite = new GameObject("sprite").AddComponent<AnimatedSprite>();
		// Name f with lastCader 3 gives pictures f1.png to f3.png, and name c with caders 1, 2, 3
		// gives c1.png to c3.png, as the asserts expect.
		sprite.cadersName = "f";
		sprite.lastCader = 3;
		sprite.frontAndBack = false;
		sprite.loop = sprite.startOnAwake = true;
		AnimatedSpriteCaders caders = new GameObject("caders").AddComponent<AnimatedSpriteCaders>();
		caders.cadersName = "c";
		caders.caders = new int[] { 1, 2, 3 };
		caders.frontAndBack = false;
		caders.loop = caders.startOnAwake = true;
		List<string> shown = new List<string>();

		// Each frame records both components' picture names together. The asserts can then find
		// the frame showing f3 and c3 and require the very next frame to show f1 and c1 for both.
		for (int i = 0; i < 8; i++) {
			Frames(1, 0.1f);
			shown.Add(sprite.GetComponent<SpriteTextureMap2D>().getPictureName() + " " + caders.GetComponent<SpriteTextureMap2D>().getPictureName());
		}
		Assert.Contains("f3.png c3.png", shown);
		Assert.Equal("f1.png c1.png", shown[shown.IndexOf("f3.png c3.png") + 1]);
	}

	[Fact]
	public void RendererAnimationHoldsItsFrameOnStopAndResetShowsTheFirst()
	{
		GameObject go = new GameObject("anim");
		SpriteRenderer view = go.AddComponent<SpriteRenderer>();
		AnimatedSpriteRenderer anim = go.AddComponent<AnimatedSpriteRenderer>();
		// Three separate Sprite objects let Assert.Same tell which frame is on show.
		anim.caders = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
		// The delay is shorter than each 0.1 s engine frame, so a frame that stays put after Stop
		// is held by Stop and not by chance.
		anim.delay = 0.05f;
		Frames(3, 0.1f);

		anim.Stop();
		Sprite shown = view.sprite;
		Frames(5, 0.1f);
		Assert.Same(shown, view.sprite);
		anim.Reset();
		Frames(5, 0.1f);
		Assert.Same(anim.caders[0], view.sprite);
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

		// GoTo starts from index 2 of the cell list, walks back through the earlier cells and then
		// to one unit below cells[0]. After 0.05 s it must be between x 1 and 2 on the row. After
		// 0.25 s it must be at x 0 below the row with no callback yet. After 0.35 s the callback
		// must have fired exactly once with the same param array, and the bullet must be
		// destroyed.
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
	public void MirroredWalkerStaysMirroredFrameAfterFrame()
	{
		GameObject walker = new GameObject("walker");
		// Negative x scale mirrors the walker, and the test expects ObjectAccelerated to keep that
		// sign on each frame instead of resetting it.
		walker.transform.localScale = new Vector3(-1, 1, 1);
		ObjectAccelerated acc = walker.AddComponent<ObjectAccelerated>();
		acc.yFrom = acc.yTo = 0;

		Frames(1);
		Assert.Equal(-1f, walker.transform.localScale.x);
		Frames(1);
		Assert.Equal(-1f, walker.transform.localScale.x);
	}

	[Fact]
	public void JumpStoppedInTheAirLandsAtItsStartAndEndsOnce()
	{
		ObjectJump jump = new GameObject("jump").AddComponent<ObjectJump>();
		jump.transform.localPosition = new Vector3(5, 10, 0);
		jump.loop = true;
		jump.messageToStop = "STOP";
		int finished = 0;
		jump.onJumpFinish = delegate(int id) { finished++; };
		jump.StartJump();
		Frames(3, 0.1f);

		// RequireReceiver reports an error if nothing handles CatchMessage. STOP is sent while the
		// jump is in the air, yet after 1 s the object must be back at (5, 10, 0), and
		// onJumpFinish must have run exactly once despite loop being set.
		jump.gameObject.SendMessage("CatchMessage", "STOP", SendMessageOptions.RequireReceiver);
		Frames(10, 0.1f);
		Assert.Equal(new Vector3(5, 10, 0), jump.transform.localPosition);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void JetStartedAgainInFlightStillComesBackToItsPlace()
	{
		ObjectJet jet = new GameObject("jet").AddComponent<ObjectJet>();
		jet.transform.localPosition = new Vector3(1, 2, 0);
		jet.messageToStart = "GO";
		jet.messageToStop = "STOP";
		Frames(3, 0.1f);

		// GO and then STOP are sent in the same frame after 0.3 s of running. After 1 s more, the
		// jet must rest at the position it started from.
		jet.gameObject.SendMessage("CatchMessage", "GO", SendMessageOptions.RequireReceiver);
		jet.gameObject.SendMessage("CatchMessage", "STOP", SendMessageOptions.RequireReceiver);
		Frames(10, 0.1f);
		Assert.Equal(new Vector3(1, 2, 0), jet.transform.localPosition);
	}

	[Fact]
	public void IdleWithNoExtraClipsKeepsPlayingItsIdle()
	{
		GameObject go = new GameObject("idle");
		// The object is inactive while clipIdle and the empty clips array are set, so the
		// component's startup code sees them.
		go.SetActive(false);
		ObjectIdle idle = go.AddComponent<ObjectIdle>();
		idle.clipIdle = new AnimationClip();
		idle.clipIdle.name = "idle";
		idle.clips = new AnimationClip[0];
		go.SetActive(true);

		// With an empty clips array, twelve one-second frames must pass with no exception logged
		// by the host and leave idle as the Animation's clip.
		Frames(12, 1f);
		Assert.Empty(Host.Exceptions);
		Assert.Equal("idle", go.GetComponent<Animation>().clip.name);
	}

	[Fact]
	public void AClipPlayedTwiceAtOnceSoundsOnce()
	{
		AudioClip clip = new AudioClip();
		clip.name = "pop-twice";
		GameObject a = new GameObject("a"), b = new GameObject("b");

		// Both calls come in the same frame with the same clip. Only the first object's audio
		// source takes it, and the second keeps a null clip.
		ObjBase.playAudio(a, clip);
		ObjBase.playAudio(b, clip);
		Assert.Same(clip, ObjBase.GetAudioSource(a).clip);
		Assert.Null(ObjBase.GetAudioSource(b).clip);
	}

	[Fact]
	public void DeleteDestroysTheMeshOfEveryChild()
	{
		GameObject parent = new GameObject("parent");
		Mesh[] meshes = new Mesh[3];
		// Child<MeshFilter> adds the filter, and .mesh hands back its mesh. Keeping the meshes
		// lets the test check that Delete destroys them too, not only the objects.
		for (int i = 0; i < 3; i++)
			meshes[i] = Child<MeshFilter>(parent, "child" + i).mesh;

		ObjBase.Delete(parent);
		Assert.True(parent == null);
		foreach (Mesh m in meshes)
			Assert.True(m == null);
	}

	[Fact]
	public void UiObjectMapsToItsScreenPointAndTheWorldPointUnderIt()
	{
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(2048, 1536);
		canvas.transform.position = new Vector3(512, 384, 0);
		canvas.transform.localScale = Vector3.one * 0.5f;
		GameObject icon = Child(canvas, "icon");
		icon.transform.localPosition = new Vector3(200, -100, 0);

		// The icon's local offset (200, -100), halved by the canvas scale of 0.5, gives (100,
		// -50), which both helpers are expected to return.
		Assert.Equal(new Vector2(100, -50), Tools.PosInScreen(icon));
		Vector3 world = Tools.PosInWorld(icon);
		Assert.Equal(100f, world.x, 3);
		Assert.Equal(-50f, world.y, 3);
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
		// With a tilt of 1 on x, the walk clip's speed must be 0.6, which matches 3 over 5, the x
		// of maxVelocity (3, 4) over that vector's length. Tilt back at zero must bring the speed
		// to 0.
		Input.acceleration = new Vector3(1, 0, 0);
		Frames(1);
		Assert.Equal(0.6f, anime["walk"].speed, 4);
		Input.acceleration = Vector3.zero;
		Frames(1);
		Assert.Equal(0f, anime["walk"].speed, 4);
	}
}
