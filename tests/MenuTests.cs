// The menu side: boot, garage, settings, daily tasks, arcade, gift, shop, video rewards, rating,
// leaderboard and the exit dialog, played through the example's menu scene as a player would.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test boots its own scene through Play's helpers and checks the result through Text, On,
/// Pref and the printed log. From the asserts, a fresh menu holds 1000 coins and 10 tickets.
/// </summary>
public class MenuTests : Play {
	/// <summary>
	/// This is the day of the month (1 to 31), read once when the class is first used. Tests store
	/// it as TaskDay so the menu treats the tasks as already drawn today.
	/// </summary>
	static readonly int Today = DateTime.Now.Day;

	/// <summary>
	/// These read the live bank fields rather than PlayerPrefs, so a test can check the in-memory
	/// balance and the saved value separately.
	/// </summary>
	static int Coins => Bank.myBank.myMoney;
	static int Tickets => Bank.myBank.myTickets;

	// Today's tasks already drawn: slot i has type i (drive, coins, crashes).
	static (string, int)[] TodaysTasks (params (string, int)[] more) =>
		new[] { ("TaskDay", Today), ("DailyTaskType0", 0), ("DailyTaskType1", 1), ("DailyTaskType2", 2) }.Concat (more).ToArray ();

	// One round: Play, drive until the crash ends it, back to the menu.
	void Round () {
		Do ("button Play", "wait 1", "hold W");
		// The loop makes up to 120 one-second waits and stops early once GameOver appears. It
		// searches the whole log, not just this round.
		for (int s = 0; s < 120 && !Said.Contains ("Animator UI: GameOver"); s++)
			Do ("wait 1");
		// This fails if 120 seconds of driving never ended in a crash.
		Assert.Contains ("Animator UI: GameOver", Said);
		// Releasing W and waiting lets the game-over screen come up before Menu is pressed.
		Do ("release W", "wait 3", "button Menu", "wait 1");
	}

	// Keeps the arcade's bird in the gap of the coming pipe by clicking it, until the score is reached.
	void Fly (int score) {
		var fl = Find ("Arcade").GetComponent<Floopy> ();
		var bird = Find ("Bird").transform;
		var rig = bird.GetComponent<Rigidbody> ();
		// Each pass either clicks or advances 0.0167 s, so the cap of 3600 passes is about one
		// minute of frames. The loop ends as soon as the score text matches.
		for (int f = 0; f < 60 * 60 && Text ("ArcadeScore") != score.ToString (); f++) {
			// Of the active pipes with x below 0.2, this takes the one with the largest x.
			var pipe = fl.pipes.Where (p => p.gameObject.activeInHierarchy && p.localPosition.x < 0.2f)
				.OrderByDescending (p => p.localPosition.x).FirstOrDefault ();
			// The bird is kept 0.1 below the pipe's centre. With no such pipe it aims for 0.
			float aim = pipe != null ? pipe.localPosition.y - 0.1f : 0;
			// The test clicks only while the bird is below the aim and not rising, so it gives one
			// jump per fall instead of clicking again while climbing.
			Do (bird.localPosition.y < aim && rig.velocity.y <= 0 ? "click Bird" : "wait 0.0167");
		}
		Assert.Equal (score.ToString (), Text ("ArcadeScore"));
	}

	// Runs with http_proxy set to the given proxy, then puts back what it was.
	static void WithProxy (string proxy, Action act) {
		string old = Environment.GetEnvironmentVariable ("http_proxy");
		Environment.SetEnvironmentVariable ("http_proxy", proxy);
		// The finally block puts the old value back even when the action throws. If the old value
		// was null, setting null removes the variable.
		try { act (); } finally { Environment.SetEnvironmentVariable ("http_proxy", old); }
	}

	// A loopback port where nothing listens: the connection check fails at once.
	static string DeadProxy () {
		// Port 0 makes the OS pick a free loopback port. Stopping the listener leaves nothing
		// there, so connecting is refused.
		var l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		int port = ((IPEndPoint) l.LocalEndpoint).Port;
		l.Stop ();
		return "http://127.0.0.1:" + port;
	}

	// ---- one test a job

	[Fact]
	public void Boot_LoadsSavedCoinsTicketsAndAdFreeThenTheMenu () {
		// The flag is static and outlives earlier tests, so it is cleared before booting.
		Bank.isAdFree = false;
		// 9287 is the value the ad_free purchase writes, as the Purchase test shows.
		Boot (("Coins", 2500), ("Tickets", 3), ("IsAdFree", 9287));
		// At 2.9 s the flag is already loaded but the menu scene is not. It loads before 3.9 s,
		// which is why Menu waits 4 s.
		Do ("wait 2.9");
		Assert.DoesNotContain ("Scene loaded: 1", Said);
		Assert.True (Bank.isAdFree);
		Do ("wait 1");
		Assert.Contains ("Scene loaded: 1", Said);
		Assert.Equal (("2500", "3"), (Text ("CoinCount"), Text ("TicketCount")));
		// Because the player is ad-free, opening Tasks shows no banner. VideoRewards checks the
		// opposite case.
		Assert.DoesNotContain ("Ad: bottom banner shown", SaidDuring ("button Tasks"));
	}

	[Fact]
	public void Garage_BrowsesBuysAndSelectsACarThatTheGameSpawns () {
		Menu ();
		// Racer is selected by default. Two presses of Next reach Bike, the last car, so Next is
		// hidden.
		Assert.Equal (("Racer", "Selected"), (Text ("CarName"), Text ("SelectBuy")));
		Do ("button Next", "button Next");
		Assert.Equal (("Bike", "Wheelies", "Buy 5000"), (Text ("CarName"), Text ("CarSpecialty"), Text ("SelectBuy")));
		Assert.False (On ("Next"));
		// Waiting 3 s lets the shown car change. Only the Bomber's model, Car1, should then be
		// active.
		Do ("button Prev", "wait 3");
		Assert.Equal (("Bomber", "Buy 500"), (Text ("CarName"), Text ("SelectBuy")));
		Assert.True (On ("Car1") && !On ("Car0") && !On ("Car2"));
		Assert.Equal (60, Find ("Speed").GetComponent<UnityEngine.UI.Slider> ().value, 0);
		Assert.Contains ("Sound: buy", SaidDuring ("button Buy"));
		// Buying costs 500 of the 1000 coins, leaving 500, and the button turns to Select.
		Assert.Equal (("500", "Select", 1), (Text ("CoinCount"), Text ("SelectBuy"), Pref ("CarBought1")));
		Do ("button Buy");
		// The second press selects the car, saving SelectedCar 1 without spending again.
		Assert.Equal (("Selected", 1, 500), (Text ("SelectBuy"), Pref ("SelectedCar"), Pref ("Coins")));
		Do ("button Play", "wait 1");
		// The game spawns the selected car as the Player and does not spawn the default Racer.
		Assert.Equal ("Player", Find ("Bomber(Clone)").tag);
		Assert.DoesNotContain (Host.Objects, o => o.name == "Racer(Clone)");
	}

	[Fact]
	public void GarageView_ClickTheCarDragToTurnThenBack () {
		Menu ();
		var cam = Find ("Main Camera").transform;
		Assert.Contains ("Animator Main Camera: GoToCar", SaidDuring ("click Car0", "wait 0.5"));
		Do ("drag 200", "wait 1");
		// DeltaAngle handles the wrap at 360, so a turn either way of more than 5 degrees counts.
		Assert.True (Math.Abs (Mathf.DeltaAngle (0, cam.eulerAngles.y)) > 5);
		Assert.Contains ("Animator UI: CarsOut", SaidDuring ("button Back", "wait 3"));
		// Back returns the camera to within half a degree of its start.
		Assert.True (Math.Abs (Mathf.DeltaAngle (0, cam.eulerAngles.y)) < 0.5f);
		// Clicking the car again still works after returning.
		Assert.Contains ("Animator Main Camera: GoToCar", SaidDuring ("click Car0"));
	}

	[Fact]
	public void Settings_MusicShadowResolutionKeptForTheNextStart_SocialLinks () {
		// A prefs file lets a second Commands.Boot read what the first one saved, which in-memory
		// prefs from Boot(null) would not allow.
		string file = Path.GetTempFileName ();
		try {
			Commands.Boot (file);
			Do ("wait 4", "button Settings");
			var sun = Find ("Sun").GetComponent<Light> ();
			string said = SaidDuring ("click Radio", "click ShadowSwitch", "click PixelsSwitch");
			Assert.Contains ("Animator Settings: RadioOff", said);
			Assert.Contains ("Animator Settings: ShadowOff", said);
			Assert.Equal (LightShadows.None, sun.shadows);
			// One click of PixelsSwitch prints exactly one Resolution line.
			string res = Lines (said, "Resolution:").Single ();
			said = SaidDuring ("click Facebook", "click Twitter", "click Youtube", "click Instagram");
			// The four social buttons each open a different https link.
			Assert.Equal (4, Lines (said, "Open URL: https://").Distinct ().Count ());

			Commands.Boot (file);
			said = SaidDuring ("wait 4");
			Assert.Contains ("Animator Settings: RadioOff", said);
			Assert.Contains ("Animator Settings: ShadowOff", said);
			// On the second boot, the last resolution applied must be the one chosen earlier.
			Assert.Equal (res, Lines (said, "Resolution:").Last ());
			Assert.Equal (LightShadows.None, Find ("Sun").GetComponent<Light> ().shadows);
			said = SaidDuring ("click Radio", "click ShadowSwitch");
			Assert.Contains ("Animator Settings: RadioOn", said);
			Assert.Contains ("Animator Settings: ShadowOn", said);
			// Turning both back on stores 1 for Music and Shadow.
			Assert.Equal ((1, 1), (Pref ("Music"), Pref ("Shadow")));
		} finally {
			// This returns later tests to in-memory prefs before the temp file is deleted.
			Host.PrefsFile = null;
			File.Delete (file);
		}
	}

	[Fact]
	public void DailyTasks_ProgressFromARoundThenCollectATicket () {
		// Slot 0, the drive task, starts at 290 of 300, so one round of at least 10 km completes
		// it.
		Menu (TodaysTasks (("TaskProgress0", 290)));
		Assert.Equal (("Drive 300 KM", "290/300"), (Text ("Task0"), Text ("TaskProgress0")));
		Assert.False (On ("Collect0"));
		Round ();
		// The first word of LongestDist is the distance in km.
		int km = int.Parse (Text ("LongestDist").Split (' ')[0]);
		Assert.True (km >= 10);
		Assert.Equal (290 + km, Pref ("TaskProgress0"));
		Assert.True (On ("Tick0") && On ("Collect0") && !On ("TaskProgress0"));
		// Slot 1 counts coins gained, shown as the balance above the starting 1000.
		Assert.Equal ((Coins - 1000) + "/100", Text ("TaskProgress1"));
		Assert.Contains ("Sound: ticket", SaidDuring ("button Collect0"));
		// Collecting raises tickets from 10 to 11 and marks slot 0 as taken.
		Assert.Equal (("11", 1, 11), (Text ("TicketCount"), Pref ("ticketTaken0"), Pref ("Tickets")));
		Assert.False (On ("Collect0"));
		Assert.Equal (Today, Pref ("TaskDay"));
	}

	[Fact]
	public void Arcade_TicketStartsItClicksJumpPipesPayAndGameOverPaysTheScore () {
		Menu ();
		// With tickets in hand, HowTo shows its panel instead of starting a run.
		Do ("button Arcade", "button HowTo");
		Assert.True (On ("HowToPlay") && !On ("ArcadePlay"));
		// Clicking the bird starts the run and spends a ticket, so 10 becomes 9.
		Assert.Contains ("Sound: arcade start", SaidDuring ("click Bird"));
		Assert.Equal ((9, "9"), (Tickets, Text ("TicketCount")));
		Assert.False (On ("HowToPlay"));
		Fly (20);
		Assert.Contains ("Sound: jump", Said);
		// By a score of 20, the log holds exactly two pipe sounds.
		Assert.Equal (2, Lines (Said, "Sound: pipe").Length);
		// Once clicking stops, the test gives the bird up to 5 s to fall and die.
		for (int s = 0; s < 10 && !Said.Contains ("Sound: arcade die"); s++)
			Do ("wait 0.5");
		// The score of 20 is paid as 20 coins, 1000 to 1020, and saved as the best.
		Assert.Equal ((1020, "1020", 20, 1020), (Coins, Text ("CoinCount"), Pref ("FlippyScore"), Pref ("Coins")));
		Assert.Equal ("0", Text ("ArcadeScore"));
		Do ("wait 2");
		// Two seconds after dying, the play panel is back.
		Assert.True (On ("ArcadePlay"));
	}

	[Fact]
	public void FreeGift_AfterAMinuteOfDriving_GivesCoins_DoubledByAVideo () {
		Menu (("TotalDriveTime", 60));
		// Sixty seconds of driving unlocks the gift, so there is no countdown text.
		Assert.Equal (("Free Gift", ""), (Text ("GiftHeader"), Text ("GiftText")));
		Do ("button Gift", "click Gift");
		// The gift pays 100 coins and resets the drive time to 0.
		Assert.Equal ((1100, 1100, 0), (Coins, Pref ("Coins"), Pref ("TotalDriveTime")));
		string said = SaidDuring ("wait 2");
		Assert.Contains ("Sound: coin rain", said);
		Assert.Contains ("Animator UI: Gift2xIn", said);
		Assert.Contains ("Ad: rewarded video shown", SaidDuring ("button DoubleGift"));
		// The video adds 150 more, so 1100 becomes 1250.
		Assert.Equal ((1250, "1250", 1250), (Coins, Text ("CoinCount"), Pref ("Coins")));
		// With drive time at 0, a full 01:00 is left to drive. A further click pays nothing.
		Assert.Equal (("Drive More", "01:00 MIN"), (Text ("GiftHeader"), Text ("GiftText")));
		Do ("click Gift");
		Assert.Equal (1250, Coins);
	}

	[Fact]
	public void Shop_ShowsPricesAndTheStoreDeclinesEveryPurchase () {
		Menu ();
		// Price1 to Price4 show the four coin packs.
		Assert.Equal (new[] { "$1", "$5", "$10", "$20" }, new[] { 1, 2, 3, 4 }.Select (i => Text ("Price" + i)));
		string said = SaidDuring ("button Shop", "click Item1", "click Item2", "click Item3", "click Item4", "click AdFree");
		// The store declines each product, and its failures print in click order.
		Assert.Equal (new[] { "coins_1", "coins_5", "coins_10", "coins_20", "ad_free" }.Select (id => "Purchase failed: " + id + ", PaymentDeclined"),
			Lines (said, "Purchase failed"));
		// No declined purchase changes coins or the ad-free pref.
		Assert.Equal ((1000, "1000", 0), (Coins, Text ("CoinCount"), Pref ("IsAdFree")));
	}

	[Fact]
	public void VideoRewards_TicketAndGift_BannerOnTasksHiddenOnLeaving () {
		Menu ();
		Assert.Contains ("Ad: rewarded video shown", SaidDuring ("button FreeTicket"));
		// The test accepts either 11 or 12 tickets after the video.
		Assert.InRange (Tickets, 11, 12);
		Assert.Equal (Tickets.ToString (), Text ("TicketCount"));
		Do ("button FreeGift");
		// This video sets TotalDriveTime to 999, which unlocks the gift.
		Assert.Equal (("Free Gift", 999), (Text ("GiftHeader"), Pref ("TotalDriveTime")));
		Do ("button Gift", "click Gift");
		Assert.Equal (1100, Coins);
		// Escape leaves the gift screen. Tasks then shows the banner, since this player is not
		// ad-free, and a further Escape hides it.
		Assert.Contains ("Ad: bottom banner shown", SaidDuring ("press Escape", "wait 0.5", "button Tasks"));
		Assert.Contains ("Ad: bottom banner hidden", SaidDuring ("press Escape"));
	}

	[Fact]
	public void Rating_ShownWithASecondCar_HateThenLoveSendsFeedbackMail () {
		Menu ();
		// The Rate button is hidden with only the starting car and shown once a second car is
		// bought.
		Assert.False (On ("Rate"));
		Menu (("CarBought1", 1));
		Assert.True (On ("Rate"));
		// The dead proxy makes any connection check fail.
		WithProxy (DeadProxy (), () => {
			Assert.Contains ("Animator UI: ShowFun", SaidDuring ("button Rate"));
			Assert.Contains ("Animator UI: Ask4Feedback", SaidDuring ("button Hate"));
			string said = SaidDuring ("button Love");
			Assert.Contains ("Open URL: mailto:support@example.com?subject=Feedback&body=Hello%2C%20here%20is", said);
			Assert.Contains ("Animator UI: HideFun", said);
			// The feedback path saves MinCars 2 and pays no coins.
			Assert.Equal ((2, 1000), (Pref ("MinCars"), Coins));
		});
	}

	[Fact]
	public void Leaderboard_IsShown () {
		Menu ();
		Assert.Contains ("Leaderboard shown", SaidDuring ("button Leaderboard"));
	}

	[Fact]
	public void ExitDialog_EscapeAsks_StayOrEscapeCloses_QuitQuits_MoreGamesOpens () {
		Menu ();
		Assert.Contains ("Animator UI: Exit", SaidDuring ("press Escape"));
		// While the exit dialog is open, Back is hidden.
		Assert.False (On ("Back"));
		Assert.Contains ("Animator UI: DontExit", SaidDuring ("button Stay", "wait 0.3"));
		Assert.True (On ("Back"));
		Assert.Contains ("Animator UI: Exit", SaidDuring ("press Escape"));
		// Escape alternately opens and closes the dialog.
		Assert.Contains ("Animator UI: DontExit", SaidDuring ("press Escape"));
		Assert.Contains ("Animator UI: Exit", SaidDuring ("press Escape"));
		// Quit prints nothing but its own line.
		Assert.Equal ("Quit", SaidDuring ("button Quit").Trim ());
		Assert.Contains ("Open URL: https://apps.example/developer", SaidDuring ("button MoreGames"));
	}

	// ---- the rules the menu jobs rest on

	[Fact]
	public void Garage_TooFewCoinsBuysNothing () {
		// 499 coins is one short of the Bomber's 500.
		Menu (("Coins", 499));
		string said = SaidDuring ("button Next", "button Buy");
		Assert.DoesNotContain ("Sound: buy", said);
		Assert.Equal ((499, "Buy 500", 0), (Coins, Text ("SelectBuy"), Pref ("CarBought1")));
		Do ("button Play", "wait 1");
		// With the purchase refused, Racer stays the car that spawns.
		Assert.Contains (Host.Objects, o => o.name == "Racer(Clone)");
	}

	[Fact]
	public void Arcade_NoTicketDoesNothing_ALowerScoreKeepsTheBest () {
		Menu (("Tickets", 0));
		Do ("button Arcade", "button HowTo");
		// With no ticket, HowTo does not open its panel, and StartArcade plays no arcade sound.
		Assert.False (On ("HowToPlay"));
		string said = SaidDuring ("button StartArcade", "wait 2");
		Assert.DoesNotContain ("Sound: arcade", said);
		Assert.Equal (0, Tickets);

		Menu (("FlippyScore", 50));
		// With no clicks the bird dies at 0. That pays nothing, keeps the best of 50 and still
		// costs a ticket.
		said = SaidDuring ("button Arcade", "button StartArcade", "wait 3");
		Assert.Contains ("Sound: arcade die", said);
		Assert.Equal ((50, 1000, 9), (Pref ("FlippyScore"), Coins, Tickets));
	}

	[Fact]
	public void Settings_ResolutionCyclesBackToTheFirst () {
		Menu (("resolution", 0));
		Assert.Contains ("Resolution: 640x360", Said);
		// Three clicks go 960x540, then 1280x720, then back to the first resolution, index 0.
		string said = SaidDuring ("click PixelsSwitch", "click PixelsSwitch", "click PixelsSwitch");
		Assert.Equal (new[] { "Resolution: 960x540", "Resolution: 1280x720", "Resolution: 640x360" }, Lines (said, "Resolution:"));
		Assert.Equal (0, Pref ("resolution"));
	}

	[Fact]
	public void DailyTasks_NewOnANewDay_AndWhenAllAreDone () {
		// The later TaskDay pair overrides the first one. Today % 28 + 1 lies between 1 and 28 and
		// never equals Today: for example 27 gives 28, 28 gives 1 and 31 gives 4.
		Menu (TodaysTasks (("TaskDay", Today % 28 + 1), ("TaskProgress0", 150), ("ticketTaken0", 1)));
		int first = Pref ("DailyTaskType0");
		string[] texts = { "Drive 300 KM", "Collect 100 Coins", "Crash 10 Cars" }, targets = { "/300", "/100", "/10" };
		for (int i = 0; i < 3; i++) {
			// New types rotate from slot 0. For example, first = 2 gives 2, 0, 1.
			int t = (first + i) % 3;
			Assert.Equal ((t, 0, 0), (Pref ("DailyTaskType" + i), Pref ("TaskProgress" + i), Pref ("ticketTaken" + i)));
			Assert.Equal ((texts[t], "0" + targets[t]), (Text ("Task" + i), Text ("TaskProgress" + i)));
		}
		Assert.Equal (Today, Pref ("TaskDay"));

		// All three tasks are at target, but slots 1 and 2 are already taken, so only slot 0 can
		// be collected.
		Menu (TodaysTasks (("TaskProgress0", 300), ("TaskProgress1", 100), ("TaskProgress2", 10), ("ticketTaken1", 1), ("ticketTaken2", 1)));
		Assert.True (On ("Collect0") && !On ("Collect1") && !On ("Collect2"));
		Do ("button Collect0");
		// Collecting the last ticket draws fresh tasks, with all progress at 0 and TaskDay still
		// today.
		Assert.Equal ((11, Today), (Tickets, Pref ("TaskDay")));
		for (int i = 0; i < 3; i++) {
			Assert.Equal (0, Pref ("TaskProgress" + i));
			Assert.True (On ("TaskProgress" + i) && !On ("Tick" + i));
			Assert.StartsWith ("0/", Text ("TaskProgress" + i));
		}
	}

	[Fact]
	public void Progress_KeepsTheLongerDistance_AddsEachSlotsFigureByItsType () {
		// Slots 0, 1 and 2 have types 2, 0 and 1: crashes, distance and coins.
		Boot (("longestDist", 50), ("DailyTaskType0", 2), ("DailyTaskType1", 0), ("DailyTaskType2", 1),
			("TaskProgress0", 1), ("TaskProgress1", 2), ("TaskProgress2", 3));
		var p = ProgressManager.progress;
		(p.distance, p.collectedCoins, p.crashes) = (30, 7, 4);
		p.UpdateProgressPrefs ();
		// A distance of 30 is shorter than 50, so 50 stays. Slot 0 becomes 1+4=5, slot 1 becomes
		// 2+30=32, and slot 2 becomes 3+7=10.
		Assert.Equal ((50, 5, 32, 10), (Pref ("longestDist"), Pref ("TaskProgress0"), Pref ("TaskProgress1"), Pref ("TaskProgress2")));
		p.distance = 60;
		p.UpdateProgressPrefs ();
		// Sixty beats 50, so it is kept. The test expects slot 1 to grow by 60 to 92 while slots 0
		// and 2 stay at 5 and 10.
		Assert.Equal ((60, 5, 92, 10), (Pref ("longestDist"), Pref ("TaskProgress0"), Pref ("TaskProgress1"), Pref ("TaskProgress2")));
	}

	[Fact]
	public void Purchase_CompletedByTheTest_PaysCoinsOrAdFree () {
		Bank.isAdFree = false;
		Menu ();
		Purchaser.purchaseMan.ProcessPurchase (new PurchaseEventArgs (new Product ("coins_5")));
		// The coins_5 pack adds 5000 to 1000 and leaves ad-free untouched.
		Assert.Equal ((6000, 6000, "6000"), (Coins, Pref ("Coins"), Text ("CoinCount")));
		Assert.False (Bank.isAdFree);
		Purchaser.purchaseMan.ProcessPurchase (new PurchaseEventArgs (new Product ("ad_free", ProductType.NonConsumable)));
		// The ad_free purchase stores 9287, sets the flag and leaves coins alone.
		Assert.Equal ((9287, true, 6000), (Pref ("IsAdFree"), Bank.isAdFree, Coins));
	}

	[Fact]
	public void Bank_AcceptsOnlyTheStoredAdFreeValue () {
		Bank.isAdFree = false;
		Boot (("IsAdFree", 1));
		// A wait of 0.1 s is enough for the bank to load. A stored 1 is not the accepted value.
		Do ("wait 0.1");
		Assert.False (Bank.isAdFree);
	}

	[Fact]
	public void Gift_NotBeforeAMinuteOfDriving () {
		Menu (("TotalDriveTime", 59));
		// With 59 of 60 seconds driven, one second is left.
		Assert.Equal (("Drive More", "00:01 MIN"), (Text ("GiftHeader"), Text ("GiftText")));
		// The locked gift plays FreeGiftIn instead of paying.
		Assert.Contains ("Animator UI: FreeGiftIn", SaidDuring ("button Gift", "click Gift"));
		Assert.Equal ((1000, 59), (Coins, Pref ("TotalDriveTime")));
	}

	[Fact]
	public void Rating_StoreRewardOnlyOnline () {
		Menu (("CarBought1", 1));
		WithProxy (DeadProxy (), () => {
			Do ("button Rate", "wait 0.1");
			string said = SaidDuring ("button Love", "button Love");
			Assert.Contains ("Animator UI: ShowMessage", said);
			Assert.DoesNotContain ("Open URL", said);
			// Offline, pressing Love twice shows a message, opens no store and saves no rating.
			Assert.Equal ((1000, 0), (Coins, Pref ("HasRated")));
		});

		var proxy = new TcpListener (IPAddress.Loopback, 0);
		proxy.Start ();
		// This one-shot fake proxy accepts a single client, reads until the blank line ending the
		// headers, and answers 200 with an empty body.
		Task served = Task.Run (async () => {
			using var client = await proxy.AcceptTcpClientAsync ();
			var stream = client.GetStream ();
			var buffer = new byte[4096];
			string request = "";
			while (!request.Contains ("\r\n\r\n")) {
				int n = await stream.ReadAsync (buffer, 0, buffer.Length);
				// A read of zero bytes means the client closed, so the loop stops.
				if (n == 0) break;
				request += Encoding.ASCII.GetString (buffer, 0, n);
			}
			byte[] answer = Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
			await stream.WriteAsync (answer, 0, answer.Length);
		});
		try {
			WithProxy ("http://127.0.0.1:" + ((IPEndPoint) proxy.LocalEndpoint).Port, () => {
				Do ("button Rate", "wait 0.1");
				// Waiting up to 10 s for the answer ensures the check has finished before Love is
				// pressed.
				Assert.True (served.Wait (10000));
				string said = SaidDuring ("button Love", "button Love");
				Assert.Contains ("Open URL: https://apps.example/details?id=", said);
				// Rating online pays 300 coins, 1000 to 1300, and hides the Rate button.
				Assert.Equal ((1300, "1300", 1300, 1), (Coins, Text ("CoinCount"), Pref ("Coins"), Pref ("HasRated")));
				Assert.False (On ("Rate"));
			});
		} finally {
			// The listener is stopped even when an assert fails.
			proxy.Stop ();
		}
	}
}
