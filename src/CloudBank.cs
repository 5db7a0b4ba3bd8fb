/*
 * Keeps per-sprite cloud settings in a CloudAsset. GetCloudSettings picks a random entry within
 * the current stage's difficulty range. UpdateBank replaces the entry with the same sprite.
 * GetInstanceFromSprite returns an existing entry or creates one. The editing methods find the
 * instance with FindObjectOfType when Awake has not run.
 */
using UnityEngine;

public class CloudBank : MonoBehaviour {
	public static CloudBank _instance;
	public CloudAsset cloudsSetup;

	void Awake () {
		_instance = this;
	}

	public static CloudInstances GetCloudSettings(){
		// Lerps between cloudRangeMin and cloudRangeMax by a random 0..1 value and rounds. With a
		// range of 2..5 and a value of 0.4 this gives 3.2, so index 3; both bounds must be valid
		// indices.
		int id = Mathf.RoundToInt(Mathf.Lerp (LevelManager.GetCurrentStage().difficultyData.cloudRangeMin, LevelManager.GetCurrentStage().difficultyData.cloudRangeMax, Random.value));

		return _instance.cloudsSetup.clouds [id];
	}

	public static void UpdateBank(CloudInstances update){
		int i = 0;
		bool foundInstance = false;

		if (!_instance) {
			CheckForInstance();
		}

		// An empty list takes the update as its first entry; otherwise an update whose sprite has
		// no entry is dropped.
		if (_instance.cloudsSetup.clouds.Count == 0) {
			_instance.cloudsSetup.clouds.Add (update);
			return;
		}

		foreach (CloudInstances cloud in _instance.cloudsSetup.clouds) {
			if (cloud.cloudSprite == update.cloudSprite) {
				foundInstance = true;
				break;
			}

			i++;
		}


		// i stops at the matching entry because of the break, so only that slot is overwritten.
		if (foundInstance) {
			_instance.cloudsSetup.clouds [i] = update;
		}

		Debug.Log ("Updated");
	}

	public static CloudInstances GetInstanceFromSprite(Sprite sprite){
		int i = 0;

		if (!_instance) {
			CheckForInstance();
		}

		//Check in clouds to see if it exists
		if (_instance.cloudsSetup.clouds.Count > 0) {
			foreach (CloudInstances inst in _instance.cloudsSetup.clouds) {
				if (inst.cloudSprite == sprite) {
					return _instance.cloudsSetup.clouds [i];
				}
				i++;
			}
		}

		//If isn't found, it will create a new instance and return the default scales
		CloudInstances newInstance = new CloudInstances ();

		newInstance.cloudSprite = sprite;
		newInstance.faceScale = Vector2.one;
		newInstance.size = Vector2.one;

		// The default entry is stored, so later lookups for this sprite return it instead of
		// creating another.
		_instance.cloudsSetup.clouds.Add (newInstance);
		return newInstance;
	}

	//Check for instance if null
	public static void CheckForInstance(){
		_instance = FindObjectOfType<CloudBank>();
	}
}
