/*
 * Spawns a random number of cars under this object in two opposite lanes, then each frame scrolls
 * them along a looping stretch of road. Their speed follows how far the player advanced since the
 * last frame. Start shows one ramp and spaces the cars out; Update eases the speed and wraps each
 * car's position.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Traffic : MonoBehaviour {
	public Transform[] carModels;
	public Transform[] ramp;
	
	public int maxCount = 10;
	public int minCount = 2;
	public float velocityMultiplier = 1;
	public float roadLength = 10;
	
	private struct Car {
		public Transform car;
		public int track;
		public float offset;
	}
	private Dictionary<int, Car> cars = new Dictionary<int, Car>();

	private float progress;

	private float velocity;

	private float deltaDistance;

	void Start () {
		int index = Random.Range(0, ramp.Length);
		for (int c = 0; c < ramp.Length; c++)
			ramp[c].gameObject.SetActive(c == index);
		// Integer Random.Range excludes maxCount, so the count runs from minCount to maxCount - 1.
		int count = Random.Range(minCount, maxCount);
		for (int c = 0; c < count; c++) {
			Car car = new Car();
			car.car = (Transform)Instantiate(carModels[Random.Range(0, carModels.Length)]);
			car.car.parent = transform;
			car.track = Random.value < 0.5f ? -1 : 1;
			car.offset = Random.Range(0, 3.0f);
			// Offsets accumulate, so each car sits at least one unit behind the previous one.
			if (cars.ContainsKey(c - 1))
				car.offset += cars[c - 1].offset + 1.0f;
			cars.Add(c, car);
		}
		deltaDistance = Player.main.GetDistance();
		progress = 0;
	}

	void Update () {
		// Here deltaDistance still holds last frame's distance, so this yields this frame's
		// advance.
		deltaDistance = Player.main.GetDistance() - deltaDistance;	
		
		// Eases toward the runner's progress, between 0 and 2.
		velocity = Mathf.Clamp(velocity + (deltaDistance * velocityMultiplier - velocity) * SmartTime.deltaTime, 0, 2.0f);
		deltaDistance = Player.main.GetDistance();

		progress -= velocity * SmartTime.deltaTime;
		foreach (Car car in cars.Values) {
			// Repeat wraps into [0, roadLength) and the shift centres it: roadLength 10 and
			// progress - offset of -3 give 7 - 5 = 2.
			car.car.position = transform.position - transform.rotation * Vector3.forward * (Mathf.Repeat(progress - car.offset, roadLength) - roadLength / 2.0f) * car.track;
			car.car.position -= transform.rotation * Vector3.right * 0.37f * car.track;
			car.car.rotation = transform.rotation;
			// Cars in lane -1 are turned to face the opposite way.
			if (car.track == -1) car.car.Rotate(0, 180, 0);
		}
	}
}
