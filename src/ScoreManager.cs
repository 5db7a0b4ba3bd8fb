/*
 * Registers the last-awakened instance as _instance and holds no other state.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public static ScoreManager _instance;

	void Awake(){
		_instance = this;
	}

}
