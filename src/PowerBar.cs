/*
 * Tracks a power value from 0 to maxPower and eases a UI fill bar toward it. An ability bar drains
 * while abilities run and turns them off when empty. A crystal bar, once its displayed fill is
 * full, grants one crystal and resets to zero.
 */
using UnityEngine;

public class PowerBar : MonoBehaviour 
{
	public float maxPower = 10;
	public float currentPower;
	public float powerDrainRate = 1;
	public float pickupPower = 0.25f;
	private static float powerSmooth = 0.5f;

	private bool isActive;

	public bool isAbilityPower;
	public bool providesCrystal;

	public UISprite powerBar;
	public TweenColor powerBarColor;

	public ParticleSystem fullParticles;
	public TweenScale tweenScale;
	public IconColorFade iconColorFade;

	[Header("Audio")]
	public AudioClip fullClip;
	private AudioSource _audio;

	void Awake() {
		_audio = GetComponent<AudioSource>();
	}
    public void OnFullyCharged() {
        if(providesCrystal) {
			currentPower = 0;
			Unibiller.CreditBalance("Cloud Crystals", 1);

			fullParticles.Emit(30);
			tweenScale.PlayForward();

			if(_audio) {
				_audio.PlayOneShot(fullClip);
			}
		}
    }

	public void ResetPower() {
		currentPower = 0;
	}

	public void AddPower(float value = 1) {
		currentPower = Mathf.Clamp(currentPower + value, 0, maxPower);
	}

	void Update() {
		if(LevelManager.isStagingArea)
			return;

		// Uses the smoothed fill, not currentPower, so the reward waits until the bar visibly
		// catches up.
		if(powerBar.fillAmount > 0.99f) {
			OnFullyCharged();
		}

		if(isAbilityPower) {
			if(currentPower <= 0) {
                AbilityManager.DeactivateAbilities();
			}

			if(!GameController.isPaused && Character.IsRunning && AbilityManager.isActivated)
            {
				// Drains one unit per second, so maxPower 10 lasts ten seconds of running.
				currentPower -= Time.deltaTime;

			}
		}

		// The clamp makes the bar close at least 10% of the gap per frame: 0.5 × 0.016 gives
		// 0.008, raised to 0.1.
		UpdatePowerBar(Mathf.Lerp(powerBar.fillAmount, currentPower / maxPower, Mathf.Clamp(powerSmooth * Time.deltaTime, 0.1f, 1)));
	}

	

	void UpdatePowerBar(float target) {
		powerBar.fillAmount = target;

		if(iconColorFade) {
			iconColorFade.SetColor(target);
		}
	}
}
