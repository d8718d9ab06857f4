/*
 * Exercises the game's service code through the same static entry points the game uses, then
 * checks what reaches the plugin side. That covers ad provider names and video answers, the Flurry
 * event log and the notification manager's scheduled list. It also covers the encoded account.save
 * file, the balance download and the text formatting helpers. Balance tests answer the download
 * through ConfigHost, which the static constructor registers, and every test shares its static
 * body and gate, so both are reset in finally blocks. Tests that change shared balance data, the
 * ad SDK's ready flag or the thread culture restore them in finally as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UTNotifications;
using Xunit;

// Jobs 16-18, 21, 22, 28, 30: ads, analytics, notifications, saves, balance config, texts, links.
public class ServicesTests : GameTest
{
	// Boots the game and runs BALLANCE.Load as Root does, until its callback comes.
	static bool LoadBalance()
	{
		// Starts the game root and waits for BALLANCE.Load's callback, sleeping 2 ms between tiny
		// frames so the download gets real time. After 4000 rounds, about 8 s or more, it gives up
		// and returns false.
		ObjBase.initROOT();
		bool done = false;
		BALLANCE.Load(() => done = true);
		for (int i = 0; i < 4000 && !done; i++) { Thread.Sleep(2); Frames(1, 0.001f); }
		return done;
	}

	static void Restart()
	{
		// Clears host state and ROOT so the next initROOT builds a new root, then has
		// ACCOUNT.Reset reload the account from account.save.
		Host.Reset();
		ObjBase.ROOT = null;
		ACCOUNT.Reset();
	}

	static string Text(string key)
	{
		return RecordLocalization.getStringLoc(key).getString();
	}

	[Fact]
	public void AdsAskTheProvidersAndTheirNoAdReachesTheGame()
	{
		ObjBase.initROOT();
		// Each kind of ad has a fixed provider name here; without initROOT the names read NULL, as
		// WithoutProvidersVideosAnswerAtOnce checks.
		Assert.Equal("UnityAds", BANNER.GetProviderName_RewardedVideo());
		Assert.Equal("BannerChartBoostAndroid", BANNER.GetProviderName_Interstitial());
		BANNER.Create();
		Assert.True(BANNER.IsVisible());
		Assert.Equal(Screen.width, BANNER.getSize().x);
		BANNER.RequestRewardedVideo();
		BANNER.RequestInterstitial();
		Frames(2);
		// The banner request failed, so AdMob takes its banner down; nothing is ready to show.
		Assert.False(BANNER.IsVisible());
		Assert.False(BANNER.HasRewardedVideo() || BANNER.HasSkippableVideo() || BANNER.HasInterstitial());
		BANNER.ShowInterstitial();
		int answer = 0;
		// -1 is the answer given for a video that is not shown.
		BANNER.providerUnityAds.showRewardedVideo(r => answer = r);
		Assert.Equal(-1, answer);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AVideoThatFailsToPlayAnswersMinusOne()
	{
		ObjBase.initROOT();
		int answer = 0;
		// Forces the ad SDK to report ready, and turns that off in finally so later tests see it
		// not ready.
		UnityEngine.Advertisements.Advertisement.ReadyForTests(true);
		try { BANNER.ShowRewardedVideo(r => answer = r); }
		finally { UnityEngine.Advertisements.Advertisement.ReadyForTests(false); }
		Assert.Equal(-1, answer);
	}

	[Fact]
	public void AnInterstitialThatCannotLoadOnShowLetsLaterRequestsThrough()
	{
		ObjBase.initROOT();
		BANNER.ShowInterstitial();
		Frames(1);
		int requests = 0;
		Action<string, string> failed = delegate { requests++; };
		// Counts failed caches on the static Chartboost event; a count of one shows the later
		// request got through after the failed show. The handler is removed in finally so it
		// cannot leak into other tests.
		Prime31.ChartboostAndroidManager.didFailToCacheInterstitialEvent += failed;
		try
		{
			BANNER.RequestInterstitial();
			Frames(1);
		}
		finally { Prime31.ChartboostAndroidManager.didFailToCacheInterstitialEvent -= failed; }
		Assert.Equal(1, requests);
	}

	[Fact]
	public void WithoutProvidersVideosAnswerAtOnce()
	{
		int rewarded = 0, skippable = 0;
		BANNER.ShowRewardedVideo(r => rewarded = r);
		BANNER.ShowSkippableVideo(r => skippable = r);
		Assert.Equal(-1, rewarded);
		Assert.Equal(-1, skippable);
		Assert.Equal("NULL", BANNER.GetProviderName_RewardedVideo());
		Assert.False(BANNER.IsVisible());
	}

	[Fact]
	public void LevelEventsReachFlurry()
	{
		// loggedEvents is a shared static list, so it is cleared before recording.
		List<KeyValuePair<string, Dictionary<string, string>>> log = Prime31.FlurryAnalytics.loggedEvents;
		log.Clear();
		RecordLevel level = LEVELS.GetLevel(1);
		FLURRY.levelStart(level);
		// The first completion logs First-pass and then Scene Complete. Once AddResults marks the
		// level done, the second completion logs only Scene Complete.
		FLURRY.levelComplete(level.id, 2, 10, 30f, 0);
		ACCOUNT.AddResults(level.id, 2);
		FLURRY.levelComplete(level.id, 3, 10, 30f, 0);
		FLURRY.levelFailed(level.id);
		Assert.Equal(new[] { "Scene Start", "First-pass", "Scene Complete", "Scene Complete", "Fail" },
			log.ConvertAll(e => e.Key).ToArray());
		Assert.Equal(level.id, log[0].Value["id"]);
		// index is the level's position, 1 for GetLevel(1), and First-pass carries the current
		// ingame money.
		Assert.Equal("1", log[0].Value["index"]);
		Assert.Equal(ACCOUNT.GetMoney().ingame.ToString(), log[1].Value["ingame"]);

		// An unknown level gets the plain event.
		log.Clear();
		FLURRY.levelAbort("no-such-level");
		Assert.Equal("no-such-level", Assert.Single(log).Value["value"]);
	}

	[Fact]
	public void BufferedEventsGoOutOneEveryFiveSecondsOrAllOnClose()
	{
		List<KeyValuePair<string, Dictionary<string, string>>> log = Prime31.FlurryAnalytics.loggedEvents;
		FLURRY.bufferEvent("a", "1");
		FLURRY.bufferEvent("b", "2");
		FLURRY.bufferEvent("c", "3");
		// Cleared after buffering so only what is sent from here on counts. One frame and then a
		// 5.5 s frame send a, and close sends the rest in order.
		log.Clear();
		Frames(1);
		Frames(1, 5.5f);
		Assert.Equal("a", log[0].Key);
		Assert.Single(log);
		FLURRY.close();
		Assert.Equal(new[] { "a", "b", "c" }, log.ConvertAll(e => e.Key).ToArray());
	}

	/// <summary>
	/// The notification manager's list of scheduled notifications, read after each push.
	/// </summary>
	static List<ScheduledNotification> Scheduled { get { return Manager.Instance.scheduled; } }

	[Fact]
	public void PushCancelsOldAndSchedulesLifeDaysAndCollections()
	{
		ObjBase.initROOT();
		// Id 999 does not show up among the ids checked below, so pushing replaces what was
		// scheduled before.
		Manager.Instance.ScheduleNotification(5, "old", "old", 999, null, null, 1);
		List<RecordCollection> cols = COLLECTIONS.GetList();
		ACCOUNT.StartCollection(cols[0]);
		ACCOUNT.StartCollection(cols[1]);
		// The collection lasting 12 hours, 43200 s, is picked by its duration.
		RecordCollection half = cols.Find(c => c.duration == 12 * 3600);
		ACCOUNT.StartCollection(half);
		ACCOUNT.SpendLife();

		// Life (1xx), the 12 h and one of the two 24 h collections (3xx), days 1, 3, 7 (2xx), soonest first.
		Assert.Equal(new[] { 1, 3, 3, 2, 2, 2 }, Scheduled.ConvertAll(n => n.id / 100).ToArray());
		// Badge numbers count up from 1 to 6 in trigger order.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Scheduled.ConvertAll(n => n.badgeNumber).ToArray());
		Assert.Equal(Text("notify-life-title"), Scheduled[0].title);
		Assert.Equal(Text("notify-collection-info").Replace("#", Text(half.title_key)), Scheduled[1].text);
		// The 24 h collection's reminder fires one hour before its end: 23 h, less up to 5 s
		// already spent since it started.
		Assert.InRange(Scheduled[2].triggerInSeconds, 23 * 3600 - 5, 23 * 3600);
		int[] days = { 1, 3, 7 };
		for (int i = 0; i < 3; i++)
		{
			DateTime due = DateTime.Now.AddDays(days[i]);
			DateTime at = DateTime.Now.AddSeconds(Scheduled[3 + i].triggerInSeconds);
			Assert.Equal(Text("notify-day" + days[i] + "-title"), Scheduled[3 + i].title);
			// Each day reminder lands between its due time and nine hours after it, and between
			// 8:00 and 23:00 local time; the 2 s margins absorb the time the test itself takes.
			Assert.InRange(at, due.AddSeconds(-2), due.AddHours(9).AddSeconds(2));
			Assert.InRange(at.TimeOfDay.TotalHours, 7.99, 23.01);
		}
		// Pushing resets the badge to 0.
		Assert.Equal(0, Manager.Instance.badge);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APastCollectionReminderKeepsTheOneNearIt()
	{
		ObjBase.initROOT();
		List<RecordCollection> cols = COLLECTIONS.GetList();
		// The first reminder is due in 30 minutes, the second one's time passed 10 minutes ago.
		ACCOUNT.StartCollection(cols[0]).start_date = DateTime.UtcNow.AddSeconds(3600 + 1800 - cols[0].duration).ToFileTimeUtc();
		ACCOUNT.StartCollection(cols[1]).start_date = DateTime.UtcNow.AddSeconds(3600 - 600 - cols[1].duration).ToFileTimeUtc();
		// Worked through: cols[0] ends 5400 s from now, so its reminder an hour earlier is at
		// +1800 s. cols[1] ends at +3000 s, so its reminder falls at -600 s, and only one 3xx
		// notification is scheduled.
		NotificationsManager.Push();
		Assert.Single(Scheduled.FindAll(n => n.id / 100 == 3));
	}

	/// <summary>
	/// lrt is set to the seconds until lives are full tomorrow at hour:30. 3:30 moves to 8:00 that
	/// day, 23:30 moves to 8:00 the day after, and 15:30 stays with its 30 minutes; id 100 is the
	/// life reminder.
	/// </summary>
	[Theory]
	[InlineData(3, 8, 1)]
	[InlineData(23, 8, 2)]
	[InlineData(15, 15, 1)]
	public void LivesFullAtNightAreToldAtEight(int hour, int expectedHour, int expectedDay)
	{
		ObjBase.initROOT();
		RecordData data = BALLANCE.GetBallance();
		int lrt = data.lrt;
		DateTime full = DateTime.Today.AddDays(1).AddHours(hour).AddMinutes(30);
		try
		{
			// The balance record is shared, so lrt is restored in finally even if SpendLife
			// throws.
			data.lrt = (int)(full - DateTime.Now).TotalSeconds;
			ACCOUNT.SpendLife();
		}
		finally { data.lrt = lrt; }
		DateTime expected = DateTime.Today.AddDays(expectedDay).AddHours(expectedHour).AddMinutes(expectedHour == hour ? 30 : 0);
		DateTime at = DateTime.Now.AddSeconds(Scheduled.Find(n => n.id == 100).triggerInSeconds);
		Assert.InRange((at - expected).TotalSeconds, -3, 3);
	}

	[Fact]
	public void ProgressIsSavedEncodedAndReadBack()
	{
		RecordLevel level = LEVELS.GetLevel(0);
		ACCOUNT.AddMoney(new Money() { ingame = 42, special = 7 });
		ACCOUNT.AddResults(level.id, 3);
		string file = File.ReadAllText("account.save");
		// No '<' in the file means the XML is not stored as plain text; FromStringEncrypted reads
		// it back.
		Assert.DoesNotContain("<", file);
		RecordAccount stored = (RecordAccount)XMLStoreClass.FromStringEncrypted(typeof(RecordAccount), file);
		Assert.Equal(ACCOUNT.GetMoney().ingame, stored.money.ingame);

		// Reset reloads from the file, so the stars and the special money survive it.
		ACCOUNT.Reset();
		Assert.Equal(3, ACCOUNT.GetStars(level.id));
		Assert.Equal(stored.money.special, ACCOUNT.GetMoney().special);
	}

	[Fact]
	public void UnreadableSaveStartsAFreshAccount()
	{
		Money fresh = ACCOUNT.GetMoney();
		ACCOUNT.AddMoney(new Money() { ingame = 42 });
		// A file that does not decode makes Reset start a fresh account with the starting ingame
		// money and write a save that decodes again.
		File.WriteAllText("account.save", "not a save");
		ACCOUNT.Reset();
		Assert.Equal(fresh.ingame, ACCOUNT.GetMoney().ingame);
		Assert.NotNull(XMLStoreClass.FromStringEncrypted(typeof(RecordAccount), File.ReadAllText("account.save")));
	}

	// Answers the game's balance download in-process (no socket, no DNS); with no body the download fails.
	sealed class ConfigHost : WebRequest, IWebRequestCreate
	{
		/// <summary>
		/// Read by every request; when it is null, GetResponse throws a WebException and the
		/// download fails.
		/// </summary>
		public static string body;
		// When set, an answer waits until it is signalled.
		public static ManualResetEvent gate;

		/// <summary>
		/// Makes a new request object for each URI, while the registered instance only creates
		/// them.
		/// </summary>
		public WebRequest Create(Uri uri) { return new ConfigHost(); }
		/// <summary>
		/// Accepts whatever timeout the game sets without acting on it, so a held answer is cut off
		/// only by the game's own waiting.
		/// </summary>
		public override int Timeout { get; set; }

		public override WebResponse GetResponse()
		{
			// Blocks the calling thread until the gate is set, so a test can hold the answer back
			// past the game's timeout.
			if (gate != null) gate.WaitOne();
			if (body == null) throw new WebException("404");
			return new Answer();
		}

		sealed class Answer : WebResponse
		{
			/// <summary>
			/// Builds a fresh stream of the body's ASCII bytes on each call, reading body at that
			/// moment.
			/// </summary>
			public override Stream GetResponseStream() { return new MemoryStream(Encoding.ASCII.GetBytes(body)); }
			public override void Close() { }
		}
	}

	static ServicesTests()
	{
		WebRequest.RegisterPrefix("http://config.example/", new ConfigHost());
	}

	[Fact]
	public void BalanceConfigIsDecodedAppliedAndKeptForLater()
	{
		int lrt = BALLANCE.GetBaseBallance().lrt;
		RecordData config = XMLStoreClass.Clone(BALLANCE.GetBaseBallance());
		config.lrt = 77;
		try
		{
			ConfigHost.body = XMLStoreClass.ToStringEncrypted(config);
			// The encoded config arrives and its lrt of 77 becomes LIFE_RESTORE_TIME.
			Assert.True(LoadBalance());
			Assert.Equal(77, BALLANCE.LIFE_RESTORE_TIME);
			// With no answer the load still calls back, and the undecodable answer below falls
			// back on the copy the first load kept in account.save.
			ConfigHost.body = null;
			Restart();
			Assert.True(LoadBalance());
			// An answer that does not decode: the copy saved in account.save.
			ConfigHost.body = "<html>login</html>";
			Restart();
			Assert.True(LoadBalance());
			Assert.Equal(77, BALLANCE.LIFE_RESTORE_TIME);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			// No answer and no saved copy: the defaults.
			ConfigHost.body = null;
			// Deleting the save removes the kept copy, so this last load must land on the base lrt
			// checked below.
			File.Delete("account.save");
			Restart();
			LoadBalance();
		}
		Assert.Equal(lrt, BALLANCE.LIFE_RESTORE_TIME);
	}

	[Fact]
	public void ABalanceDownloadLaterThanTheTimeoutIsDropped()
	{
		int lrt = BALLANCE.GetBaseBallance().lrt;
		RecordData config = XMLStoreClass.Clone(BALLANCE.GetBaseBallance());
		config.lrt = 77;
		int done = 0;
		ConfigHost.body = XMLStoreClass.ToStringEncrypted(config);
		// The gate holds the answer back, and within 60 frames Load calls back once without it.
		// Releasing the gate and running 100 more rounds neither calls back again nor applies lrt
		// 77.
		ConfigHost.gate = new ManualResetEvent(false);
		try
		{
			ObjBase.initROOT();
			BALLANCE.Load(() => done++);
			Frames(60);
			Assert.Equal(1, done);
			ConfigHost.gate.Set();
			for (int i = 0; i < 100; i++) { Thread.Sleep(5); Frames(1, 0.001f); }
		}
		finally
		{
			// Set again in finally so a thread still waiting in GetResponse is released.
			ConfigHost.gate.Set();
			ConfigHost.gate = null;
			ConfigHost.body = null;
		}
		Assert.Equal(1, done);
		Assert.Equal(lrt, BALLANCE.LIFE_RESTORE_TIME);
	}

	/// <summary>
	/// 90000 s is 1 day and 1 hour; 3725 s, which is 1 h 2 m 5 s, shows as 1h 02m; 125 s is 02:05,
	/// or 02 05 without the colon; 30.2 s rounds up to 31 sec; and longLabels spells out days and
	/// hours.
	/// </summary>
	[Theory]
	[InlineData(90000f, true, false, "1d 01h")]
	[InlineData(3725f, true, false, "1h 02m")]
	[InlineData(2 * 86400f + 5 * 3600f, true, true, "2days 05hours")]
	[InlineData(125f, true, false, "02:05")]
	[InlineData(125f, false, false, "02 05")]
	[InlineData(30.2f, true, false, "31 sec")]
	public void SecondsToStringShowsTheTexts(float secs, bool doubleDot, bool longLabels, string expected)
	{
		Assert.Equal(expected, Tools.SecondsToString(secs, doubleDot, longLabels));
	}

	/// <summary>
	/// Values up to 9999 show in full; 12345 keeps one decimal as 12.3K, 123456 drops it as 123K,
	/// and 2500000 gives 2.5M.
	/// </summary>
	[Theory]
	[InlineData(9999, "9999")]
	[InlineData(12345, "12.3K")]
	[InlineData(123456, "123K")]
	[InlineData(2500000, "2.5M")]
	public void IntToStringShortensLargeNumbers(int value, string expected)
	{
		Assert.Equal(expected, Tools.IntToString(value));
	}

	[Fact]
	public void IntToStringShortensWithADotInACommaCulture()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// de-DE writes decimals with a comma, yet the result keeps a dot; the culture is per
		// thread and is restored in finally.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal("1.23M", Tools.IntToString(1234567)); }
		finally { Thread.CurrentThread.CurrentCulture = culture; }
	}

	[Fact]
	public void LinksOpenOnceAndOtherAppsOpensItsScene()
	{
		ObjBase.initROOT();
		Root root = ObjBase.ROOT.GetComponent<Root>();
		// The http and https links are each opened once, in order, while the other-apps message
		// loads the other-apps scene within two frames.
		root.MessageManager("http://apps.example/a");
		root.MessageManager("https://apps.example/b");
		Assert.Equal(new[] { "http://apps.example/a", "https://apps.example/b" }, Host.OpenedURLs.ToArray());
		root.MessageManager("MESSAGE_OTHER_APPS");
		Frames(2);
		Assert.Equal("other-apps", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
