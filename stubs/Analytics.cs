// Stand-in for the analytics service: it sends nothing and only logs the event.
using UnityEngine;

public class Analytics : MonoBehaviour {
	public void Monetization (string message) {
		Debug.Log("Analytics: " + message);
	}
}
