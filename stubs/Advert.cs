// Stand-in for the ad service: it shows nothing and pays nothing, and only logs that an ad was asked for.
using UnityEngine;

public class Advert : MonoBehaviour {
	void DisplayAdvert () {
		Debug.Log("Advert: an ad is shown");
	}
}
