// The game scene's jobs (2, 14-25 of DESIGN.md), played through the example's typed commands. Where a
// test needs a situation on the random road, it places an existing scene object ahead of the car and
// drives into it; the scripts do the rest.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play {
	static GameObject Car => GameObject.FindGameObjectWithTag ("Player");
	static CarController Ctl => Car.GetComponent<CarController> ();
	static Vector3 At => Car.transform.position;
	static MyPoolNew Pool => MyPoolNew.poolNew;
	/// <summary>
	/// Reads the leading whole number of a label, such as 12 from "12 km"; int.Parse throws if the
	/// text starts with anything else.
	/// </summary>
	static int Num (string name) => int.Parse (Text (name).Split (' ')[0]);
	static List<GameObject> Live (string tag) => Host.Objects.Where (o => o.tag == tag && o.activeInHierarchy).ToList ();
	static float Crazy => Find ("Crazy").GetComponent<Slider> ().value;
	/// <summary>
	/// Only four-letter names such as Cam1 and Cam2 qualify, so CamRig and DeathCam are left out;
	/// Single throws unless exactly one of them is active itself.
	/// </summary>
	static string ActiveCam => Host.Objects.Single (o => o.name.StartsWith ("Cam") && o.name.Length == 4 && o.activeSelf).name;

	// Shows a scene object on the road, x across and dz ahead of the car.
	static GameObject Put (GameObject o, float x, float dz, float y = 0) {
		// x and y are set outright but z is relative to the car, and the setter takes a world
		// position even when the object still has a parent.
		o.transform.position = new Vector3 (x, y, At.z + dz);
		o.SetActive (true);
		return o;
	}

	// A traffic car, a sleeping one where there is one, else one not wrecked.
	static GameObject Traffic (float x, float dz, float y = 0) {
		// The sort key is 0 for a sleeping car that is alive, 1 for a sleeping wreck, 2 for an
		// awake live car and 3 for an awake wreck, and First takes the lowest; it throws if the
		// scene has no TrafficCar at all.
		var t = Host.Objects.Select (o => o.GetComponent<TrafficCar> ()).Where (c => c != null)
			.OrderBy (c => (c.gameObject.activeSelf ? 2 : 0) + (c.IsAlive ? 0 : 1)).First ();
		// Cleared so the car does not keep the speed it had before it was moved; the line throws
		// if the car has no Rigidbody.
		t.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		return Put (t.gameObject, x, dz, y);
	}

	// Drives into a traffic car placed just ahead (or onto the wreck).
	string Crash () {
		// At the car's own x and height and 1.5 ahead, so the half second of driving meets it head
		// on.
		Traffic (At.x, 1.5f, At.y);
		return SaidDuring ("wait 0.5");
	}

	void Coins (int n, float dz) {
		// Coins go down the middle of the road 0.6 apart, so Coins (100, 3) lays them from 3 to
		// 62.4 ahead.
		for (int i = 0; i < n; i++)
			Put (Pool.GetCoin (), 0, dz + i * 0.6f);
	}

	/// <summary>
	/// True when the transform or any parent up the chain has a name ending in (Clone); reaching a
	/// null parent ends the walk with false.
	/// </summary>
	static bool OnALand (Transform t) => t != null && (t.name.EndsWith ("(Clone)") || OnALand (t.parent));

	// A part of the laid lands (one on the road now where there is one), taken off its land.
	static GameObject Take (System.Func<GameObject, bool> kind) {
		// OrderBy puts objects active in the hierarchy first, since false sorts before true; First
		// throws when no such part exists.
		var o = Host.Objects.Where (g => kind (g) && OnALand (g.transform)).OrderBy (g => !g.activeInHierarchy).First ();
		o.transform.parent = null;	// off its land, which may be recycled
		// Woken only after being unparented, so a sleeping land above it can no longer keep it
		// inactive in the hierarchy.
		o.SetActive (true);
		return o;
	}
	static GameObject Tagged (string tag) => Take (o => o.tag == tag);
	static GameObject Train () => Take (o => o.GetComponent<TrainControl> () != null);

	[Fact]
	public void Play_MenuToGameOverRestartAndBackToMenuWithAnAd () {
		Menu ();
		// The menu alone shows no interstitial; the one checked at the end comes only from going
		// back to the menu.
		Assert.DoesNotContain ("interstitial shown", Said);
		Assert.Contains ("Scene loaded: 2", SaidDuring ("button Play", "wait 1"));
		Do ("hold W", "wait 1");
		Assert.Contains ("Animator UI: GameOver", Crash ());
		Assert.Contains ("Scene loaded: 2", SaidDuring ("release W", "button Restart", "wait 1"));
		// A restart gives a fresh round: the car alive again and the distance label back at 0 km.
		Assert.True (Ctl.IsAlive);
		Assert.Equal ("0 km", Text ("Distance"));
		string back = SaidDuring ("button Menu", "wait 1");
		// IndexOf gives -1 for a missing line, so the check also fails when no ad is shown; the ad
		// must come after the menu scene loads, and the whole log is the failure message.
		Assert.True (back.IndexOf ("Ad: interstitial shown") > back.IndexOf ("Scene loaded: 1"), back);
	}

	[Fact]
	public void Drive_RunsSteersKeepsToTheRoadAndSendsAHeroEach100 () {
		Game ();
		Ctl.DontDie = true;		// a crash on the random road is not what this test is about
		Do ("hold A", "wait 0.5");
		Assert.Equal (0, At.x);				// no steering at a standstill
		Do ("release A", "hold W", "wait 2");
		int dist = Num ("Distance"), speed = Num ("Speed");
		Assert.True (dist > 0 && speed > 0);
		// Brake lights stay off while W is held.
		Assert.False (Ctl.lights[0].activeSelf);
		Do ("wait 1");
		Assert.True (Num ("Distance") > dist && Num ("Speed") > speed);
		Do ("hold A", "wait 0.5");
		Assert.True (At.x < -0.3f);
		Do ("release A", "hold D", "wait 3");
		Assert.InRange (At.x, 2.6f, 2.7f);		// the road's edge (2.6), moved on by one frame's step
		Do ("release D", "release W", "wait 0.2");
		Assert.True (Ctl.lights[0].activeSelf);			// brake lights while coasting
		Assert.False (On ("Hero"));
		// The three positions follow 7.5 plus 5 per km, as the comment reads them: z 512.5, 907.5
		// and 1012.5.
		Car.transform.position = new Vector3 (0, 0, 7.5f + 5 * 101);	// set on to 101 km, then 180, then 201
		Do ("wait 0.1");
		Assert.True (On ("Hero") && On ("Witch"));
		Do ("wait 4");
		Assert.False (On ("Witch"));			// flown off ahead
		Car.transform.position = new Vector3 (0, 0, 7.5f + 5 * 180);
		Do ("wait 0.1");
		// No Orc at 180 km but one at 201, so it comes later than the Hero and the Witch seen at
		// 101.
		Assert.False (On ("Orc"));
		Car.transform.position = new Vector3 (0, 0, 7.5f + 5 * 201);
		Do ("wait 0.1");
		Assert.True (On ("Orc"));
	}

	[Fact]
	public void Road_LaysLandsAheadWithCoinsAndPowerBoxesAndRecyclesPassedOnes () {
		Game ();
		var lands = Live ("Ground");
		// Exactly four Ground lands are live at the start and, as the loop checks, at every step
		// after.
		Assert.Equal (4, lands.Count);
		Assert.True (Live ("Coin").Count >= 8);
		// Each coin must lie from 5 to just under 22 past the z of some live land.
		Assert.All (Live ("Coin"), c => Assert.Contains (lands, l => c.transform.position.z >= l.transform.position.z + 5
			&& c.transform.position.z < l.transform.position.z + 22));
		Ctl.DontDie = true;		// a crash on the random road is not what this test is about
		var seen = new HashSet<GameObject> (lands);
		var passed = new HashSet<GameObject> ();
		bool boxes = false, relaid = false, obstacles = false;
		Do ("hold W");
		// At most 60 half-second steps, 30 seconds of driving, ending early once all three things
		// have been seen.
		for (int s = 0; s < 60 && !(relaid && boxes && obstacles); s++) {
			Do ("wait 0.5");
			var now = Live ("Ground");
			Assert.Equal (4, now.Count);
			Assert.All (now, l => Assert.True (l.transform.position.z + 55 > At.z));	// none left far behind
			// Checked before passed is updated, so a land counts as re-laid only when it was seen
			// sleeping at an earlier step and is live again now.
			relaid |= now.Any (passed.Contains);
			seen.UnionWith (now);
			passed.UnionWith (seen.Where (l => !l.activeSelf));
			// A power box counts only when it sits at exactly the z of a live land.
			boxes |= Live ("Pick").Any (b => now.Any (l => l.transform.position.z == b.transform.position.z));
			obstacles |= new[] { "Barrels", "Cones", "Crates", "Tyres", "A_Roadblock" }.Any (On);	// on re-laid lands
		}
		Assert.True (relaid && boxes && obstacles, "relaid " + relaid + ", power boxes " + boxes + ", obstacles " + obstacles);
	}

	[Fact]
	public void Traffic_SpawnsAheadShowsNearMissesAndACrashEndsTheRound () {
		Game ();
		Do ("hold W", "wait 1.5");			// faster than the traffic
		bool ahead = false;
		// Up to 10 more half-second waits for a traffic car more than 5 ahead; the GetComponent
		// check skips TrafficCar-tagged objects that lack the script.
		for (int n = 0; n < 10 && !ahead; n++) {
			Do ("wait 0.5");
			ahead = Live ("TrafficCar").Any (t => t.GetComponent<TrafficCar> () != null && t.transform.position.z > At.z + 5);
		}
		Assert.True (ahead);
		// At x 1.3, off the line of a car that has not steered, so it is passed close rather than
		// hit.
		Traffic (1.3f, 4);
		string passing = SaidDuring ("wait 2");
		Assert.Contains ("Animator NearMiss: ShowEmoji", passing);
		Assert.Contains ("Sound: whip", passing);
		string crash = Crash ();
		Assert.Contains ("Sound: explosion", crash);
		Assert.Contains ("Animator UI: GameOver", crash);
		Assert.False (Ctl.IsAlive);
		var turned = Traffic (-1.3f, 30);
		// Turned half round; the check below needs its z to fall within half a second.
		turned.transform.rotation = Quaternion.Euler (0, 180, 0);	// facing the car, as an oncoming one
		float z = turned.transform.position.z;
		Do ("wait 0.5");
		Assert.True (turned.transform.position.z < z);			// runs the way it faces
		// a land with no traffic, recycled by the pool, spawns no cars
		var tm = Host.Objects.Select (o => o.GetComponent<TrafficManager> ()).First (m => m != null && m.gameObject.activeInHierarchy);
		// tm is the first TrafficManager awake in the hierarchy, and First throws if there is
		// none.
		tm.HasTraffic = false;
		foreach (var t in Live ("TrafficCar"))
			t.SetActive (false);
		// Switched off and on again so it wakes once more, now with HasTraffic false and every
		// live traffic car already put to sleep.
		tm.gameObject.SetActive (false);
		tm.gameObject.SetActive (true);
		Do ("wait 0.1");
		// Null-conditional because a TrafficCar-tagged object may lack the script.
		Assert.DoesNotContain (Live ("TrafficCar"), t => t.GetComponent<TrafficCar> ()?.trafficMan == tm);
	}

	[Fact]
	public void Coins_CountForRoundAndBankAndAHundredGoCrazyWhichCannotDieAndDrainsBack () {
		Game ();
		Do ("hold W", "wait 1");
		// Bank and round counts are read before the coins are laid, so both differences below come
		// from driving through them.
		int bank = Bank.myBank.myMoney, round = Num ("RoundCoins");
		Coins (100, 3);
		string said = SaidDuring ("wait 5", "release W");
		int got = Num ("RoundCoins") - round;
		// At least 100, not exactly, since coins already on the road may be taken as well.
		Assert.True (got >= 100, "coins " + got);
		// Every coin of the round also goes into the bank, one for one.
		Assert.Equal (bank + got, Bank.myBank.myMoney);
		Assert.Contains ("Animator UI: GoCrazy", said);
		Assert.Contains ("Animator Racer(Clone): ScaleUp", said);
		// In the crazy state a crash does not end the round.
		Assert.DoesNotContain ("GameOver", Crash ());
		float crazy = Crazy;
		Do ("wait 1");
		// The Crazy slider drains over time.
		Assert.True (Crazy < crazy);
		Assert.Contains ("Animator Racer(Clone): ScaleDown", SaidDuring ("wait 12"));
		// Once ScaleDown has played the state is over, and a crash ends the round again.
		Assert.Contains ("GameOver", Crash ());
	}

	// Box after box until the wheel has shown each of the five powers.
	[Fact]
	public void PowerUps_ABoxShowsAPowerAndThePowerButtonUsesIt () {
		Game ();
		string[] icons = { "PowerJump", "PowerNitro", "PowerMissiles", "PowerFly", "PowerMagnet" };
		var seen = new HashSet<int> ();
		// At most 40 boxes; the loop stops once all five powers have shown.
		for (int n = 0; n < 40 && seen.Count < 5; n++) {
			// any box but the last one taken, which the game lifts away whenever it is shown again
			Put (Host.Objects.First (o => o.tag == "Pick" && o.transform.parent == null && o.transform != FxManager.fxMan.powerUp), 0, 1.65f);
			// Driving 0.1 s reaches the box 1.65 ahead, and PowIn on the UI shows a power was
			// given.
			Assert.Contains ("Animator UI: PowIn", SaidDuring ("hold W", "wait 0.1", "release W", "wait 0.5"));
			// p is the 1-based index of the icon now shown, so 1 is jump and 5 magnet; FindIndex
			// gives -1 when none shows, making p 0 and failing the next assert.
			int p = System.Array.FindIndex (icons, On) + 1;
			Assert.True (p > 0);
			bool first = seen.Add (p);	// each power's effect is checked when it first comes
			float acc = Ctl.acceleration;
			int missiles = Host.Objects.Count (o => o.name == "Missile(Clone)"), coins = Num ("RoundCoins");
			// For the magnet, a coin 2.4 to the side and 4 ahead, off the car's line, so only the
			// magnet can bring it in.
			var coin = p == 5 ? Put (Pool.GetCoin (), 2.4f, 4) : null;
			string used = SaidDuring ("button Power", "wait 1");
			// Using the power clears every icon.
			Assert.DoesNotContain (icons, On);
			if (first)
				switch (p) {
				case 1: Assert.Contains ("Animator Body: Jump", used); break;
				case 2:
					// Nitro multiplies acceleration by ten for a time that the 7.1 s wait
					// outlasts.
					Assert.Equal (acc * 10, Ctl.acceleration);
					Do ("wait 7.1");
					Assert.Equal (acc, Ctl.acceleration);
					break;
				case 3: Assert.Equal (missiles + 3, Host.Objects.Count (o => o.name == "Missile(Clone)")); break;
				case 4: Assert.Contains ("Animator Body: Fly", used); break;
				case 5:
					Assert.False (coin.activeSelf);		// pulled to the car
					Assert.True (Num ("RoundCoins") > coins);
					break;
				}
			// After flying, 7 s to come down before the next box; otherwise a short gap.
			Do (p == 4 ? "wait 7" : "wait 0.3");
		}
		Assert.Equal (5, seen.Count);
	}

	[Fact]
	public void Hazards_JumpPadTreeSandAndTheBestMarker () {
		// Starts with a best distance of 10 stored under longestDist.
		Game (("longestDist", 10));
		Assert.Equal ("New BEST: 11 KM", Text ("BestText"));
		Assert.Equal (62, Find ("BestScore").transform.position.z);
		Do ("hold W", "wait 2");
		// Jump pad 1.7 ahead, a traffic car on the line at 6 and a coin at 8: the jump must clear
		// the car and still collect the coin.
		Put (Tagged ("Jump"), 0, 1.7f);
		Traffic (0, 6);
		Coins (1, 8);
		float crazy = Crazy;
		int coins = Num ("RoundCoins");
		string jump = SaidDuring ("wait 1.1");
		Assert.Contains ("Animator JumpPad: JumpPad", jump);
		Assert.Contains ("Animator Body: Jump", jump);
		Assert.Contains ("Sound: boing", jump);
		Assert.DoesNotContain ("GameOver", jump);	// jumped over the car
		Assert.True (Num ("RoundCoins") > coins);
		// The Crazy slider is unchanged, so the coin taken in the air adds nothing to it.
		Assert.Equal (crazy, Crazy);			// no craze power in the air
		var tree = Put (Tagged ("Tree"), 0, 3);
		Assert.Contains ("Sound: coin", SaidDuring ("wait 0.3"));
		// The tree effect is placed exactly 1.5 above the tree's own position.
		Assert.Equal (tree.transform.position + Vector3.up * 1.5f, Find ("TreeFx").transform.position);
		// Sand 4 ahead, raised to height 0.5.
		Put (Tagged ("Biome"), 0, 4, 0.5f);
		Do ("wait 0.4");
		Assert.Equal (10, Ctl.sands[0].emissionRate);
		Do ("wait 1");
		// Waits up to 3 more seconds, in steps of 0.1, until no live sand lies within 4.5 in z of
		// the car.
		for (int n = 0; n < 30 && Live ("Biome").Any (b => System.Math.Abs (b.transform.position.z - At.z) < 4.5f); n++)
			Do ("wait 0.1");				// out of any sand on the road too
		Assert.Equal (0, Ctl.sands[0].emissionRate);
		string best = "";
		// Up to 8 half-second steps, stopping once the car passes z 70, beyond the marker at 62.
		for (int s = 0; s < 8 && At.z < 70; s++)
			best += SaidDuring ("wait 0.5");
		Assert.Contains ("Sound: new best", best);
	}

	[Fact]
	public void Hazards_AHoleEndsTheRoundQuietlyATrainWithABlastKnockingAWagonOff () {
		Game ();
		Do ("hold W", "wait 2");
		Put (Tagged ("Hole"), 0, 3);
		string hole = SaidDuring ("wait 0.5");
		Assert.Contains ("Animator UI: GameOver", hole);
		// A hole ends the round with no explosion sound, unlike a crash.
		Assert.DoesNotContain ("Sound: explosion", hole);
		// Restarts and drives another 2 s before the train is placed.
		Do ("release W", "button Restart", "wait 0.5", "hold W", "wait 2");
		var engine = Put (Train (), 5, 2.2f, 0.75f).transform;	// wagons from x 5 back to -7.5
		Vector3 from = engine.position;
		string train = SaidDuring ("wait 0.5");
		Assert.True (engine.position.x > from.x + 1 && engine.position.z == from.z);	// runs along its forward, +x
		Assert.Contains ("Animator UI: GameOver", train);
		Assert.Contains ("Sound: explosion", train);
		// Some wagon has no parent any more: the blast knocked it off the train.
		Assert.Contains (Host.Objects, o => o.GetComponent<Dabba> () != null && o.transform.parent == null);
	}

	[Fact]
	public void People_WalkDieWhenHitGiveStarsAndThreeBringTheHelicopterAndItsRockets () {
		Game ();
		var people = new List<GameObject> ();
		// Three different NPCs that have AnimalControl, each taken off its land.
		for (int k = 0; k < 3; k++)
			people.Add (Take (o => o.tag == "NPC" && !people.Contains (o) && o.GetComponent<AnimalControl> () != null));
		// Renamed so its animator lines can be counted by name.
		people[0].name = "Counted";
		int moves = Lines (SaidDuring ("wait 3"), "Animator Counted: Move").Length;
		// Between 1 and 3 / stepDelay + 1 moves in the 3 seconds.
		Assert.InRange (moves, 1, 3 / people[0].GetComponent<AnimalControl> ().stepDelay + 1);	// a step each stepDelay
		Assert.False (On ("Helicopter"));
		for (int k = 1; k <= 3; k++) {
			// Each one is placed 1.5 ahead, and the k-th hit must show star k.
			Put (people[k - 1], 0, 1.5f);
			string hit = SaidDuring ("hold W", "wait 0.2", "release W", "wait 0.5");
			Assert.Contains ("Animator " + people[k - 1].name + ": Dead", hit);
			Assert.Contains ("Animator UI: Star" + k, hit);
		}
		// After the third star the helicopter and its frame show, and within 10 s a bomb sound
		// follows.
		Assert.True (On ("HeliFrame") && On ("Helicopter"));
		Assert.Contains ("Sound: bomb", SaidDuring ("wait 10"));
	}

	[Fact]
	public void GameOver_SlowMotionScorePanelSavedProgressScreenshotAndCameraCycle () {
		// Starts with 100 of TotalDriveTime and 500 coins stored.
		Game (("TotalDriveTime", 100), ("Coins", 500));
		Do ("hold W", "wait 3");
		Coins (3, 3);
		Do ("wait 1");
		string said = Crash ();
		Assert.True (Time.timeScale < 0.95f);
		Assert.Contains ("Animator UI: GameOver", said);
		Assert.Contains ("Screenshot: score.png", said);
		Assert.True (Num ("FinalCoins") >= 3);
		Assert.True (Pref ("longestDist") > 5);
		Assert.InRange (int.Parse (Text ("FinalDistance")) - Pref ("longestDist"), 0, 1);	// shown rounded, kept cut
		// About 4.5 s of driving is added, 3 s, 1 s and the crash's half second, with slack on
		// either side.
		Assert.InRange (Pref ("TotalDriveTime"), 104, 106);
		// The stored coins gain exactly the round's final coins.
		Assert.Equal (500 + Num ("FinalCoins"), Pref ("Coins"));
		string cam = ActiveCam;
		Do ("wait 6");
		Assert.NotEqual (cam, ActiveCam);
		Assert.Equal (1, Time.timeScale);
		// GetInt's default of -1 comes back, so no CameraId was stored even though the camera
		// changed.
		Assert.Equal (-1, PlayerPrefs.GetInt ("CameraId", -1));	// not kept from a wreck
	}

	[Fact]
	public void Pause_StopsTimeShowsABannerBlursAndContinueResumes () {
		Game ();
		Do ("hold W", "wait 2");
		string pause = SaidDuring ("press Escape");
		Assert.Contains ("Animator UI: Pause", pause);
		Assert.Contains ("Ad: bottom banner shown", pause);
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find (ActiveCam).GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized> ().enabled);
		float z = At.z;
		Do ("wait 1");
		// With time stopped, the car does not move.
		Assert.Equal (z, At.z);
		string go = SaidDuring ("button Continue", "wait 0.5");
		Assert.Contains ("Ad: bottom banner hidden", go);
		Assert.Equal (1, Time.timeScale);
		Assert.False (Find (ActiveCam).GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized> ().enabled);
		Assert.True (At.z > z);
		// Paused again, so the next Escape is a second press that must resume with a click.
		Do ("press Escape");
		Assert.Contains ("Sound: click", SaidDuring ("press Escape"));	// Escape again goes on too
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Cameras_ChangeAndKeepFollowZoomShakeAndTheDeathCamera () {
		Game ();
		Assert.Equal ("Cam1", ActiveCam);
		Do ("hold W", "wait 2");
		Assert.True (Find ("Cam1").GetComponent<Camera> ().fieldOfView > 62);	// zoomed out at speed
		// CamRig follows the car's z; precision 0 compares the two after rounding them to whole
		// numbers.
		Assert.Equal (At.z, Find ("CamRig").transform.position.z, 0);
		Assert.InRange (Find ("TPRig").transform.position.z - At.z, -4, 0);	// trailing a little
		Do ("button Camera", "wait 1");
		Assert.Equal ("Cam2", ActiveCam);
		// The choice is saved as CameraId 2.
		Assert.Equal (2, Pref ("CameraId"));
		Assert.InRange (Find ("CamRig").transform.position.z - At.z, -6, 0);
		var pose = Find ("Cam2").transform.localPosition;
		Crash ();
		// The crash shakes Cam2 off its pose, and a second later it is back exactly.
		Assert.NotEqual (pose, Find ("Cam2").transform.localPosition);	// shaking
		Do ("wait 1");
		Assert.Equal (pose, Find ("Cam2").transform.localPosition);
		bool death = false;
		// Up to 20 rounds of restart, drive and crash until the death camera shows, and each
		// restart must keep Cam2.
		for (int n = 0; n < 20 && !death; n++) {
			Do ("release W", "button Restart", "wait 0.5");
			Assert.Equal ("Cam2", ActiveCam);		// kept for the next round
			Do ("hold W", "wait 1");
			Crash ();
			death = On ("DeathCam");
		}
		Assert.True (death);
		Do ("wait 2");
		Assert.False (On ("DeathCam"));
	}

	[Fact]
	public void BombCar_ShootsAMissileEachTwoSecondsThatKnocksAWagonOff () {
		// Selects car 1 and marks it bought, so the round starts with the Bomber.
		Game (("SelectedCar", 1), ("CarBought1", 1));
		Assert.Equal ("Bomber(Clone)", Car.name);
		// Run is held for 1 s, then 1.5 s of coasting.
		Do ("hold Run", "wait 1", "release Run", "wait 1.5");
		var train = Train ();
		train.GetComponent<TrainControl> ().enabled = false;		// a train standing on the crossing
		Put (train, 7.5f, 12, 0.75f);					// wagons from x 7.5 back to -5
		// The wagon at x 0, on the car's line, still parented to the train.
		var wagon = Host.Objects.First (o => o.GetComponent<Dabba> () != null && o.transform.parent == train.transform && System.Math.Abs (o.transform.position.x) < 0.01f);
		string said = SaidDuring ("wait 4");
		// Split gives one more piece than there are matches, so this counts exactly two bomb
		// sounds in 4 s.
		Assert.Equal (2, said.Split ("Sound: bomb").Length - 1);
		Assert.Contains (Host.Objects, o => o.name == "Missile(Clone)" && o.transform.position.z > At.z + 12);
		Assert.Contains ("missile hit on", said);
		Assert.Null (wagon.transform.parent);
		// Knocked off: unparented and now moved by physics.
		Assert.False (wagon.GetComponent<Rigidbody> ().isKinematic);
	}

	// Hands out n different sleeping objects, then none; once growing is allowed, a new one.
	static void Drain (System.Func<GameObject> get, int n, System.Action grow) {
		var got = new List<GameObject> ();
		// Each object handed out must be asleep and not handed out before; waking it keeps it out
		// of the sleeping ones the pool gives.
		for (int i = 0; i < n; i++) {
			var o = get ();
			Assert.False (o.activeSelf);
			Assert.DoesNotContain (o, got);
			o.SetActive (true);
			got.Add (o);
		}
		// With n out and growing off, the pool has none left and gives null.
		Assert.Null (get ());
		grow ();
		var more = get ();
		Assert.NotNull (more);
		Assert.DoesNotContain (more, got);
		// The new one bears the same name as the first one handed out.
		Assert.Equal (got[0].name, more.name);
	}

	// No scene uses the older pools: a scene of their own, prefabs under a sleeping holder.
	[Fact]
	public void OldPools_HandOutSleepingObjectsAndGrowOnlyWhenAllowed () {
		MyObjectPool a = null;
		MyPoolOld b = null;
		GameObject stray = null;
		// Scene 0 is replaced by one built here, holding only the two pools.
		Host.Scenes[0] = () => {
			var pre = new GameObject ("Prefabs");
			// The holder sleeps, so every prefab object parented to it is inactive in the
			// hierarchy.
			pre.SetActive (false);
			new GameObject ("Car").tag = "Player";
			a = new GameObject ("Pool").AddComponent<MyObjectPool> ();
			b = a.gameObject.AddComponent<MyPoolOld> ();
			foreach (Component c in new Component[] { a, b })
				foreach (var f in c.GetType ().GetFields ().Where (f => f.FieldType == typeof (GameObject))) {
					var g = new GameObject (f.Name);
					g.transform.SetParent (pre.transform, false);
					f.SetValue (c, g);
				}
			// Two sleeping cars, handed out below in list order, then null.
			b.cars = new List<GameObject> { new GameObject ("Car1"), new GameObject ("Car2") };
			b.cars.ForEach (c => c.SetActive (false));
			b.physicsObjects.Add (stray = new GameObject ("Stray"));
			// The player stands at z 0, so the stray starts 20 behind it.
			stray.transform.position = new Vector3 (0, 0, -20);
		};
		Host.Boot ();
		Host.Frame ();
		// The runner pool holds 5 and the land pool 4 before either may grow.
		Drain (a.GetRunner, 5, () => a.canGrow = true);
		Drain (b.Get_Land_100, 4, () => b.canGrow = true);
		Assert.Equal ("Car1", b.GetRandomCar ().name);
		Assert.True (b.cars[0].activeSelf);
		Assert.Equal ("Car2", b.GetRandomCar ().name);
		Assert.Null (b.GetRandomCar ());
		Host.Wait (1);
		Assert.False (stray.activeSelf);		// left 10 behind the player
	}

	[Fact]
	public void RoundEnd_ASecondCrashOnlyBlastsEscapeNoLongerPausesAndRestartAdsOnlySometimes () {
		Game (("longestDist", 500));
		Do ("hold W", "wait 2");
		Crash ();
		// The first of the three task slots whose DailyTaskType is 0; First throws if none has it.
		int slot = Enumerable.Range (0, 3).First (i => Pref ("DailyTaskType" + i) == 0);	// the distance task
		int progress = Pref ("TaskProgress" + slot), time = Pref ("TotalDriveTime");
		Assert.True (progress > 0);
		Assert.Equal (500, Pref ("longestDist"));		// a shorter round keeps the best
		Do ("wait 2");
		// A second crash 2 s later only blasts, leaving the task progress and drive time as they
		// were.
		string again = Crash ();
		Assert.Contains ("Sound: explosion", again);
		Assert.DoesNotContain ("GameOver", again);
		Assert.Equal (progress, Pref ("TaskProgress" + slot));
		Assert.Equal (time, Pref ("TotalDriveTime"));
		Assert.DoesNotContain ("Pause", SaidDuring ("press Escape"));
		Assert.NotEqual (0, Time.timeScale);
		// Ten restarts; the interstitial must show on at least one and be missing on at least one.
		int ads = Enumerable.Range (0, 10).Count (_ => SaidDuring ("button Restart", "wait 0.1").Contains ("interstitial shown"));
		Assert.InRange (ads, 1, 9);
	}

	[Fact]
	public void Doubler_HiddenUnderTenCoinsElseAVideoPaysTheRoundsCoinsAgain () {
		Game ();
		Do ("hold W", "wait 1");
		Crash ();
		Do ("wait 1");
		// 1 s of driving gives fewer than 10 coins, and the Double button stays hidden.
		Assert.True (Num ("FinalCoins") < 10);
		Assert.False (On ("Double"));
		Do ("release W", "button Restart", "wait 0.5", "hold W", "wait 1");
		// Twelve coins, enough to show the button.
		Coins (12, 3);
		Do ("wait 2");
		Crash ();
		Do ("wait 1");
		// Read after the round's coins are banked, so the video adds only one more round's worth.
		int round = Num ("FinalCoins"), bank = Bank.myBank.myMoney;
		Assert.True (round >= 12 && On ("Double"));
		Assert.Contains ("Ad: rewarded video shown", SaidDuring ("button Double"));
		// The final label doubles, while the bank and the stored Coins each rise by one round's
		// worth.
		Assert.Equal (2 * round, Num ("FinalCoins"));
		Assert.Equal (bank + round, Bank.myBank.myMoney);
		Assert.Equal (bank + round, Pref ("Coins"));
		Assert.False (On ("Double"));
	}
}
