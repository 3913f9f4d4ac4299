/*
 * Sorts a first-finger swipe into named strikes and logs each one. Began stores where and when the
 * touch started, and Ended measures the distance and time since then.
 */
using UnityEngine;

public class Test : MonoBehaviour 
{
	private float startTime;
	private Vector2 startPosAttack;
	
	public float longSwipeX = 200;
	public float shortSwipeX = 50;
	public float longSwipeY = 200;
	public float shortSwipeY = 50;
	private float minSwipeDist = 20;
	private float maxSwipeTime = 20;
	
	void Update()
    {
		if (Input.touchCount > 0)
		{
			var touch = Input.touches[0];
			
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPosAttack = touch.position;
				startTime = Time.time;
				break;
				
			case TouchPhase.Ended:
				var swipeTime = Time.time - startTime;
				var swipeDist = (touch.position - startPosAttack).magnitude;
				
				// Time.time is in seconds, so only swipes shorter than 20 seconds that travel over
				// 20 pixels are classified.
				if((swipeTime < maxSwipeTime) && (swipeDist > minSwipeDist))
				{
					var distX = Mathf.Abs (touch.position.x - startPosAttack.x);
					var signY = Mathf.Sign(touch.position.y - startPosAttack.y);
					var distY = Mathf.Abs (touch.position.y - startPosAttack.y);
					// Each strike check needs a different direction or length band, so at most one
					// message logs per swipe. For example, moving 120 up and 30 across logs
					// "Men!".
					if (signY > 0 && distY >= shortSwipeY && distY < longSwipeY && distY > distX)
						Debug.Log ("Men!");
					if (signY > 0 && distY >= longSwipeY && distY > distX)
					{
						// A touch ending on the right half of the screen logs the Left variant.
						if (touch.position.x > Screen.width / 2)
							Debug.Log("Kote![Left]");
						else
							Debug.Log ("Kote![Right]");
					}
					if (signY < 0 && distY >= shortSwipeY && distY < longSwipeY && distY > distX)
						Debug.Log ("Tsuki!");
					if (distX > shortSwipeX && distX > distY)
						Debug.Log ("Do!");
				}
				break;
			}
		}
	}
}
