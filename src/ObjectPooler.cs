/*
 * Keeps copies of one prefab. Start fills the pool to startingAmount inactive instances.
 * GetPooledInstance reactivates and resets the first inactive one, or makes a new one.
 * DisableAllPooledObjects deactivates them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {
	public GameObject pooledObject;									
	public int startingAmount = 5;
	public List<GameObject> objectPool;
	public bool attachToParent;

	void Awake(){
		if (objectPool.Count <= 0) {
			objectPool = new List<GameObject> ();
		}
	}

	void Start(){
		for (int i = 0; i < startingAmount; i ++){
			// Entries already in the list count toward startingAmount; only the shortfall is
			// instantiated.
			if (i >= objectPool.Count) {
				GameObject go = CreateNewInstance();
				go.SetActive (false);
			} else {
				if (!attachToParent) {
					objectPool[i].transform.SetParent(null);
				}
			}
		}
	}

	public GameObject GetPooledInstance(){
		foreach (GameObject pObj in objectPool){
			if (!pObj.activeInHierarchy){
				pObj.SetActive(true);
				
				// The reset is sent after activation; objects without a ResetInstance receiver are
				// accepted.
				pObj.SendMessage("ResetInstance", SendMessageOptions.DontRequireReceiver);

				return pObj;
			}
		}

		// With no inactive instance, the pool grows instead of failing.
		return CreateNewInstance ();
	}

	GameObject CreateNewInstance(){
		GameObject pObj = (GameObject) Instantiate (pooledObject, Vector2.zero, Quaternion.identity);
		objectPool.Add (pObj);

		Base_Entity entity = pObj.GetComponent<Base_Entity> ();
		if (entity) {
			entity.ResetInstance();
		}

		if (attachToParent) {
			// New instances stay at the scene root unless attachToParent is set.
			pObj.transform.SetParent (this.transform);
		}

		return pObj;
	}

	public void DisableAllPooledObjects(){
		foreach (GameObject pObj in objectPool){
			pObj.SetActive(false);
		}
	}
}
