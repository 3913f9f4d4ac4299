/*
 * Picks one sound behaviour per component from logicName each frame. Skateboard and foot modes use
 * the bumped flag to detect the moment the object drops below a height threshold, so an impact
 * sound plays once per touchdown instead of every frame. Ambient loops fade in only while the
 * shared static enviroment equals this component's currentEnviroment. Music is paused and resumed
 * by the shared static mute flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioLogic : MonoBehaviour {
	
	public string logicName;
	public AudioClip[] sound;
	public static string enviroment;
	public string currentEnviroment;
	public static bool mute;
	public AnimationCurve volumeBySpeed;
	private static Dictionary<string, int> au;
	private bool bumped = true;
	
	void Update () {
		switch (logicName) {
			case "Skateboard" : { LogicSkateboard(); break; }
			case "Foot" : { LogicFoot(); break; }
			case "Enviroment" : { LogicEnviroment(); break; }
			case "Music" : { LogicMusic(); break; }
		}
	}
	
	void LogicSkateboard () {
		// Publishes the board height to the player every frame, whether or not it is touching
		// down.
		Player.main.skateboardHeight = transform.position.y;
		if (transform.position.y < 0.03f) {
			// Eases volume toward twice the speed curve's value at about 10 per second, so rolling
			// sound follows speed while grounded.
			audio.volume += (volumeBySpeed.Evaluate(Player.main.GetVelocity()) * 2f - audio.volume) * SmartTime.deltaTime * 10f;
			if (!bumped) {
				MasterAudio.main.audio.PlayOneShot(sound[0], 0.6f);
				audio.Play();
				bumped = true;
			}
		} else {
			// In the air the rolling volume eases toward zero at the same rate.
			audio.volume += (0 - audio.volume) * SmartTime.deltaTime * 10f;
			if (bumped) {
				bumped = false;
			}
		}
	}
	
	void LogicFoot () {
		if (transform.position.y < 0.015f) {
			if (!bumped) {
				// Picks a random clip from the whole array; an empty array would make the index
				// invalid.
				MasterAudio.main.audio.PlayOneShot(sound[Random.Range(0, sound.Length)], 0.4f);
				bumped = true;
			}
		} else {
			if (bumped) {
				bumped = false;
			}
		}
	}
	
	void LogicEnviroment () {
		// Fades by at most 1 per second, so fading out from 0.3 takes about 0.3 seconds before the
		// pause below.
		audio.volume = Mathf.MoveTowards(audio.volume, enviroment == currentEnviroment ? 0.3f : 0, Time.deltaTime);
		if (audio.volume == 0) {
			audio.Pause();
		}
		if (audio.volume > 0 && !audio.isPlaying) {
			audio.Play();
		}
	}
	
	void LogicMusic () {
		if (mute && audio.isPlaying) {
			audio.Pause();
		}
		if (!mute && !audio.isPlaying) {
			audio.Play();
		}
	}
	
}
