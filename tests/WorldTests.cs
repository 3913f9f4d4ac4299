/*
 * Exercises the shop, characters, camera blend, ambience, traffic, bonus box, swipes, coins,
 * power-up expiry and pause against the running game. It works through the Game command helpers
 * and direct calls on scene singletons. The helpers read the coin balance, test UI visibility,
 * open the shop with a set balance, run until a crash, and measure how far cars move in one frame.
 * A test that swaps WaypointSystem.main restores it in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests {
	static int Coins { get { return UserProfile.main.Get("Coins"); } }

	static bool Shown (string path) { return Program.Find("UI Root/" + path).gameObject.activeInHierarchy; }

	/// <summary>
	/// The balance is set before the page opens, so the Equip buttons reflect what can be afforded.
	/// </summary>
	static void Shop (int coins) {
		UserProfile.main.Set("Coins", coins);
		NavigationButton.PageFunction("Shop");
	}

	static void RunToCrash () {
		// Runs in blocks of 10 steps, at most 600 steps in all, and stops once the runner dies.
		// The test fails if no crash comes within that budget.
		for (int i = 0; i < 60 && !Player.main.dead; i++) Game.Do("run 10");
		Assert.True(Player.main.dead);
	}

	/// <summary>The least any car moves in one frame (a car wrapping round the road moves far).</summary>
	static float CarStep () {
		// Only spawned cars are measured. If there are none, Min throws.
		Transform[] cars = Program.Find("Traffic").Cast<Transform>().Where(c => c.name.EndsWith("(Clone)")).ToArray();
		Vector3[] was = cars.Select(c => c.position).ToArray();
		Game.Do("run 1");
		return cars.Select((c, i) => Vector3.Distance(c.position, was[i])).Min();
	}

	[Fact]
	public void PerkShopChargesAndRefunds () {
		Game.NewRun();
		Shop(250);
		// The cost is read before buying, so the balance and SpendedCoins checks follow it.
		int cost = PerkItem.GetCost();
		Assert.Contains("Analytics: User equipped perk: Fast Start", Game.Log("click Shop/Fast Start/Equip"));
		Assert.Equal(250 - cost, Coins);
		Assert.Equal(cost, UserProfile.main.Get("SpendedCoins"));
		Assert.True(Shown("Shop/Fast Start/Unequip") && !Shown("Shop/Fast Start/Equip"));
		Game.Do("click Shop/Fast Start/Unequip");
		Assert.Equal(250, Coins);
		Game.Do("click Shop/Fast Start/Equip");
		Game.Do("click Shop/Second Chance/Equip");
		// After two purchases the Magnet Equip button is hidden.
		Assert.False(Shown("Shop/Magnet Power Ups/Equip"));
		// Refunds every equipped perk and zeroes SpendedCoins.
		PerkItem.UnequipAll();
		Assert.Equal(250, Coins);
		Assert.Equal(0, UserProfile.main.Get("SpendedCoins"));
	}

	[Fact]
	public void DiscountPrintLowersThePerkCost () {
		Game.NewRun();
		Shop(99);
		// Ninety-nine coins are not enough without the print, but with it 80 leaves 5, a cost of
		// 75.
		Assert.False(Shown("Shop/Fast Start/Equip"));
		UserProfile.main.SetItem("Print", "Discount Print");
		Game.Do("click Shop/Back");
		Game.Do("click Menu/Play");
		Shop(80);
		Game.Do("click Shop/Fast Start/Equip");
		Assert.Equal(5, Coins);
	}

	[Fact]
	public void CharacterSwitchShowsOnlyThatModel () {
		Game.FreshProfile();
		Game.Do("character Jake");
		foreach (Transform model in Program.Find("Characters")) Assert.Equal(model.name == "Jake", model.gameObject.activeSelf);
		Assert.Same(Program.Find("Characters/Jake").GetComponent<Player>(), Player.main);
	}

	[Fact]
	public void CameraBlendsToTheShotAndShakes () {
		Game.NewRun();
		RunToCrash();
		Game.Do("run 180");
		Transform cam = Program.Find("Main Camera"), shot = Program.Find("Camera Operator/Dead");
		Assert.True(Vector3.Distance(cam.position, shot.position) < 0.001f);
		// The shot's localScale.x holds the field of view the camera reaches.
		Assert.Equal(shot.localScale.x, cam.camera.fieldOfView);
		CameraLogic.main.Tremor();
		Game.Do("run 5");
		Assert.True(Vector3.Distance(cam.position, shot.position) > 0.005f);
	}

	[Fact]
	public void SoundsFollowLandingPlaceAndMute () {
		Game.NewRun();
		Assert.DoesNotContain("Board Bump", Game.Log("run 30"));
		Assert.Contains("Sound: Board Bump", Game.Log("hold Jump 20", "run 90"));
		AudioSource forest = Program.Find("Forest Ambience").audio, city = Program.Find("City Ambience").audio, music = Program.Find("Music").audio;
		Assert.True(forest.isPlaying && forest.volume == 0.3f && !city.isPlaying);
		AudioLogic.enviroment = "City";
		Game.Do("run 6");
		// After 6 steps both ambiences are partly audible, and after 30 more the city is at full
		// volume and the forest has stopped.
		Assert.True(city.volume > 0 && city.volume < 0.3f && forest.volume > 0);
		Game.Do("run 30");
		// Set back with no step in between, so the checks still see the city state.
		AudioLogic.enviroment = "Forest";
		Assert.True(city.isPlaying && city.volume == 0.3f && !forest.isPlaying && forest.volume == 0);
		Game.Do("mute on");
		Game.Do("run 1");
		Assert.False(music.isPlaying);
		// Unmutes again, so the setting does not carry over.
		Game.Do("mute off");
	}

	[Fact]
	public void TrafficMovesWithTheRunnerAndStopsAtDeath () {
		Game.NewRun();
		Game.Do("run 60");
		float moving = CarStep();
		Assert.True(moving > 0.001f);
		RunToCrash();
		Game.Do("run 600");
		// After death the smallest car step falls below a hundredth of its running value.
		Assert.True(CarStep() < moving / 100);
	}

	[Fact]
	public void BoxSpeedsUpAndSteers () {
		Game.FreshProfile();
		// The game's own WaypointSystem.main is saved before BuildBox replaces it.
		WaypointSystem game = WaypointSystem.main;
		Scene.BuildBox();
		WaypointSystem road = WaypointSystem.main;
		try {
			Game.Do("run 30");
			float first = road.target.position.z;
			Game.Do("run 30");
			// The gain in the second block must exceed twice the first. For example, if the target
			// is at z 1 after the first block, it must gain more than 2 in the second.
			Assert.True(road.target.position.z - first > 2 * first);
			Game.Do("hold Left 30");
			Assert.True(road.GetXPosition() > 0.55f);
		} finally {
			Object.Destroy(road.target.gameObject);
			Object.Destroy(road.gameObject);
			WaypointSystem.main = game;
		}
	}

	[Fact]
	public void SwipesLogStrikes () {
		Game.FreshProfile();
		// Each touch differs from the others in direction or length and logs a different strike,
		// and Trim drops the line ending.
		Assert.Equal("Men!", Game.Log("touch 500 300 500 400 5").Trim());
		Assert.Equal("Kote![Right]", Game.Log("touch 500 300 500 600 5").Trim());
		Assert.Equal("Tsuki!", Game.Log("touch 500 400 500 300 5").Trim());
		Assert.Equal("Do!", Game.Log("touch 500 300 800 300 5").Trim());
	}

	[Fact]
	public void CoinOnThePathIsCollected () {
		Player p = Game.NewRun();
		Game.Do("run 10");
		Coin coin = Scene.MakeCoin(p.transform.position.x, p.transform.position.z + 2);
		Game.Do("run 60");
		// The coin is destroyed and counted once in both Coins and EarnedCoins.
		Assert.True(!coin && Coins == 1 && UserProfile.main.Get("EarnedCoins") == 1);
	}

	[Fact]
	public void PowerUpEndFiresOnce () {
		Game.FreshProfile();
		Player p = Player.main;
		p.SetPowerUpMode("Magnet", 0.1f);
		// TurnOffPUEffect returns false before expiry, true once after it, and false after that.
		Assert.False(p.TurnOffPUEffect("Magnet"));
		Game.Do("run 10");
		Assert.True(p.TurnOffPUEffect("Magnet"));
		Assert.False(p.TurnOffPUEffect("Magnet"));
	}

	[Fact]
	public void PauseStopsTheRun () {
		Player p = Game.NewRun();
		Game.Do("run 30");
		float d = p.GetDistance(), t = SmartTime.time;
		Game.Do("pause on");
		Game.Do("run 30");
		// Exact equality holds because nothing advances while paused.
		Assert.True(p.GetDistance() == d && SmartTime.time == t);
		Game.Do("pause off");
		Game.Do("run 30");
		Assert.True(p.GetDistance() > d);
	}
}
