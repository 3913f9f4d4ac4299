using UnityEngine;

/// <summary>
/// The HUD bar of one power-up: it runs down from full to empty over the power-up's time.
/// </summary>
public class PowerUpProgress : MonoBehaviour {
	
	public string powerUp;
	public UISprite bar;
	private float startTime;
	private float duration;
	
	public static void ShowTimer (string powerUp, float seconds) {
		foreach (PowerUpProgress p in FindObjectsOfType<PowerUpProgress>()) {
			if (p.powerUp == powerUp) {
				p.startTime = SmartTime.time;
				p.duration = seconds;
				p.bar.fillAmount = 1;
				p.bar.gameObject.SetActive(true);
			}
		}
	}
	
	void Update () {
		if (bar.gameObject.activeSelf) {
			bar.fillAmount = 1f - (SmartTime.time - startTime) / duration;
			if (bar.fillAmount <= 0) {
				bar.gameObject.SetActive(false);
			}
		}
	}
}
