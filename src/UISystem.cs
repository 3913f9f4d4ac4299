/*
 * Writes values into the menu labels through the static main set in Awake; only UpdateCoinsCount
 * reads the saved profile itself, while the other setters show what their callers pass.
 */
using UnityEngine;

/// <summary>
/// The labels of the menus: coins, the perk menu's cost and the game-over page.
/// </summary>
public class UISystem : MonoBehaviour {
	
	public static UISystem main;
	public UILabel coinsLabel;
	public UILabel perkCostLabel;
	public UILabel coinsEarnedLabel;
	public UILabel coinsBonusLabel;
	public UILabel scoreLabel;
	public GameObject medal;
	
	void Awake () {
		main = this;
	}
	
	public void UpdateCoinsCount () {
		// An unset "Coins" key reads as 0, so the label then shows "0".
		coinsLabel.text = UserProfile.main.Get("Coins").ToString();
	}
	
	public void UpdatePerkCostPM (int cost) {
		perkCostLabel.text = cost.ToString();
	}
	
	public void UpdateCoinsEarnedGO (int earned, int bonus) {
		coinsEarnedLabel.text = earned.ToString();
		// A bonus of 3 shows as "+3".
		coinsBonusLabel.text = "+" + bonus;
	}
	
	public void UpdateScoreGO (int score) {
		scoreLabel.text = score.ToString();
	}
	
	public void ShowMedalGO (bool show) {
		medal.SetActive(show);
	}
}
