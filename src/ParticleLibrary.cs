/*
 * Shared emitters for cloud and pickup particles: each call moves the system to the position and
 * emits a burst of 20 particles unless told otherwise.
 */
using UnityEngine;

public class ParticleLibrary : MonoBehaviour {
	public static ParticleLibrary _instance;
	public ParticleSystem particle_clouds;
	public ParticleSystem particle_pickup;

	void Awake() {
		_instance = this;
	}

	public static void EmitClouds(Vector2 pos, int amount = 20){
		_instance.particle_clouds.gameObject.transform.position = pos;
		_instance.particle_clouds.Emit (amount);
	}

	public static void EmitPickup(Vector2 pos, int amount = 20){
		_instance.particle_pickup.gameObject.transform.position = pos;
		_instance.particle_pickup.Emit (amount);
	}
}
