using UnityEngine;

/// <summary>
/// The road: its centre line runs through the waypoints in order and it is one unit wide. The
/// segment is found from the runner's place, so a restart needs no reset.
/// </summary>
public class WaypointSystem : MonoBehaviour {
	
	public static WaypointSystem main;
	public Transform[] waypoints;
	public Transform target;
	
	void Awake () {
		main = this;
	}
	
	private Transform GetTarget () {
		return target ? target : Player.main.transform;
	}
	
	/// <summary>
	/// The segment moves on once the runner has passed its end, the line that halves the turn
	/// there; the last one goes on straight.
	/// </summary>
	private int GetSegment () {
		int i = 0;
		while (i < waypoints.Length - 2 && Vector3.Dot(GetTarget().position - waypoints[i + 1].position, GetDirection(i) + GetDirection(i + 1)) > 0) {
			i++;
		}
		return i;
	}
	
	private Vector3 GetDirection (int i) {
		Vector3 d = waypoints[i + 1].position - waypoints[i].position;
		d.y = 0;
		return d.normalized;
	}
	
	public Quaternion GetOrientation () {
		return Quaternion.LookRotation(GetDirection(GetSegment()));
	}
	
	/// <summary>
	/// The signed yaw in degrees that turns the runner's forward onto the road's direction.
	/// </summary>
	public float GetDeltaAngle () {
		Vector3 d = GetDirection(GetSegment());
		Vector3 f = GetTarget().forward;
		return Mathf.Repeat((Mathf.Atan2(d.x, d.z) - Mathf.Atan2(f.x, f.z)) * Mathf.Rad2Deg + 180f, 360f) - 180f;
	}
	
	/// <summary>
	/// 0.5 on the centre line, 1 at the left edge and 0 at the right.
	/// </summary>
	public float GetXPosition () {
		int i = GetSegment();
		Vector3 d = GetDirection(i);
		return 0.5f - Vector3.Dot(GetTarget().position - waypoints[i].position, new Vector3(d.z, 0, -d.x));
	}
}
