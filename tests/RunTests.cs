/*
 * Drives whole runs through the Game command helpers and checks the runner, score, camera, HUD and
 * profile after each scripted step. The tests are order-dependent in the same way: distance or
 * score is snapshotted before an action, and the action's effect is then asserted as a difference.
 * Player.PlayerDeaths is static, so the advert test zeroes it before counting deaths.
 */
using UnityEngine;
using Xunit;

public class RunTests {
	/// <summary>
	/// Uses activeInHierarchy, so an object under an inactive parent counts as not shown.
	/// </summary>
	static bool Shown (string path) { return Program.Find(path).gameObject.activeInHierarchy; }

	[Fact]
	public void RunSteersAndTurnsWithTheRoad () {
		Player p = Game.NewRun();
		// This is one of the settings that BarrierSurvivalForEachCause shows keeps the runner
		// alive at a barrier. It lets the long run below reach the turn.
		Game.Do("set Tutorial=Stage 3");
		Game.Do("run 60");
		Assert.True(p.GetVelocity() > 4 && p.GetDistance() > 10);
		// Distance is five times the forward z, and the score equals the distance while no bonus
		// is active. The third argument is the precision in decimal places.
		Assert.Equal(p.transform.position.z * 5, p.GetDistance(), 1);
		Assert.Equal(p.GetDistance(), Score.main.Get(), 1);
		Game.Do("hold Left 20");
		// Left pushes GetXPosition above 0.55, and a Right hold twice as long takes it below 0.45,
		// so the two keys move it in opposite directions.
		Assert.True(WaypointSystem.main.GetXPosition() > 0.55f);
		Game.Do("hold Right 40");
		Assert.True(WaypointSystem.main.GetXPosition() < 0.45f);
		Game.Do("run 450");
		// By now the road has turned, and both the runner and the camera operator face +x.
		Assert.True(p.transform.position.x > 5 && p.transform.forward.x > 0.99f);
		Assert.True(Program.Find("Camera Operator").forward.x > 0.99f);
	}

	[Fact]
	public void BoostWhileHeldJumpOnReleaseAndWaitForTheCooldown () {
		Player p = Game.NewRun();
		Game.Do("run 30");
		// Jump is held through Input.held so the camera can be checked while the key is still
		// down. Holding gives the Acceleration shot, and only the release starts the jump.
		Input.held.Add("Jump");
		Program.Run(10);
		Assert.Equal(CameraLogic.CameraTarget.Acceleration, CameraLogic.main.currentTarget);
		Input.held.Remove("Jump");
		Program.Run(1);
		Assert.Equal(CameraLogic.CameraTarget.Jump, CameraLogic.main.currentTarget);
		Game.Do("run 15");
		Assert.True(p.transform.position.y > 0.15f);
		Game.Do("run 30");
		Game.Do("hold Jump 2");
		Assert.Equal(1, UserProfile.main.Get("Jump Times"));
		Game.Do("run 20");
		Game.Do("hold Jump 2");
		Assert.Equal(2, UserProfile.main.Get("Jump Times"));
	}

	[Fact]
	public void PowerUpsShowLastAndTakeEffect () {
		Player p = Game.NewRun("Pinky");
		Game.Do("run 10");
		// Both values are snapshotted so that only the gain made under the power-up is compared.
		// For example, 12 more distance must give 24 more score.
		float distance = p.GetDistance(), score = Score.main.Get();
		Game.Do("powerup DoubleMultiplier 5");
		Assert.Equal("Double Multiplier!", HUDNotifier.main.label.text);
		Game.Do("run 30");
		Assert.Equal(2 * (p.GetDistance() - distance), Score.main.Get() - score, 1);
		Game.Do("powerup Magnet 5");
		// The coin sits at x 0.45, off the runner's line. A destroyed Unity object compares false,
		// so the assertion shows the magnet pulled it in.
		Coin beside = Scene.MakeCoin(0.45f, p.transform.position.z + 2);
		Game.Do("run 30");
		Assert.False(beside);
		Game.Do("set Rocket=2");
		Game.Do("powerup Rocket 5");
		Assert.True(Shown("UI Root/HUD/Rocket/Bar") && p.animator.GetBool("Fly"));
		// (5 + 2 × 1.5) × Pinky's 1.2 = 9.6 seconds, through both barriers.
		Game.Do("run 570");
		// The runner is still flying, flashing and alive past both barriers, and ten steps later
		// the rocket, the fly animation and the bar are all gone.
		Assert.True(p.IsPUActive("Rocket") && InvulnerabilityFlash.flash && !p.dead);
		Assert.Equal(CameraLogic.CameraTarget.Fly, CameraLogic.main.currentTarget);
		Game.Do("run 10");
		Assert.False(p.IsPUActive("Rocket") || p.animator.GetBool("Fly") || Shown("UI Root/HUD/Rocket/Bar"));
	}

	[Fact]
	public void BarrierKillsUnlessSecondChanceWhichIsSpent () {
		Player p = Game.NewRun();
		// Log returns what the command wrote, so the sound can be checked.
		string log = Game.Log("run 300");
		Assert.Contains("Sound: Whoosh", log);
		Assert.True(p.dead);
		Assert.Equal(CameraLogic.CameraTarget.Dead, CameraLogic.main.currentTarget);
		// A plain death opens TimerOfLife, not GameOver.
		Assert.Equal("TimerOfLife", Game.Page());

		Game.FreshProfile();
		Game.Do("set Coins=100");
		Game.Do("click Menu/Shop");
		Game.Do("click Shop/Second Chance/Equip");
		Game.Do("click Shop/Back");
		Game.Do("click Menu/Play");
		Assert.True(p.secondChancePerk);
		Game.Do("run 300");
		// The barrier spends the perk, and the death becomes a crush counted once in each barrier
		// statistic.
		Assert.False(p.dead || p.secondChancePerk);
		Assert.Equal("Second Chance!", HUDNotifier.main.label.text);
		Assert.Equal(1, UserProfile.main.Get("Barriers Crushed"));
		Assert.Equal(1, UserProfile.main.Get("Dodged Barriers"));
		// 30 for the crushed barrier and 10 for its trigger.
		Assert.Equal(40, Score.main.Get() - p.GetDistance(), 1);
	}

	[Fact]
	public void ReviveReturnsToTheRunWithThreeSecondsOfInvulnerability () {
		Player p = Game.NewRun();
		Game.Do("run 300");
		Game.Do("revive");
		Assert.False(p.dead);
		Assert.Equal("HUD", Game.Page());
		// Reviving returns to the HUD with the Silent camera.
		Assert.Equal(CameraLogic.CameraTarget.Silent, CameraLogic.main.currentTarget);
		Game.Do("run 170");
		// The flash is still on after 170 steps and off 20 later, so the invulnerability ends
		// between them.
		Assert.True(InvulnerabilityFlash.flash && p.GetDistance() > 250);
		Game.Do("run 20");
		Assert.False(InvulnerabilityFlash.flash);
	}

	[Fact]
	public void GameOverBooksTheRunAndShowsTheAdEveryThirdDeath () {
		Player p = Game.NewRun("Julia");
		// Zeroed because the count is static, and CanShowAdvert is set so that an advert is
		// possible at all.
		Player.PlayerDeaths = 0;
		p.CanShowAdvert = true;
		Game.Do("run 120");
		Game.Do("set EarnedCoins=50");
		Game.Do("set Jump Times In One Run=3");
		// These are floored to int because the profile books whole distance and score.
		int coins = UserProfile.main.Get("Coins"), distance = Mathf.FloorToInt(p.GetDistance()), score = Mathf.FloorToInt(Score.main.Get());
		Assert.DoesNotContain("Advert", Game.Log("giveup"));
		Assert.Equal("GameOver", Game.Page());
		Assert.Equal(distance, UserProfile.main.Get("TotalDistance"));
		Assert.Equal(distance, UserProfile.main.Get("BestDistance"));
		Assert.Equal(score, UserProfile.main.Get("BestScore"));
		Assert.True(Shown("UI Root/GameOver/Medal"));
		// Julia's 0.2 of the 50 coins earned.
		Assert.Equal(coins + 10, UserProfile.main.Get("Coins"));
		Assert.Equal("+10", UISystem.main.coinsBonusLabel.text);
		Assert.Equal("Jump Times In One Run: done", Program.Find("UI Root/GameOver/Mission 1").GetComponent<UILabel>().text);
		// The per-run counters are cleared once they have been booked.
		Assert.Equal(0, UserProfile.main.Get("EarnedCoins") + UserProfile.main.Get("Jump Times In One Run"));
		Assert.Contains("Advert", Game.Log("giveup", "giveup"));
		Assert.DoesNotContain("Advert", Game.Log("giveup", "giveup", "giveup"));
	}

	[Fact]
	public void NewRunRestartsAndAppliesPerksAndBonuses () {
		Game.FreshProfile("Lydia");
		Game.Do("set Coins=100");
		Game.Do("set Print=Discount Print");
		Game.Do("click Menu/Shop");
		Game.Do("click Shop/Fast Start/Equip");
		Game.Do("click Shop/Back");
		// Taken before Play so the checks prove that this same runner is reset to the origin with
		// zero distance and score.
		Player p = Player.main;
		Game.Do("click Menu/Play");
		Assert.Equal(Vector3.zero, p.transform.position);
		Assert.Equal(0, p.GetDistance() + Score.main.Get());
		Assert.Equal(CameraLogic.CameraTarget.Silent, CameraLogic.main.currentTarget);
		// This matches DiscountPrintLowersThePerkCost, where equipping from 80 coins leaves 5.
		Assert.Equal("75", UISystem.main.perkCostLabel.text);
		Assert.True(p.distanceBoostPerk);
		// The Fast Start item is consumed when the run starts, while its flag stays on until the
		// distance passes 1000.
		Assert.Equal("None", UserProfile.main.GetItem("Fast Start"));
		Game.Do("run 60");
		Assert.Equal(20, p.GetVelocity());
		// Lydia's multiplier bonus of 2 triples the score, crushed barriers aside.
		Assert.Equal(3 * p.GetDistance(), Score.main.Get(), 1);
		Game.Do("run 600");
		Assert.True(p.GetDistance() > 1000 && !p.distanceBoostPerk);
	}

	[Fact]
	public void BarrierSurvivalForEachCause () {
		// Each row gives a character and a step applied after 200 steps of running. A plain run
		// dies by step 300, so each row must leave the runner alive 100 steps later.
		string[][] causes = {
			new[] { "Skater", "powerup Rocket 10" },
			new[] { "Skater", "revive" },
			new[] { "Skater", "set Tutorial=Stage 3" },
			new[] { "Max", "seed 14" },
		};
		foreach (string[] cause in causes) {
			Player p = Game.NewRun(cause[0]);
			Game.Do("run 200");
			// This row seeds Random directly instead of sending a command.
			if (cause[1] == "seed 14") UnityEngine.Random.InitState(14); else Game.Do(cause[1]);
			Game.Do("run 100");
			Assert.False(p.dead, cause[1]);
		}
		// The label holds the notice from the last row, Max's seeded run.
		Assert.Equal("Lucky!", HUDNotifier.main.label.text);
		Player max = Game.NewRun("Max");
		Game.Do("run 200");
		// With seed 0 instead of 14, Max dies.
		UnityEngine.Random.InitState(0);
		Game.Do("run 100");
		Assert.True(max.dead);
		Game.Do("set Tutorial=Stage 4");
		Game.Do("giveup");
		// Ending a run at tutorial Stage 4 marks the tutorial Done.
		Assert.Equal("Done", UserProfile.main.GetItem("Tutorial"));
	}

	[Fact]
	public void TouchInTheDeadZoneCancelsTheJump () {
		Game.NewRun();
		Game.Do("run 30");
		// A touch inside the dead zone records no jump, and the near-identical touch elsewhere
		// records one.
		Game.Do("touch 1700 650 1710 700 5");
		Assert.Equal(0, UserProfile.main.Get("Jump Times"));
		Game.Do("touch 500 300 510 350 5");
		Assert.Equal(1, UserProfile.main.Get("Jump Times"));
	}

	[Fact]
	public void ScoreBonusesExpire () {
		// On the menu, where the runner stands still.
		Game.FreshProfile();
		// On the menu the distance stays zero, so the score comes only from Add, and bonus 1
		// doubles 10 to 20.
		Score.main.Restart();
		Score.main.AddBonus(1, 0.5f);
		Score.main.Add(10);
		Assert.Equal(20, Score.main.Get());
		Game.Do("pause on");
		Game.Do("run 40");
		Game.Do("pause off");
		Score.main.Add(10);
		Assert.Equal(40, Score.main.Get());
		// Forty paused steps did not use up the bonus, but 31 running steps do, so the last 10
		// adds only 10.
		Game.Do("run 31");
		Score.main.Add(10);
		Assert.Equal(50, Score.main.Get());
	}
}
