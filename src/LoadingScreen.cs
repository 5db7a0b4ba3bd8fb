using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Set this before loading the loading screen; it defaults to the game scene.
	/// </summary>
	public static string levelToLoad = "Game_Scene";

	AsyncOperation async = null;
	AsyncOperation async_unload = null;

	public UIProgressBar progressBar;

	// Use this for initialization
	void Start () {
		// Unused assets are freed before the next scene starts loading, which keeps peak memory
		// lower during the switch.
		StopAllCoroutines();

		StartCoroutine(UnloadUnusedAssets());
	}

	IEnumerator UnloadUnusedAssets(){
		async_unload = Resources.UnloadUnusedAssets();

		while(!async_unload.isDone) {
			yield return async_unload;
		}

		Debug.Log("Unload Complete!");
		StartLoadCoroutine();
	}

	void StartLoadCoroutine(){
		StartCoroutine("LoadLevel");
	}

	IEnumerator LoadLevel (){

		Debug.Log("Game Level Starting Pre-Load");
		async = Application.LoadLevelAsync(levelToLoad);

		// With activation allowed, progress runs up to isDone and the new scene replaces this one
		// as soon as it is ready; the bar follows it each frame.
		async.allowSceneActivation = true;

		while (!async.isDone) {
			progressBar.value = (async.progress);
			yield return null;
		}

		Debug.Log("Game Level Pre-load Complete");
	}

}
