/*
 * Checks three things through their public calls. UTF-8 text encrypted with a hex key must decrypt
 * back to itself. The DES MAC helper must return four bytes and pass its own check. The touch
 * controller must keep taps of two simultaneous fingers apart by the instance id of the object
 * each finger is on, across frames of simulated input.
 */
using System.Text;
using UnityEngine;
using Xunit;

// Crypto helpers (job 26) and several touches tracked by id (job 25).
public class CryptoTouchTests : GameTest
{
	[Fact]
	public void RijndaelEncryptThenDecryptGivesTheInputBack()
	{
		string key = "05f32654445171081083ba7f21b2ca36d939001244f81dfbe82b2a89fa8fbfa1";
		string text = "The quick brown fox jumps over the lazy dog";

		byte[] enc = CryptoHelper.EncryptUTF8(text, key);

		// The ciphertext must differ from the plain UTF-8 bytes, so a call that passed the text
		// through unchanged fails here before the round trip is checked.
		Assert.NotEqual(Encoding.UTF8.GetBytes(text), enc);
		Assert.Equal(text, CryptoHelper.DecryptUTF8(enc, key));
	}

	[Fact]
	public void DesMacIsFourBytesOfTheKnownVector()
	{
		byte[] mac = DesHelper.CalculateMac(HexHelper.HexStringToByteArray("3230383031393330"),
			HexHelper.HexStringToByteArray("0123456789ABCDEF"), "00000001");

		Assert.Equal(4, mac.Length);
		DesHelper.TestMac();
	}

	[Fact]
	public void ControllerTellsTapsOfSeveralTouchesApartById()
	{
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject a = Target(-2), b = Target(2);
		TouchObjectController controller = new GameObject("controller").AddComponent<TouchObjectController>();
		Vector2 pa = Camera.main.WorldToScreenPoint(a.transform.position);
		Vector2 pb = Camera.main.WorldToScreenPoint(b.transform.position);
		Frames(1);

		// Both fingers begin on the two colliders in the same frame. Neither has ended yet, so no
		// tap may be reported.
		Input.SetTouches(Finger(pa, TouchPhase.Began), Finger(pb, TouchPhase.Began));
		Frames(1);
		Assert.True(controller.isTouchID(a.GetInstanceID()) && controller.isTouchID(b.GetInstanceID()));
		Assert.False(controller.isTapID());

		// Only the finger on b ends, so the tap must be tied to b's id and not to a, whose finger
		// is still moving.
		Input.SetTouches(Finger(pa, TouchPhase.Moved), Finger(pb, TouchPhase.Ended));
		Frames(1);
		Assert.True(controller.isTapID(b.GetInstanceID()));
		Assert.False(controller.isTapID(a.GetInstanceID()));

		// The list now holds a's finger alone. b's tap from the previous frame must no longer be
		// reported once a's finger ends.
		Input.SetTouches(Finger(pa, TouchPhase.Ended));
		Frames(1);
		Assert.True(controller.isTapID(a.GetInstanceID()));
		Assert.False(controller.isTapID(b.GetInstanceID()));
	}

	static GameObject Target(float x)
	{
		GameObject obj = new GameObject("target");
		obj.AddComponent<BoxCollider>();
		obj.transform.position = new Vector3(x, 0, 0);
		return obj;
	}

	static Touch Finger(Vector2 pos, TouchPhase phase)
	{
		Touch t = new Touch();
		t.position = pos;
		t.phase = phase;
		return t;
	}
}
