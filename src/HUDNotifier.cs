using UnityEngine;

/// <summary>
/// Shows a notice on the HUD for a few seconds of game time.
/// </summary>
public class HUDNotifier : MonoBehaviour {
	
	public static HUDNotifier main;
	public UILabel label;
	public float showTime = 2f;
	private float hideTime = -999;
	
	void Awake () {
		main = this;
	}
	
	void Update () {
		if (label.gameObject.activeSelf && SmartTime.time > hideTime) {
			label.gameObject.SetActive(false);
		}
	}
	
	public void Show (string text) {
		label.text = text;
		label.gameObject.SetActive(true);
		hideTime = SmartTime.time + showTime;
	}
}
