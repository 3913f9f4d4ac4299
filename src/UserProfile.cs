using UnityEngine;

/// <summary>
/// The saved profile on PlayerPrefs: numbers by key, and items (strings) where "None" means unset.
/// </summary>
public class UserProfile : MonoBehaviour {
	
	public static UserProfile main;
	public string defaultPlayer = "Lydia";
	
	void Awake () {
		main = this;
		if (GetItem("Player") == "None") {
			SetItem("Player", defaultPlayer);
			SetItem("Player Can Boost", "true");
		}
	}
	
	public int Get (string key) {
		return PlayerPrefs.GetInt(key, 0);
	}
	
	public void Set (string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}
	
	/// <summary>
	/// Coins taken away are booked as spent in "SpendedCoins".
	/// </summary>
	public void AddTo (string key, int value) {
		Set(key, Get(key) + value);
		if (key == "Coins" && value < 0) {
			AddTo("SpendedCoins", -value);
		}
	}
	
	public string GetItem (string key) {
		return PlayerPrefs.GetString(key, "None");
	}
	
	public void SetItem (string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
	
	public string GetPlayerName () {
		return GetItem("Player");
	}
}
