/*
 * Keeps this object on the player and turns it toward the waypoint orientation at up to 100
 * degrees per second; Restart snaps both at once.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour {
	
	public static CameraOperator main;
	
	void Awake () {
		main = this;
	}
	
	void LateUpdate () {
		transform.position = Player.main.transform.position;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, WaypointSystem.main.GetOrientation(), SmartTime.deltaTime * 100f);
	}
	
	public void Restart () {
		transform.position = Player.main.transform.position;
		transform.rotation = WaypointSystem.main.GetOrientation();
	}
}
