using UnityEngine;

/// <summary>
/// Takes the tutorial buttons' clicks. "DontBeSad" ends the tutorial.
/// </summary>
public class Tutorial : MonoBehaviour {
	
	public static Tutorial main;
	
	void Awake () {
		main = this;
	}
	
	public void OnClick (string key) {
		if (key == "DontBeSad") {
			UserProfile.main.SetItem("Tutorial", "Done");
		}
	}
}
