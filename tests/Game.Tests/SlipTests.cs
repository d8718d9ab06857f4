using UnityEngine;
using Xunit;

// Plain slips mended in place (issue 11), each through the game's own caller; the IAP item's
// callback is in BillingTests and the homes button's ready time in ProgressTests.
public class SlipTests : GameTest
{
	[Fact]
	public void RealCounterShowsRealMoney()
	{
		GameObject counter = new GameObject("money");
		GameObject txt = new GameObject("txt");
		txt.transform.parent = counter.transform;
		ObjectText text = txt.AddComponent<ObjectText>();
		counter.AddComponent<ControlMoney>().type = ControlMoney.Type.REAL;
		ACCOUNT.AddMoney(new Money() { ingame = 7, real = 3 });
		Frames(2);
		Assert.Equal("3", text.text.getString());
	}

	[Fact]
	public void LocationFiveHoldsItsCraftLevels()
	{
		RecordLocation loc = LOCATIONS.GetRecordLocation("loc_5");
		Assert.Contains("sceneCraft-1", loc.GetMatch3Levels());
		Assert.Contains("sceneCraft-10", loc.GetMatch3Levels());
		Assert.Contains("sceneBeatleCraft-7", loc.GetMatch3Levels());
	}
}
