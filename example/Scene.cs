// Builds the game's scenes in code, doing the part that Unity's scene files do: objects, components and the
// values an inspector would set. Art and sound files are absent; clips carry names only.
using UnityEngine;

public static class Scene {
	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Each call makes a new object that holds only this component besides its Transform.
	/// </summary>
	static T Add<T> (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// centerY raises the box: with height 0.5 and centerY 0.25 the box spans from 0 to 0.5 above
	/// the object's origin.
	/// </summary>
	static BoxCollider Box (GameObject g, float x, float y, float z, float centerY = 0) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.center = new Vector3(0, centerY, 0);
		return box;
	}

	/// <summary>
	/// Arguments are time,value pairs, and an odd last number is ignored: Curve(0, 8, 100, 14)
	/// gives keys (0, 8) and (100, 14).
	/// </summary>
	static AnimationCurve Curve (params float[] timeValues) {
		Keyframe[] keys = new Keyframe[timeValues.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValues[2 * i], timeValues[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	/// <summary>
	/// The UISprite shares the button's object, which is why Program's widget listing must test for
	/// buttons first.
	/// </summary>
	static T Button<T> (string name, Transform parent) where T : MonoBehaviour, new() {
		GameObject g = Make(name, parent);
		g.AddComponent<UISprite>();
		return g.AddComponent<T>();
	}

	static void Page (Transform root, string name, string page) { Button<NavigationButton>(name, root).page = page; }

	/// <summary>
	/// Arguments are x,z pairs for waypoints at height 0, made children of Road. The ground is a
	/// 1000-wide box centred 0.5 below, so its top lies at height 0, and it is on the layer named
	/// Road.
	/// </summary>
	static Transform Road (params float[] xz) {
		WaypointSystem road = Add<WaypointSystem>("Road");
		road.waypoints = new Transform[xz.Length / 2];
		for (int i = 0; i < road.waypoints.Length; i++) road.waypoints[i] = Make("Waypoint " + i, road.transform, xz[2 * i], 0, xz[2 * i + 1]).transform;
		GameObject ground = Make("Ground", road.transform, 0, -0.5f, 0);
		ground.layer = LayerMask.NameToLayer("Road");
		Box(ground, 1000, 1, 1000);
		return road.transform;
	}

	public static void BuildGame () {
		// Awake is held back until EndLoad, so every field set below is in place when each script
		// wakes.
		FrameLoop.loading = true;
		Transform ui = Make("UI Root").transform;
		Transform menu = Make("Menu", ui).transform;
		Page(menu, "Play", "HUD");
		Page(menu, "Shop", "Shop");
		Transform hud = Make("HUD", ui).transform;
		HUDNotifier notifier = Add<HUDNotifier>("HUDNotifier");
		notifier.label = Add<UILabel>("Notice", hud);
		notifier.label.gameObject.SetActive(false);
		foreach (string pu in new[] { "Rocket", "Magnet", "SuperJump", "DoubleMultiplier" }) {
			PowerUpProgress progress = Add<PowerUpProgress>(pu, hud);
			progress.powerUp = pu;
			progress.bar = Add<UISprite>("Bar", progress.transform);
			progress.bar.gameObject.SetActive(false);
		}
		// Revive and Give Up carry only a UISprite and no button script, so Status lists them as
		// sprites rather than in brackets.
		Transform life = Make("TimerOfLife", ui).transform;
		Add<UISprite>("Revive", life);
		Add<UISprite>("Give Up", life);
		Transform over = Make("GameOver", ui).transform;
		UISystem uiSystem = Add<UISystem>("UISystem");
		uiSystem.coinsEarnedLabel = Add<UILabel>("Earned", over);
		uiSystem.coinsBonusLabel = Add<UILabel>("Bonus", over);
		uiSystem.scoreLabel = Add<UILabel>("Score", over);
		uiSystem.medal = Add<UISprite>("Medal", over).gameObject;
		Missions missions = Add<Missions>("Missions");
		string[] counters = { "Jump Times In One Run", "Barriers Crushed In One Run", "High Score Beaten" };
		// Goals pair with counters by index: three jumps in one run, one barrier crushed and one
		// high score beaten, each shown by a label from Mission 1 to Mission 3 on the GameOver
		// page.
		int[] goals = { 3, 1, 1 };
		missions.missions = new Missions.Mission[counters.Length];
		for (int i = 0; i < counters.Length; i++) {
			missions.missions[i] = new Missions.Mission { counter = counters[i], goal = goals[i], label = Add<UILabel>("Mission " + (i + 1), over) };
		}
		Page(over, "Menu", "Menu");
		Transform shop = Make("Shop", ui).transform;
		GameObject analytics = Make("Analytics");
		analytics.AddComponent<Analytics>();
		string[,] perks = { { "Fast Start", "Start flying to 1000" }, { "Magnet Power Ups", "Pull power-ups in" }, { "Second Chance", "Survive one crash" } };
		for (int i = 0; i < perks.GetLength(0); i++) {
			PerkItem perk = Add<PerkItem>(perks[i, 0], shop);
			perk.name = perks[i, 0];
			perk.description = perks[i, 1];
			perk.AnalyticsObject = analytics;
			perk.UIname = Add<UILabel>("Name", perk.transform);
			perk.UIicon = Add<UISprite>("Icon", perk.transform);
			perk.UIdescription = Add<UILabel>("Description", perk.transform);
			// Equip and Unequip are BuyButtons on the perk; the perk keeps their sprites rather
			// than the button scripts.
			BuyButton equip = Button<BuyButton>("Equip", perk.transform);
			equip.name = "Equip";
			perk.equipButton = equip.GetComponent<UISprite>();
			BuyButton unequip = Button<BuyButton>("Unequip", perk.transform);
			unequip.name = "Unequip";
			perk.unequipButton = unequip.GetComponent<UISprite>();
		}
		uiSystem.coinsLabel = Add<UILabel>("Coins", shop);
		uiSystem.perkCostLabel = Add<UILabel>("Perk Cost", shop);
		Page(shop, "Back", "Menu");

		Add<UserProfile>("UserProfile").defaultPlayer = "Skater";
		Add<Score>("Score");
		Add<Tutorial>("Tutorial");
		GameObject advert = Make("Advert");
		advert.AddComponent<Advert>();
		// MasterAudio shares its object with an AudioSource that is added first.
		MasterAudio master = Make("MasterAudio").AddComponent<AudioSource>().gameObject.AddComponent<MasterAudio>();
		master.miss = new AudioClip("Whoosh");
		master.barrierCrush = new AudioClip("Crash");
		master.gameOver = new AudioClip("Game Over");
		foreach (string place in new[] { "Forest", "City" }) {
			AudioLogic ambience = Make(place + " Ambience").AddComponent<AudioSource>().gameObject.AddComponent<AudioLogic>();
			ambience.logicName = "Enviroment";
			ambience.currentEnviroment = place;
			ambience.audio.volume = 0;
		}
		Make("Music").AddComponent<AudioSource>().gameObject.AddComponent<AudioLogic>().logicName = "Music";
		Add<Test>("Swipe");

		// Waypoints (0,-10), (0,60) and (100,60): a straight run along z, then a turn toward +x at
		// z 60.
		Road(0, -10, 0, 60, 100, 60);
		// Five coins one unit apart on the centre line from z 10 to z 14, and one off-centre coin
		// at z 20.
		for (int i = 0; i < 5; i++) MakeCoin(0, 10 + i);
		MakeCoin(0.45f, 20);
		// Each barrier has a solid Block tagged Barrier, 0.2 high, plus a SoundTrigger 3 units
		// before it and a BarrierTrigger 1 unit after it, both 2 high from the ground; for the
		// barrier at z 30 they sit at z 27 and z 31.
		foreach (float z in new[] { 30f, 45f }) {
			Transform barrier = Add<Animation>("Barrier", null, 0, 0, z).transform;
			GameObject block = Make("Block", barrier);
			block.tag = "Barrier";
			Box(block, 1, 0.2f, 0.2f, 0.1f);
			Box(Make("SoundTrigger", barrier, 0, 0, -3), 1, 2, 0.2f, 1);
			Box(Make("BarrierTrigger", barrier, 0, 0, 1), 1, 2, 0.2f, 1);
		}
		Traffic traffic = Add<Traffic>("Traffic", null, 3, 0, 25);
		traffic.ramp = new[] { Make("Ramp A", traffic.transform).transform, Make("Ramp B", traffic.transform).transform };
		// The car models are parked 100 units below the ground, away from the road.
		Transform models = Make("Car Models", null, 0, -100, 0).transform;
		traffic.carModels = new[] { Make("Red Car", models).transform, Make("Blue Car", models).transform };
		traffic.minCount = 2;
		traffic.maxCount = 4;

		PlayerSwitcher switcher = Add<PlayerSwitcher>("Characters");
		string[] names = { "Lydia", "Jake", "Pinky", "Max", "Julia", "Skater" };
		switcher.players = new PlayerSwitcher.PlayerModel[names.Length];
		for (int i = 0; i < names.Length; i++) {
			switcher.players[i] = new PlayerSwitcher.PlayerModel { name = names[i], model = Character(names[i], switcher.transform, analytics, advert) };
		}

		// Camera shots are empty children of the operator, and Shot keeps each shot's field of
		// view in its scale.
		Transform op = Add<CameraOperator>("Camera Operator").transform;
		CameraLogic cam = Make("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraLogic>();
		cam.tSilent = Shot("Silent", op, 1.5f, -3, 60);
		cam.tAcceleration = Shot("Acceleration", op, 1.2f, -2.5f, 70);
		cam.tJump = Shot("Jump", op, 2, -3.5f, 65);
		cam.tDead = Shot("Dead", op, 3, -4, 50);
		cam.tFly = Shot("Fly", op, 2.5f, -5, 75);
		cam.tracker = Shot("Tracker", op, 1.5f, -3, 60);
		cam.tiltRotationCurve = Curve(0, 0, 1, 0.1f);
		// The tremor starts at 2 and falls to 0 by time 0.5.
		cam.tremor = Curve(0, 2, 0.5f, 0);
		cam.tremorDelay = 0.5f;
		cam.targetTrans = Curve(0, 0, 1, 1);
		cam.staticScene = Make("Static Scene");
		// EndLoad wakes every root object now that all fields are set; only after that is the Menu
		// page opened.
		FrameLoop.EndLoad();
		NavigationButton.PageFunction("Menu");
	}

	public static Coin MakeCoin (float x, float z) {
		// At height 0.25, the 0.3 cube spans from 0.1 to 0.4.
		Coin coin = Add<Coin>("Coin", null, x, 0.25f, z);
		Box(coin.gameObject, 0.3f, 0.3f, 0.3f);
		return coin;
	}

	static Transform Shot (string name, Transform op, float y, float z, float fov) {
		Transform t = Make(name, op, 0, y, z).transform;
		// A field of view of 60 becomes the scale (60, 60, 60); positions here ignore scale, so
		// the shot does not move.
		t.localScale = Vector3.one * fov;
		return t;
	}

	static GameObject Character (string name, Transform parent, GameObject analytics, GameObject advert) {
		GameObject g = Make(name, parent);
		// A 0.3 by 0.5 by 0.1 box raised by 0.25, so it spans from 0 to 0.5 above the character's
		// origin.
		Box(g, 0.3f, 0.5f, 0.1f, 0.25f);
		Player p = g.AddComponent<Player>();
		p.PlayerCanJump = true;
		p.numberOfDeathsToShowAd = 3;
		p.CanShowAdvert = true;
		p.AdvertObject = advert;
		p.AnalyticsObject = analytics;
		p.Wind = Make("Wind", g.transform);
		// Linear between keys and held at the ends: an input of 550 gives 14 + 6 × 450/900 = 17,
		// and any input past 1000 gives 20.
		p.velocityCurve = Curve(0, 8, 100, 14, 1000, 20);
		// One curve object is shared by all three fields, so changing its keys changes all three.
		p.jumpAnimationCurve = p.jumpCurve = p.accelerationCurve = Curve(0, 0, 1, 1);
		p.animator = Add<Animator>("Animator", g.transform);
		p.magicBackpack = Add<ParticleSystem>("Backpack", g.transform);
		p.magicLegL = Add<ParticleSystem>("Leg L", g.transform);
		p.magicLegR = Add<ParticleSystem>("Leg R", g.transform);
		Make("Model", g.transform).AddComponent<Renderer>().gameObject.AddComponent<InvulnerabilityFlash>();
		AudioLogic board = Make("Skateboard", g.transform).AddComponent<AudioSource>().gameObject.AddComponent<AudioLogic>();
		board.logicName = "Skateboard";
		board.sound = new[] { new AudioClip("Board Bump") };
		board.volumeBySpeed = Curve(0, 0, 20, 0.5f);
		AudioLogic foot = Make("Foot", g.transform).AddComponent<AudioLogic>();
		foot.logicName = "Foot";
		foot.sound = new[] { new AudioClip("Step 1"), new AudioClip("Step 2") };
		return g;
	}

	public static void BuildBox () {
		FrameLoop.loading = true;
		Transform road = Road(0, -10, 0, 40, 60, 40);
		// The box is set as the road's target; the waypoints run (0,-10), (0,40) and (60,40).
		Transform box = Add<BoxMovement>("Box").transform;
		road.GetComponent<WaypointSystem>().target = box;
		FrameLoop.EndLoad();
	}
}
