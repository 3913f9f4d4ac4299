using UnityEngine;

/// <summary>
/// A coin on the road. Touching the runner collects it; a magnet makes it fly to the runner.
/// </summary>
public class Coin : MonoBehaviour {
	
	public float magnetSpeed = 10f;
	private bool magnet;
	
	void MagnetMode (string kind) {
		if (kind == "Coin") {
			magnet = true;
		}
	}
	
	void Update () {
		if (magnet) {
			transform.position += (Player.main.transform.position - transform.position) * Mathf.Min(1f, SmartTime.deltaTime * magnetSpeed);
		}
	}
	
	void OnCollisionEnter (Collision c) {
		if (c.gameObject.GetComponent<Player>()) {
			// Booked at pickup; Player.Dead adds only the character's bonus share.
			UserProfile.main.AddTo("Coins", 1);
			UserProfile.main.AddTo("EarnedCoins", 1);
			Destroy(gameObject);
		}
	}
}
