/*
 * Moves the object forward at a speed that grows every frame. It also slides the object sideways
 * toward a lateral position and turns it by the angle that WaypointSystem.main supplies.
 * GetAcceleration turns tilt or the Left/Right buttons into a steering value, and Update uses that
 * value to move xPosition.
 */
using UnityEngine;

public class BoxMovement : MonoBehaviour 
{
	private float velocity;
	private float xPosition = 0.5f;
	private float targetXPosition;

	private Vector3 lastPosition;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		velocity += 5 * SmartTime.deltaTime;
		transform.position += transform.forward * velocity * SmartTime.deltaTime;

		// Maps steering from -1..1 onto 1..0, so an acceleration of 0.2 gives a target of 0.4.
		targetXPosition = -GetAcceleration() / 2 + 0.5f;
		if (!SmartTime.pause)
		{
			// Here xPosition accumulates input rather than easing toward the target: at 1/3 and a
			// deltaTime of 0.02, it drops about 0.047 per frame.
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				xPosition -= SmartTime.deltaTime * 7 * GetAcceleration();
			}
			else
			{
				// Gaps of 0.05 or less leave xPosition unchanged.
				if (Mathf.Abs(targetXPosition - xPosition) > 0.05f)
				{
					xPosition += (targetXPosition - xPosition) * SmartTime.deltaTime * 7;
				}
			}
		}

		float delta = WaypointSystem.main.GetDeltaAngle();
		transform.Rotate(0, delta, 0);
		 
		// Pushes the object along its own right axis by the gap between the waypoint X and
		// xPosition. The factor is capped at 0.8; for example, deltaTime 0.02 and velocity 10 give
		// 0.5.
		transform.position += transform.rotation * Vector3.right * (WaypointSystem.main.GetXPosition() - xPosition) * Mathf.Min(0.8f, (SmartTime.deltaTime * 10 * velocity / 4));

		lastPosition = transform.position;
	}

	private float GetAcceleration()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
		case RuntimePlatform.BB10Player:
			return Mathf.Clamp(Input.acceleration.x * 5, -1, 1);
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.LinuxPlayer:
		case RuntimePlatform.FlashPlayer:
			if (Input.GetButton("Left"))
				return -1f/3;
			if (Input.GetButton("Right"))
				return 1f/3;
			return 0;
		default:
			return 0;
		}
	}
}
