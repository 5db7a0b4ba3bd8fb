/*
 * On start, centres the attached UICenterOnChild on startingObject, skipping if either is missing.
 */
using UnityEngine;

public class CenteredStagingObject : MonoBehaviour {
	public Transform startingObject;

	void Start(){
		//Get element to launch off
		UICenterOnChild center = GetComponent<UICenterOnChild>();
		if (center && startingObject) {
			center.CenterOn(startingObject);
		}
	}
}
