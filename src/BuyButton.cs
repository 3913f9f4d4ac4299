/*
 * Forwards a click as an OnClick message carrying name, to target if set, otherwise to the parent.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour {
	
	public Transform target;
	public string name = "Buy";
	
	void OnClick () {
		if (target) {
			target.SendMessage("OnClick", name, SendMessageOptions.DontRequireReceiver);
		} else {
			transform.parent.SendMessage("OnClick", name, SendMessageOptions.DontRequireReceiver);
		}
	}
}
