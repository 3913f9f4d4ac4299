using UnityEngine;

/// <summary>
/// Plays the one-shot effects through its AudioSource.
/// </summary>
public class MasterAudio : MonoBehaviour {
	
	public static MasterAudio main;
	public AudioClip miss;
	public AudioClip barrierCrush;
	public AudioClip gameOver;
	
	void Awake () {
		main = this;
	}
}
