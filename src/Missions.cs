using UnityEngine;

/// <summary>
/// Missions, each a profile counter with a goal. A mission is marked done once its counter
/// reaches the goal, and stays done.
/// </summary>
public class Missions : MonoBehaviour {
	
	public static Missions main;
	public Mission[] missions;
	[System.Serializable]
	public struct Mission {
		public string counter;
		public int goal;
		public UILabel label;
	}
	
	void Awake () {
		main = this;
	}
	
	public void UpdateInfo () {
		foreach (Mission m in missions) {
			int value = UserProfile.main.Get(m.counter);
			if (value >= m.goal) {
				UserProfile.main.SetItem("Mission " + m.counter, "Done");
			}
			if (UserProfile.main.GetItem("Mission " + m.counter) == "Done") {
				m.label.text = m.counter + ": done";
			} else {
				m.label.text = m.counter + ": " + value + "/" + m.goal;
			}
		}
	}
}
