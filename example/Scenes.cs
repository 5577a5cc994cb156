// The host's part that the engine would do: the three scenes of the game (0 boot, 1 menu, 2 game),
// built in code with the objects, components and public fields that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene in code. Every builder first clears Buttons and then registers the UI actions
/// that Commands.Run reaches through "button".
/// </summary>
public static class Scenes
{
	// The UI buttons of the loaded scene, by name, with what the scene wires to them.
	public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

	/// <summary>
	/// Host.Scenes maps each scene index to the builder that creates its objects.
	/// </summary>
	public static void Register()
	{
		Host.Scenes[0] = Boot;
		Host.Scenes[1] = Menu;
		Host.Scenes[2] = Game;
	}

	// ---- helpers

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	/// <summary>
	/// worldPositionStays is false, so pos is local to the parent, and with no parent it is the
	/// world position. The tag is set only when one is given.
	/// </summary>
	static GameObject O(string name, Transform parent = null, Vector3 pos = default(Vector3), string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = pos;
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>
	/// Deactivates the object and returns it, so creation can be wrapped inline.
	/// </summary>
	static GameObject Off(GameObject g) { g.SetActive(false); return g; }

	/// <summary>
	/// Colliders are solid unless trigger is set. center shifts the box in the object's local
	/// space.
	/// </summary>
	static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
	{
		var b = g.AddComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Gravity is off unless it is asked for.
	/// </summary>
	static Rigidbody Rig(GameObject g, bool kinematic, bool gravity = false)
	{
		var r = g.AddComponent<Rigidbody>();
		r.isKinematic = kinematic;
		r.useGravity = gravity;
		return r;
	}

	static AudioClip A(string name) { return new AudioClip(name); }

	static AudioClip[] As(params string[] names) { return Array.ConvertAll(names, A); }

	/// <summary>
	/// A clip is attached only when a name is given. The source loops only when loop is set.
	/// </summary>
	static AudioSource Aud(GameObject g, string clip = null, bool loop = false)
	{
		var a = g.AddComponent<AudioSource>();
		if (clip != null) a.clip = A(clip);
		a.loop = loop;
		return a;
	}

	/// <summary>
	/// Each particle system gets its own child object, so it can sit at its own local position.
	/// </summary>
	static ParticleSystem Ps(string name, Transform parent, Vector3 pos = default(Vector3))
	{
		return O(name, parent, pos).AddComponent<ParticleSystem>();
	}

	static Text T(string name, Transform parent, string text = "")
	{
		var t = O(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Slider S(string name, Transform parent) { return O(name, parent).AddComponent<Slider>(); }

	// A UI button; one whose object the scripts show and hide acts only while that object is active.
	static void Button(string name, Action act, GameObject shownBy = null)
	{
		// Registering the same name again replaces the earlier action. shownBy is checked when the
		// button is pressed, so the button follows the scripts' SetActive calls. activeInHierarchy
		// also requires every parent of that object to be active.
		Buttons[name] = () => {
			if (shownBy == null || shownBy.activeInHierarchy) act();
			else Host.Print("Button " + name + " is not shown");
		};
	}

	// ---- scene 0: the kept object (bank, cars, progress, adverts); the menu loads after sceneDelay

	static void Boot()
	{
		// Clearing stops buttons from a previous scene staying pressable.
		Buttons.Clear();
		var main = O("Main");
		Aud(main);
		// Because the holder is inactive, the car prefabs under it never run. GiveRealCar
		// instantiates without a parent, so its copies are active.
		var holder = Off(O("Cars", main.transform)).transform;	// the car prefabs
		var pm = main.AddComponent<PlayerMaker>();
		// The array order is the car id that selectedCarId indexes: 0 Racer, 1 Bomber, 2 Bike.
		// This matches the menu's CarMenuId ids. The arguments are speed, acceleration, turn,
		// editor, bomb and bike.
		pm.realCars = new[] {
			Car("Racer", holder, 100, 40, 20, true, false, false),
			Car("Bomber", holder, 90, 30, 16, false, true, false),
			Car("Bike", holder, 130, 50, 26, true, false, true) };
		// LoadScene shows this text and HideLoading hides it.
		pm.loading = T("Loading", main.transform, "Loading...").gameObject;
		var bank = main.AddComponent<Bank>();
		bank.SkipScene = true;
		main.AddComponent<ProgressManager>();
		main.AddComponent<AdvertManager>();
	}

	// A car prefab: root (Player) > Body (animated) > Mesh > CarBody (trigger) > NearMiss (bigger trigger).
	static GameObject Car(string name, Transform holder, float speed, float acc, float turn, bool editor, bool bomb, bool bike)
	{
		var car = O(name, holder, default(Vector3), "Player");
		car.layer = LayerMask.NameToLayer("Player");
		// A dynamic body with its rotation frozen, so collisions move the car but never rotate it.
		var rb = Rig(car, false);
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		// The solid box on the root is centred at y 0.5.
		Box(car, V(1.2f, 1, 2.2f), false, V(0, 0.5f, 0));
		Aud(car, name + " engine", true);
		car.AddComponent<Animator>();
		var c = car.AddComponent<CarController>();
		var body = O("Body", car.transform);
		body.AddComponent<Animator>();
		var mesh = O("Mesh", body.transform, V(0, 0.1f, 0));
		var hit = O("CarBody", mesh.transform, default(Vector3), "CarBody");
		// The trigger copy has the same size but is centred at 0.4, because Mesh is raised 0.1.
		// That puts both boxes at world y 0.5 relative to the car.
		Box(hit, V(1.2f, 1, 2.2f), true, V(0, 0.4f, 0));
		hit.AddComponent<CarBody>();
		var near = O("NearMiss", hit.transform);
		// At 3.4 by 3.6 against the 1.2 by 2.2 body, the near-miss trigger reaches 1.1 past each
		// side and 0.7 past the front and back.
		Box(near, V(3.4f, 1, 3.6f), true, V(0, 0.4f, 0));
		near.AddComponent<NearMiss>();
		near.AddComponent<Animator>();
		var wheels = O("Wheels", body.transform);
		// A bike gets two wheels in line at x 0. Other cars get four: x = i % 2 - 0.5 gives -0.5,
		// 0.5, -0.5, 0.5, and the first two sit at z 0.7 (front), the rest at -0.7.
		c.allWheels = new Transform[bike ? 2 : 4];
		for (int i = 0; i < c.allWheels.Length; i++) {
			var w = O("Wheel" + i, wheels.transform, V(bike ? 0 : i % 2 - 0.5f, 0.2f, i < 2 ? 0.7f : -0.7f));
			// Wheels are kinematic and their colliders start disabled, so they don't collide while
			// attached.
			Rig(w, true, true);
			Box(w, V(0.3f, 0.4f, 0.4f)).enabled = false;
			c.allWheels[i] = w.transform;
		}
		c.body = body.transform;
		c.mesh = mesh.transform;
		c.wheels = wheels.transform;
		// The skid emitters sit at the rear corners, at x ±0.5 and z -0.67.
		c.skids = new[] { Ps("Skid0", car.transform, V(-0.5f, 0.17f, -0.67f)), Ps("Skid1", car.transform, V(0.5f, 0.17f, -0.67f)) };
		c.sands = new[] { Ps("Sand0", car.transform), Ps("Sand1", car.transform) };
		c.nitrosPs = Ps("Nitro", car.transform);
		c.smokePs = Ps("Smoke", car.transform);
		c.lights = new[] { O("Lights", body.transform) };
		c.revs = As("rev1", "rev2");
		c.rig = rb;
		c.speed = speed;
		c.acceleration = acc;
		// Braking uses the same rate as acceleration.
		c.deceleration = acc;
		c.turnSpeed = turn;
		c.steerSpeed = 3;
		c.roadRange = 2.6f;
		c.maxXR = 5;
		c.maxZR = 5;
		c.IsEditor = editor;
		c.IsBike = bike;
		// Only the bomb car gets a launcher.
		if (bomb) c.bomb = O("Launcher", body.transform, V(0, 1, 0));
		// Only the bike gets the arm, with two angle children. The second is turned 30 degrees
		// about y.
		if (bike) {
			c.vlogArm = O("VlogArm", body.transform, V(0, 1, -1)).transform;
			var a0 = O("Angle0", c.vlogArm);
			var a1 = O("Angle1", c.vlogArm);
			a1.transform.localRotation = Quaternion.Euler(0, 30, 0);
			c.vlogAngles = new[] { a0.transform, a1.transform };
		}
		return car;
	}

	// ---- scene 1: the menu. The orthographic camera looks along +z; every clickable sits at z = 0 on its
	// own spot of the screen (shop row y 3.5, settings rows y 1.5 and -0.5, garage car and gift y -3), the
	// arcade behind them on the right.

	static void Menu()
	{
		// Clearing drops the previous scene's buttons.
		Buttons.Clear();
		// the UI is made first, so that MenuUIManager starts before MenuManager calls it
		var ui = O("UI", null, default(Vector3), "UI");
		// The camera sits at z -10 looking along +z. Orthographic size 5 shows y from -5 to 5,
		// which covers the shop row at 3.5 and the garage at -3.
		var cam = O("Main Camera", null, V(0, 0, -10), "MainCamera");
		var camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		var listener = cam.AddComponent<AudioListener>();
		cam.AddComponent<Animator>();
		// The rig starts kinematic, with its ConstantForce and CameraHandler disabled.
		Rig(cam, true).angularDrag = 2;
		cam.AddComponent<ConstantForce>().enabled = false;
		cam.AddComponent<CameraHandler>().enabled = false;
		var mm = cam.AddComponent<MenuManager>();
		mm.giftTime = 60;

		// the UI
		var uiAnim = ui.AddComponent<Animator>();
		Aud(ui);
		var mu = ui.AddComponent<MenuUIManager>();
		var mail = ui.AddComponent<EmailSender>();
		mail.emailAdress = "support@example.com";
		mail.subject = "Feedback";
		mail.body = "Hello, here is what I think of the game:";
		var u = ui.transform;
		mu.speedSlider = S("Speed", u);
		mu.accSlider = S("Acceleration", u);
		mu.steerSlider = S("Steering", u);
		mu.brakeSlider = S("Brakes", u);
		mu.selectBuy = T("SelectBuy", u);
		mu.coinsText = T("CoinCount", u);
		mu.ticketText = T("TicketCount", u);
		mu.ticketNotif = T("TicketNotif", u);
		mu.floopyText = T("ArcadeScore", u, "0");
		mu.longestDistText = T("LongestDist", u);
		mu.carNameText = T("CarName", u);
		mu.carSpecialtyText = T("CarSpecialty", u);
		mu.giftText = T("GiftText", u);
		mu.giftHeaderT = T("GiftHeader", u);
		mu.tasks = new Text[3];
		mu.taskProgs = new Text[3];
		mu.ticks = new GameObject[3];
		mu.ticketButtons = new GameObject[3];
		// There are three daily task slots, matching ProgressManager's TaskProgress0 to 2 keys.
		// Each tick and collect object starts hidden, and "Collect i" works only once the scripts
		// show collect object i.
		for (int i = 0; i < 3; i++) {
			mu.tasks[i] = T("Task" + i, u);
			mu.taskProgs[i] = T("TaskProgress" + i, u);
			mu.ticks[i] = Off(O("Tick" + i, u));
			mu.ticketButtons[i] = Off(O("Collect" + i, u));
		}
		mu.prices = new Text[4];
		// There are four price texts, Price1 to Price4 for indexes 0 to 3. This matches the four
		// strings from Purchaser.GetPricesText.
		for (int i = 0; i < 4; i++) mu.prices[i] = T("Price" + (i + 1), u);
		mu.backbutton = O("Back", u);
		mu.ratingsButton = Off(O("Rate", u));
		mu.ring = O("Ring", u).transform;
		mu.ticketPs = Ps("TicketFx", u);
		mu.click = A("click"); mu.jump = A("jump"); mu.floopyPipe = A("pipe"); mu.floopyStart = A("arcade start");
		mu.floopyDie = A("arcade die"); mu.coinRain = A("coin rain"); mu.buy = A("buy"); mu.carNav = A("car nav");
		mu.back = A("back"); mu.ticketCollect = A("ticket"); mu.play = A("play"); mu.selectsound = A("select");
		mu.wobble = A("wobble"); mu.pop = A("pop");
		mm.uiAnim = uiAnim;
		mm.ToDoAnim = O("ToDo", u).AddComponent<Animator>();

		// the garage: one car shown at a time, the selected one bought
		var garage = O("Garage", null, V(-3, -3, 0));
		var cm = garage.AddComponent<CarsManager>();
		// These are the maxima for the four spec sliders.
		cm.maxSpeed = 150; cm.maxSteer = 30; cm.maxAcc = 60; cm.maxBrake = 60;
		string[] names = { "Racer", "Bomber", "Bike" }, specials = { "All-rounder", "Shoots missiles", "Wheelies" };
		// Prices are 0, 500 and 5000, and only car 0 starts bought. ProgressManager saves each
		// car's bought flag under "CarBought" plus its id.
		int[] prices = { 0, 500, 5000 };
		cm.allCars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Menu cars start inactive, tagged CarBody, with a 3 by 1.2 by 1.5 box so they can be
			// clicked.
			var g = Off(O("Car" + i, garage.transform, default(Vector3), "CarBody"));
			Box(g, V(3, 1.2f, 1.5f));
			var id = g.AddComponent<CarMenuId>();
			id.id = i; id.carName = names[i]; id.speciality = specials[i]; id.price = prices[i]; id.bought = i == 0;
			cm.allCars[i] = g;
		}
		cm.nextBut = O("Next", u);
		cm.prevBut = O("Prev", u);
		mm.carMan = cm;

		// settings: radio, shadow and pixels toggles, social links
		var set = O("Settings");
		set.AddComponent<Animator>();
		var st = set.AddComponent<Settings>();
		st.light = O("Sun", null, V(0, 20, 0)).AddComponent<Light>();
		st.suns = new[] { O("SunModel", O("SunPivot", set.transform, V(4, 4, 2)).transform).transform };
		st.listener = listener;
		var radio = O("Radio", set.transform, V(-6, 1.5f, 0));
		Box(radio, Vector3.one);
		// Settings and MenuManager share this one radio AudioSource.
		st.radioPlayer = mm.radio = Aud(radio, "radio music", true);
		// The first settings row at y 1.5 holds the radio at x -6, the Shadow switch at -4 and the
		// Pixels switch at -2, each found by its tag.
		Box(O("ShadowSwitch", set.transform, V(-4, 1.5f, 0), "Shadow"), Vector3.one);
		Box(O("PixelsSwitch", set.transform, V(-2, 1.5f, 0), "Pixels"), Vector3.one);
		string[] social = { "Facebook", "Twitter", "Youtube", "Instagram" };
		// The four social links go at x -6, -4, -2 and 0 on the row at y -0.5.
		for (int i = 0; i < 4; i++) Box(O(social[i], set.transform, V(-6 + 2 * i, -0.5f, 0)), Vector3.one);
		st.resTexts = new[] { O("ResLow", set.transform).transform, O("ResMid", set.transform).transform, O("ResHigh", set.transform).transform };

		// the shop: items bought by clicking them
		var shop = O("Shop");
		shop.AddComponent<Animator>();
		shop.AddComponent<ShopAnimator>().menuMan = mm;
		// Items 1 to 4 go at x -6, -4, -2 and 0, tagged Item_1 to Item_4. AdFree follows at x 2,
		// all on the row at y 3.5.
		for (int i = 1; i <= 4; i++) Box(O("Item" + i, shop.transform, V(-8 + 2 * i, 3.5f, 0), "Item_" + i), Vector3.one);
		Box(O("AdFree", shop.transform, V(2, 3.5f, 0), "Ad_free"), Vector3.one);

		// the gift box
		var gift = O("Gift", null, V(-6.5f, -3, 0), "Gift");
		Box(gift, Vector3.one);
		mm.giftCoinPs = Ps("GiftCoins", gift.transform);

		// the arcade machine (scaled 6): bird, pipes with a Coin gate and Finish bodies, Finish ground
		var arc = O("Arcade", null, V(7, 0, 2));
		// The scale multiplies every child's local position by 6. For example, the bird at local
		// (0.155, 0.184) ends up at world (7.93, 1.104, 2).
		arc.transform.localScale = Vector3.one * 6;
		var fl = arc.AddComponent<Floopy>();
		mm.TappyWings = O("TappyWings", arc.transform, V(-0.4f, 0.6f, 0)).transform;
		var sprites = Off(O("Sprites", arc.transform));
		fl.pipes = new Transform[3]; fl.Upipe = new Transform[3]; fl.Lpipe = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// Pipes start inactive under the hidden Sprites object. Each upper Finish box spans
			// local y 0.28 to 0.58 (0.78 - 0.35 ± 0.15), and each lower box spans -0.58 to -0.28.
			// The Coin gate, 0.56 tall, fills exactly the gap from -0.28 to 0.28.
			var p = Off(O("Pipe" + i, sprites.transform, V(-0.3f, 0, 0)));
			var up = O("Upper", p.transform, V(0, 0.78f, 0), "Finish");
			Box(up, V(0.06f, 0.3f, 0.06f), true, V(0, -0.35f, 0));
			var lo = O("Lower", p.transform, V(0, -0.78f, 0), "Finish");
			Box(lo, V(0.06f, 0.3f, 0.06f), true, V(0, 0.35f, 0));
			Box(O("Gate", p.transform, default(Vector3), "Coin"), V(0.02f, 0.56f, 0.06f), true);
			fl.pipes[i] = p.transform; fl.Upipe[i] = up.transform; fl.Lpipe[i] = lo.transform;
		}
		// The ground's box centre is at x -1.135 + 0.72 = -0.415 and y -0.5, and it is 1.2 wide.
		var ground = O("ArcadeGround", sprites.transform, V(-1.135f, 0, 0), "Finish");
		Box(ground, V(1.2f, 0.05f, 0.06f), true, V(0.72f, -0.5f, 0));
		fl.ground = ground.transform;
		var bird = O("Bird", arc.transform, V(0.155f, 0.184f, 0));
		// The bird is kinematic with gravity and drag 1. The Bird script gets a jump force of 4.
		Rig(bird, true, true).drag = 1;
		Box(bird, V(0.05f, 0.05f, 0.05f));
		bird.AddComponent<Bird>().jumpForce = 4;
		fl.bird = bird;
		fl.playButton = O("ArcadePlay", arc.transform);
		fl.backButton = O("ArcadeBack", arc.transform);
		fl.hideSprites = sprites;
		fl.howTo = Off(T("HowToPlay", arc.transform, "Tap to fly through the pipes").gameObject);
		fl.menuUI = mu;
		fl.menuMan = mm;
		fl.coinPs = Ps("ArcadeCoins", arc.transform);
		// The arcade shares the settings' sun light.
		fl.light = st.light;
		fl.spawnDelay = 2;
		fl.pipeSpeed = 0.2f;

		// These managers each get an object of their own.
		O("Tasks").AddComponent<TaskManager>();
		O("Purchaser").AddComponent<Purchaser>();
		O("PlayServices").AddComponent<PlayServices>();

		Button("Play", () => { mu.PlaySound(); mm.PlayGame(); });
		Button("Settings", mm.GoToSettings);
		Button("Tasks", mm.GoToTasks);
		Button("Shop", mm.GoToShop);
		Button("Arcade", mm.GoToFloopy);
		Button("Gift", mm.GoToGift);
		// Next and Prev act only while their objects are active.
		Button("Next", () => { cm.ChangeCar(true); mu.CarNavButtonSound(); }, cm.nextBut);
		Button("Prev", () => { cm.ChangeCar(false); mu.CarNavButtonSound(); }, cm.prevBut);
		Button("Buy", cm.BuyCar);
		// The back button does what Escape does, also in the garage view, where Escape is not read.
		Button("Back", () => { mu.All_UI_In(); mu.BackSound(); cm.ShowSelectedCar(); mm.GoToIdle(); }, mu.backbutton);
		for (int i = 0; i < 3; i++) {
			// k holds its own copy of the index for each lambda. Capturing i would make all three
			// lambdas use 3, the value after the loop.
			int k = i;
			Button("Collect" + i, () => { mu.CollectTicket(k); mu.TicketCollectSound(); }, mu.ticketButtons[i]);
		}
		Button("FreeTicket", mu.GetFreeTicket);
		Button("FreeGift", mu.GetFreeGift);
		Button("DoubleGift", mm.DoubleGiftCoins);
		// HowTo works only while the arcade play button is shown.
		Button("HowTo", fl.StartHowTo, fl.playButton);
		Button("StartArcade", fl.StartGame);
		Button("Rate", mu.AskHavingFun, mu.ratingsButton);
		Button("Love", mu.I_Love_It);
		Button("Hate", mu.I_Hate_It);
		Button("Leaderboard", mu.ShowLeaderBoard);
		Button("MoreGames", mu.MoreGames);
		Button("Quit", () => mu.Exit(true));
		// Stay cancels the exit dialogue and also tells MenuManager with UnAtExit.
		Button("Stay", () => { mu.Exit(false); mm.UnAtExit(); });
	}

	// ---- scene 2: the game. The car drives along +z from z = 7.5; lands are laid along z.

	static void Game()
	{
		// Clearing drops the menu's buttons.
		Buttons.Clear();
		var gm = O("GameManager").AddComponent<GameManager>();
		// The spawn point at z 7.5 is the same place both camera rigs start.
		gm.SpawnPos = O("SpawnPos", null, V(0, 0, 7.5f)).transform;
		gm.heroSpeed = 30;
		// The hero holder and its five hero children all start inactive.
		var hero = Off(O("Hero"));
		gm.hero = hero.transform;
		string[] heroes = { "Santa", "Witch", "Orc", "Spaceman", "Pumpkin" };
		gm.allHeroes = Array.ConvertAll(heroes, n => Off(O(n, hero.transform)));
		// The best-score marker is a trigger tagged Best at z -50. It is 8 wide and 3 tall, with
		// its centre raised to y 1.
		var best = O("BestScore", null, V(0, 0, -50), "Best");
		Box(best, V(8, 3, 1), true, V(0, 1, 0));
		Ps("Confetti", best.transform);
		gm.bestScore = best.transform;

		// effects, sounds and the helicopter with its rocket
		var fxo = O("FxManager");
		fxo.AddComponent<Animator>();
		Aud(fxo);
		var fx = fxo.AddComponent<FxManager>();
		var f = fxo.transform;
		fx.primarySkidColor = new Color(0, 0, 0);
		fx.musicPlayer = Aud(O("Music", f), "game music", true);
		fx.coinPlayer = Aud(O("CoinPlayer", f));
		fx.skidPlayer = Aud(O("SkidPlayer", f), "skid", true);
		fx.coinSound = A("coin"); fx.pow = A("pow"); fx.boing = A("boing"); fx.horn = A("horn");
		fx.popoUp = A("popo"); fx.whip = A("whip"); fx.click = A("click"); fx.newbestSound = A("new best");
		fx.bomb = A("bomb"); fx.shutter = A("shutter"); fx.bell = A("bell");
		fx.explosions = As("explosion1", "explosion2");
		fx.ouches = As("ouch1", "ouch2");
		fx.peopleVoices = As("chatter1", "chatter2");
		fx.coinPs = Ps("CoinFx", f); fx.treePs = Ps("TreeFx", f); fx.explodePs = Ps("ExplodeFx", f);
		fx.FirePs = Ps("Fire", f); fx.wallFire = Ps("WallFire", f); fx.dustPs = Ps("Dust", f);
		fx.bulb = O("Bulb", f, V(0, 10, 0)).AddComponent<Light>();
		fx.mainTex = new Material("Rainbow");
		fx.trafficSpeed = 30;
		// The helicopter starts inactive at y 6. Its rocket is an inactive kinematic child 0.9
		// ahead.
		var heli = Off(O("Helicopter", null, V(0, 6, 0)));
		var hc = heli.AddComponent<Helicopter>();
		hc.wings = O("Rotor", heli.transform, V(0, 0.5f, 0)).transform;
		hc.wingSpeed = 600;
		var heliBody = O("HeliBody", heli.transform);
		Box(heliBody, V(0.6f, 0.6f, 0.6f));
		// This renderer is handed to FollowCam, which also gets the glass and paint materials.
		var heliRend = heliBody.AddComponent<Renderer>();
		var rocket = Off(O("Rocket", heli.transform, V(0, 0.2f, 0.9f)));
		Rig(rocket, true);
		Box(rocket, V(0.2f, 0.2f, 0.2f));
		hc.bomb = rocket.AddComponent<Rocket>();
		hc.bombSpeed = 10;
		fx.helicopter = heli;

		// the game UI
		var uio = O("UI");
		uio.AddComponent<Animator>();
		uio.AddComponent<ShareImage>();
		var um = uio.AddComponent<UIManager>();
		var u = uio.transform;
		// Commands.Hold reaches these three through UIManager.uiMan.
		um.left = O("Left", u).AddComponent<TouchControls>();
		um.right = O("Right", u).AddComponent<TouchControls>();
		um.run = O("Run", u).AddComponent<TouchControls>();
		um.distanceText = T("Distance", u);
		um.speedText = T("Speed", u);
		um.speedText.gameObject.AddComponent<Outline>();
		um.coinsText = T("RoundCoins", u, "0");
		um.crazySlider = S("Crazy", u);
		um.tDist = T("FinalDistance", u);
		um.tCoins = T("FinalCoins", u);
		um.bestScore = T("BestText", u);
		// The five power icons start hidden.
		um.pJump = Off(O("PowerJump", u)); um.pNos = Off(O("PowerNitro", u)); um.pShoot = Off(O("PowerMissiles", u));
		um.pFly = Off(O("PowerFly", u)); um.pCoin = Off(O("PowerMagnet", u));
		um.coin2xButton = O("Double", u);
		um.heliFrame = Off(O("HeliFrame", u));
		um.rays = O("Rays", u).transform;
		um.ScoreInSound = A("score in");
		um.module = O("EventSystem").AddComponent<StandaloneInputModule>();
		// The doubler is the coin2xButton transform, whose active state also gates the Double
		// button.
		gm.doubler = um.coin2xButton.transform;
		gm.newBest = O("NewBestBadge", u).transform;
		gm.shareImage = O("ShareButton", u).transform;

		// the camera rig: four cameras (all MainCamera, one active), blur on each; LandManager rides behind
		var rigO = O("CamRig", null, V(0, 0, 7.5f));
		rigO.AddComponent<Animator>();
		var fc = rigO.AddComponent<FollowCam>();
		fc.tarZoom = 5.5f; fc.minZoom = 4; fc.smoothing = 5; fc.fov = 60; fc.tarFov = 70; fc.minFov = 55;
		// Cameras 0 and 2 are orthographic (i % 2 == 0), and 1 and 3 are perspective at 60
		// degrees. Each looks at the rig origin, and only camera 0 starts active. Camera 0 becomes
		// cam and camera 1 becomes carCam.
		Vector3[] poses = { V(-8, 10, -8), V(0, 2.5f, -5), V(8, 10, -8), V(0, 12, -4) };
		fc.cams = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			var c = O("Cam" + i, rigO.transform, poses[i], "MainCamera");
			var cc = c.AddComponent<Camera>();
			cc.orthographic = i % 2 == 0;
			cc.orthographicSize = 5;
			cc.fieldOfView = 60;
			// Blur starts off on every camera. Continue calls fc.Blur(false).
			c.AddComponent<BlurOptimized>().enabled = false;
			c.transform.LookAt(rigO.transform);
			if (i > 0) c.SetActive(false);
			fc.cams[i] = c;
		}
		fc.cam = fc.cams[0].GetComponent<Camera>();
		fc.carCam = fc.cams[1].GetComponent<Camera>();
		fc.heliCam = O("HeliCam", null, V(0, 6, 0)).transform;
		fc.heliCam.gameObject.AddComponent<Camera>();
		fc.deathCam = Off(O("DeathCam", null, V(4, 3, 0))).AddComponent<Camera>();
		fc.heliRend = heliRend;
		fc.glassMat = new Material("Glass");
		fc.mainMat = heliRend.material = new Material("HeliPaint");
		// The LandManager rides 10 behind the rig, so at the start it is at world z 7.5 - 10 =
		// -2.5. It carries a kinematic body and a 30 by 30 trigger.
		var lmo = O("LandManager", rigO.transform, V(0, 0, -10));
		Rig(lmo, true);
		Box(lmo, V(30, 30, 1), true);
		var lm = lmo.AddComponent<LandManager>();
		lm.firstSpawnPos = 0; lm.bigPerc = 30; lm.midPerc = 70; lm.landsAtStart = 4;

		// the second rig
		var tp = O("TPRig", null, V(0, 0, 7.5f));
		var tpc = tp.AddComponent<TPFollowCam>();
		tpc.cam = O("TPCam", tp.transform, V(0, 3, -6)).AddComponent<Camera>();
		// The second rig's camera starts disabled.
		tpc.cam.enabled = false;

		// prefabs (under an inactive holder): lands (inactive roots), coin, power box, missile
		var pre = Off(O("Prefabs")).transform;
		var coin = O("Coin", pre, default(Vector3), "Coin");
		Box(coin, V(0.6f, 0.6f, 0.6f), true);
		coin.AddComponent<Pickup>().IsCoin = true;
		var power = O("PowerBox", pre, default(Vector3), "Pick");
		Box(power, Vector3.one, true);
		power.AddComponent<Pickup>();
		var missile = O("Missile", pre, default(Vector3), "Missile");
		Rig(missile, false);
		Box(missile, V(0.3f, 0.3f, 0.3f));

		// traffic cars and obstacles: scene objects, handed out by the pool
		var cars = new List<GameObject>();
		// There are sixteen traffic cars, all tagged TrafficCar and parked inactive at z -100.
		// Each is a dynamic body with rotation frozen and drag 1.
		string[] carNames = { "Taxi", "Van", "Bus", "Sedan", "Truck", "Jeep", "Police", "Hatch", "Pickup", "Coupe", "Cab", "Wagon", "Limo", "Mini", "Tanker", "Camper" };
		foreach (var n in carNames) {
			var t = Off(O(n, null, V(0, 0, -100), "TrafficCar"));
			var r = Rig(t, false);
			r.constraints = RigidbodyConstraints.FreezeRotation;
			r.drag = 1;
			Box(t, V(1, 1, 2), false, V(0, 0.5f, 0));
			t.AddComponent<TrafficCar>().allWheels = new[] { O("Wheels", t.transform).transform };
			cars.Add(t);
		}
		var obstacles = new List<GameObject>();
		// The five obstacles share the TrafficCar tag but are kinematic triggers.
		foreach (var n in new[] { "Barrels", "Cones", "Crates", "Tyres", "A_Roadblock" }) {
			var o = Off(O(n, null, V(0, 0, -100), "TrafficCar"));
			Rig(o, true);
			Box(o, V(1, 1, 1), true, V(0, 0.5f, 0));
			obstacles.Add(o);
		}

		var pool = O("Pool").AddComponent<MyPoolNew>();
		pool.canGrow = true;
		// Each size list holds one land. The diff values 40, 30 and 20 equal the lengths of Rail,
		// Town and Park.
		pool.Lands_Big = new List<GameObject> { Rail(pre) };
		pool.Lands_Mid = new List<GameObject> { Town(pre) };
		pool.Lands_Small = new List<GameObject> { Park(pre) };
		pool.land_Big_Diff = 40; pool.land_Mid_Diff = 30; pool.land_Small_Diff = 20;
		pool.landPoolAmount = 4;
		pool.obstacles = obstacles;
		pool.coin = coin;
		pool.powerBox = power;
		pool.traffic = true;
		pool.cars = cars;
		pool.missile = missile;

		// Continue also turns the camera blur off.
		Button("Continue", () => { um.Continue(); fc.Blur(false); });
		Button("Restart", um.Restart);
		Button("Menu", um.BackToMenu);
		Button("Power", um.UsePower);
		// Double works only while its button is shown.
		Button("Double", um.GetDoubleCoins, um.coin2xButton);
		Button("Camera", fc.ChangeCam);
	}

	// ---- land prefabs: a road piece of length len from z = 0, walls at the edges, an end marker (Ground)

	static GameObject Land(string name, Transform pre, float len)
	{
		// The root is inactive and tagged Ground. Its 8 by 1 by 2 box sits at y -1.5 to -0.5 and
		// covers z len-2 to len, so for len 40 that is z 38 to 40.
		var l = Off(O(name, pre, default(Vector3), "Ground"));
		Box(l, V(8, 1, 2), false, V(0, -1, len - 1));
		// The walls at x ±3.5 are centred at len/2 and are len long, so they cover z 0 to len.
		Box(O("WallL", l.transform, V(-3.5f, 1, len / 2), "Wall"), V(1, 2, len));
		Box(O("WallR", l.transform, V(3.5f, 1, len / 2), "Wall"), V(1, 2, len));
		return l;
	}

	static TrafficManager Traffic(GameObject l, float len)
	{
		var tm = l.AddComponent<TrafficManager>();
		// Traffic spawns in the lanes at x ±1.3, 3 before the end. Obstacle spots sit at half
		// length.
		tm.spawnPos1 = O("Spawn1", l.transform, V(-1.3f, 0, len - 3)).transform;
		tm.spawnPos2 = O("Spawn2", l.transform, V(1.3f, 0, len - 3)).transform;
		tm.obstacleSpawn = new[] { O("ObstacleSpot1", l.transform, V(-1.3f, 0, len / 2)).transform,
			O("ObstacleSpot2", l.transform, V(1.3f, 0, len / 2)).transform };
		tm.physixParent = l.transform;
		// Lands start with no physics objects; Town replaces the array.
		tm.phyzixObjects = new GameObject[0];
		return tm;
	}

	static void Tree(GameObject l, float x, float z)
	{
		Box(O("Tree", l.transform, V(x, 0.5f, z), "Tree"), V(0.6f, 1, 0.6f), true);
	}

	// big: traffic and a train crossing (the train turned to run along +x)
	static GameObject Rail(Transform pre)
	{
		var l = Land("Rail", pre, 40);
		Traffic(l, 40);
		Tree(l, 2.2f, 12);
		// The train starts at x -40, z 28, and is turned 90 degrees about y so it faces +x. The
		// crossing light is at x 3.2, z 26.
		var tr = O("Train", l.transform, V(-40, 0.75f, 28));
		tr.transform.rotation = Quaternion.Euler(0, 90, 0);
		var tc = tr.AddComponent<TrainControl>();
		// iniPos records the train's starting local position.
		tc.iniPos = tr.transform.localPosition;
		tc.aud = Aud(tr, "train", true);
		tc.speed = 30;
		tc.light = O("CrossingLight", l.transform, V(3.2f, 2, 26)).transform;
		tc.rigs = new Rigidbody[6];
		for (int i = 0; i < 6; i++) {
			// The engine and wagons are placed every 2.5 behind x -40. They are then reparented
			// with worldPositionStays true, so they keep those world spots under the turned train.
			var w = O(i == 0 ? "Engine" : "Wagon" + i, l.transform, V(-40 - 2.5f * i, 0.75f, 28), "Train");
			w.transform.SetParent(tr.transform, true);
			tc.rigs[i] = Rig(w, true);
			Box(w, V(2.4f, 1.5f, 1.5f));
			w.AddComponent<Dabba>();
		}
		return l;
	}

	// mid: traffic with cones that fly when hit, people, a stretch of sand
	static GameObject Town(Transform pre)
	{
		var l = Land("Town", pre, 30);
		var tm = Traffic(l, 30);
		// The two cones are dynamic bodies with drag 2, at x -2.2, z 10 and x 2.2, z 20.
		tm.phyzixObjects = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			var c = O("Cone" + i, l.transform, V(i == 0 ? -2.2f : 2.2f, 0.25f, 10 + 10 * i));
			Rig(c, false).drag = 2;
			Box(c, V(0.5f, 0.5f, 0.5f));
			c.AddComponent<PhysicsObject>().hit = A("cone hit");
			tm.phyzixObjects[i] = c;
		}
		var sp = O("People", l.transform, V(0, 0, 15));
		// The spawner at z 15 holds two inactive NPCs; only the dog has a voice.
		sp.AddComponent<NPCSpawner>().npcs = new[] { Person("Walker", sp, null), Person("Dog", sp, "bark") };
		// A 6 by 6 sand trigger tagged Biome sits at z 25. It carries the sand and skid colours.
		var sand = O("Sand", l.transform, V(0, 0.5f, 25), "Biome");
		Box(sand, V(6, 1, 6), true);
		var bf = sand.AddComponent<BiomeFx>();
		bf.sandColor = new Color(0.9f, 0.8f, 0.5f);
		bf.skidColor = Color.gray;
		return l;
	}

	static GameObject Person(string name, GameObject spawner, string voice)
	{
		var p = Off(O(name, spawner.transform, default(Vector3), "NPC"));
		// Each person is turned 90 degrees about y.
		p.transform.rotation = Quaternion.Euler(0, 90, 0);
		p.AddComponent<Animator>();
		Box(p, V(0.5f, 1.6f, 0.5f), true, V(0, 0.8f, 0));
		var ac = p.AddComponent<AnimalControl>();
		ac.body = O("Body", p.transform).transform;
		if (voice != null) ac.voice = A(voice);
		return p;
	}

	// small: jump pad, hole, swinging blade, a cannon's bomb rolling down the right lane, a tree
	static GameObject Park(Transform pre)
	{
		var l = Land("Park", pre, 20);
		// The jump pad is in the right lane at z 5. The hole is in the left lane at z 12. The saw
		// is a kinematic trigger tagged TrafficCar, child of the blade at x -2.8, z 16.
		var jp = O("JumpPad", l.transform, V(1.3f, 0.1f, 5), "Jump");
		Box(jp, V(1.2f, 0.4f, 1.2f), true);
		jp.AddComponent<Animator>();
		Box(O("Hole", l.transform, V(-1.5f, 0, 12), "Hole"), V(1.4f, 0.4f, 1.6f), true);
		var bl = O("Blade", l.transform, V(-2.8f, 0, 16));
		var saw = O("Saw", bl.transform, V(0, 0.6f, 0), "TrafficCar");
		Rig(saw, true);
		Box(saw, V(0.6f, 1.2f, 0.3f), true);
		bl.AddComponent<Blade>().blade = saw.transform;
		var cannon = O("Cannon", l.transform, V(1.3f, 0.5f, 19));
		var aim = O("Aim", cannon.transform);
		// Aim is turned 180 degrees about y, so it faces -z, toward the car coming along +z. The
		// cannon sits at z 19 of the 20-long land.
		aim.transform.rotation = Quaternion.Euler(0, 180, 0);
		var bomb = O("Bomb", cannon.transform, default(Vector3), "TrafficCar");
		Rig(bomb, false);
		Box(bomb, V(0.4f, 0.4f, 0.4f));
		bomb.AddComponent<Bomb>().aim = aim.transform;
		Tree(l, -2.2f, 3);
		return l;
	}
}
