using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run's score. Each bonus adds to the multiplier until its end time on SmartTime, and the
/// DoubleMultiplier power-up doubles the multiplier.
/// </summary>
public class Score : MonoBehaviour {
	
	public static Score main;
	private float score;
	private List<Vector2> bonuses = new List<Vector2>();
	
	void Awake () {
		main = this;
	}
	
	public void Add (float points) {
		float multiplier = 1;
		foreach (Vector2 b in bonuses) {
			if (b.y >= SmartTime.time) {
				multiplier += b.x;
			}
		}
		if (Player.main.IsPUActive("DoubleMultiplier")) {
			multiplier *= 2;
		}
		score += points * multiplier;
	}
	
	public void AddBonus (float bonus, float seconds) {
		bonuses.Add(new Vector2(bonus, SmartTime.time + seconds));
	}
	
	public float Get () {
		return score;
	}
	
	public void Restart () {
		score = 0;
		bonuses.Clear();
	}
}
