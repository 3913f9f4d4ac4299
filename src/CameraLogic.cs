/*
 * Moves the camera between five preset poses, each a Transform whose localScale.x holds that
 * pose's field of view. SetNewTarget copies the current pose into tracker and restarts the clock.
 * LateUpdate then blends from tracker to the new target over one second of SmartTime through
 * targetTrans. It smooths the result, adds a roll from device tilt and adds a timed tremor.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour {
	
	public static CameraLogic main;
	
	public enum CameraTarget { Silent, Acceleration, Jump, Dead, Fly };
	public AnimationCurve tiltRotationCurve;
	public AnimationCurve tremor;
	public float tremorDelay;
	private float tremorStart = -999;
	public float tiltInputMax = 0.5f;
	public AnimationCurve targetTrans;
	
	public Transform tSilent;
	public Transform tAcceleration;
	public Transform tJump;
	public Transform tDead;
	public Transform tFly;
	
	public Transform tracker;
	
	public GameObject staticScene;
	
	private Vector3 position;
	private Quaternion rotation;
	private float fov;
	
	public CameraTarget currentTarget;
	private Transform lastTarget;
	private Transform newTarget;
	private float actionTime;
	
	void Awake () {
		main = this;
	}
	
	void Start () {
		newTarget = tSilent;
		lastTarget = tSilent;
	}
	
	void LateUpdate () {
		camera.enabled = !staticScene.activeSelf;
		// The clamp limits the blend to one second; 0.5 s after a switch the curve is evaluated at
		// 0.5.
		position = Vector3.Lerp(tracker.position, newTarget.position, targetTrans.Evaluate(Mathf.Clamp01(SmartTime.time - actionTime)));
		rotation = Quaternion.Lerp(tracker.rotation, newTarget.rotation, targetTrans.Evaluate(Mathf.Clamp01(SmartTime.time - actionTime)));
		// Rolls about the view axis by up to 90 degrees times the tilt curve, opposite in sign to
		// the sideways tilt.
		rotation = Quaternion.AngleAxis(-Mathf.Sign(Input.acceleration.x) * tiltRotationCurve.Evaluate(Mathf.Abs(Input.acceleration.x)) * 90, camera.transform.forward) * rotation;
		fov = Mathf.Lerp(tracker.localScale.x, newTarget.localScale.x, targetTrans.Evaluate(Mathf.Clamp01(SmartTime.time - actionTime)));
		transform.position += (position - transform.position) * SmartTime.deltaTime * 5f;
		// While tilt is outside ±tiltInputMax, the rotation keeps its last value.
		if (Input.acceleration.x >= -tiltInputMax && Input.acceleration.x <= tiltInputMax) {
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, SmartTime.deltaTime * 10f);
		}
		camera.fieldOfView = fov;
		// Jitters only for tremorDelay seconds after Tremor; a start of -999 keeps it off.
		if (tremorStart + tremorDelay > SmartTime.time) {
			transform.position += new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f)) * tremor.Evaluate(SmartTime.time - tremorStart) * SmartTime.deltaTime;
		}
	}
	
	public void Tremor () {
		tremorStart = SmartTime.time;
	}
	
	public void SetNewTarget (CameraTarget t) {
		// Repeated requests for the current target are ignored, so the blend is not restarted.
		if (t == currentTarget) return;
		tracker.position = transform.position;
		tracker.rotation = transform.rotation;
		// Stores the current field of view in the tracker's scale, so the FOV blend starts from
		// it.
		tracker.localScale = Vector3.one * fov;
		currentTarget = t;
		actionTime = SmartTime.time;
		lastTarget = newTarget;
		switch (t) {
			case CameraTarget.Acceleration : { newTarget = tAcceleration; break; }
			case CameraTarget.Silent : { newTarget = tSilent; break; }
			case CameraTarget.Jump : { newTarget = tJump; break; }
			case CameraTarget.Dead : { newTarget = tDead; break; }
			case CameraTarget.Fly : { newTarget = tFly; break; }
		}
	}
	
	public void Restart () {
		currentTarget = CameraTarget.Silent;
		position = tSilent.position;
		rotation = tSilent.rotation;
		fov = tSilent.localScale.x;
		tracker.position = position;
		tracker.rotation = rotation;
		transform.position = position;
		transform.rotation = rotation;
		camera.fieldOfView = fov;
		// With -999 the clamp yields 1, so the blend starts already finished.
		actionTime = -999;
		tremorStart = -999;
		CameraOperator.main.Restart();
		// Start points both newTarget and lastTarget back at tSilent.
		Start();
	}
}
