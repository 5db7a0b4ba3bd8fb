/*
 * Keeps this object at the character's x each frame, with y held at 0.
 */
using UnityEngine;

public class StagingCollider : MonoBehaviour 
{
	private Transform target;
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	void Start () 
	{
		target = Character._instance.transform;
	}
	
	void Update () 
	{
		_transform.position = new Vector2(target.position.x, 0);
	}
}
