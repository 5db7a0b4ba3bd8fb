/*
 * Plays an optional tween on this object and bursts particles at its position; Awake sets the
 * tween to restart from the beginning on each play.
 */
using UnityEngine;

public class EffectPlayer : MonoBehaviour
{
	[Header("Tween Effects")]
	private UIPlayTween _tweener;

	[Header("Particles")]
	public ParticleSystem _particles;
	public int particleAmount = 20;

	void Awake(){
		_tweener = GetComponent<UIPlayTween>();

		if (_tweener) {
			_tweener.resetOnPlay = true;
		}
	}

	public void PlayEffects(){
		if (_tweener) {
			_tweener.Play (true);
		}

		if (_particles) {
			_particles.transform.position = transform.position;
			_particles.Emit (particleAmount);
		}
	}
}
