/*
 * Base for pooled objects: ResetInstance calls the overridable DoReset, and NowInvisible
 * deactivates the object.
 */
using UnityEngine;

public class Base_Entity : MonoBehaviour {

	public void ResetInstance(){
		DoReset ();
	}

	public virtual void DoReset(){
		
	}

	virtual public void NowInvisible(){
		gameObject.SetActive (false);
	}
}
