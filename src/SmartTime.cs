using UnityEngine;

/// <summary>
/// The game clock: it stops while paused. The paused span is booked when pause is lifted, so the
/// time read does not depend on which script runs first in a frame.
/// </summary>
public static class SmartTime {
	private static bool paused;
	private static float pauseStart, pausedTotal;
	
	public static bool pause {
		get { return paused; }
		set {
			if (value == paused) return;
			if (value) {
				pauseStart = Time.time;
			} else {
				pausedTotal += Time.time - pauseStart;
			}
			paused = value;
		}
	}
	
	public static float deltaTime {
		get { return paused ? 0 : Time.deltaTime; }
	}
	
	public static float time {
		get { return (paused ? pauseStart : Time.time) - pausedTotal; }
	}
}
