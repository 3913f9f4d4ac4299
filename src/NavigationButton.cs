using UnityEngine;

/// <summary>
/// A button that opens a page among the children of "UI Root". The static menu scene shows on
/// every page but the run's own, and going from it to the HUD starts a new run.
/// </summary>
public class NavigationButton : MonoBehaviour {
	
	public string page;
	
	void OnClick () {
		PageFunction(page);
	}
	
	public static void PageFunction (string page) {
		bool fromStaticScene = CameraLogic.main.staticScene.activeSelf;
		foreach (Transform t in GameObject.Find("UI Root").transform) {
			t.gameObject.SetActive(t.name == page);
		}
		CameraLogic.main.staticScene.SetActive(page != "HUD" && page != "TimerOfLife");
		if (fromStaticScene && page == "HUD") {
			Player.main.Restart();
			CameraLogic.main.Restart();
			// After Restart, which clears the perk flags.
			PerkItem.CheckOutAllItem();
		}
		PerkItem.UpdateAllItem();
		UISystem.main.UpdateCoinsCount();
	}
}
