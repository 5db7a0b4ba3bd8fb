/*
 * Follows the character at its starting offset, pinned to y 0, and tells any entity whose root
 * enters its trigger that it is now invisible.
 */
using UnityEngine;

public class OffscreenDeactivate : MonoBehaviour 
{
	private Transform _transform;
	
	Vector2 offset;
	
	void Awake()
	{
		_transform = transform;
	}
	
	void Start () 
	{
		offset = Character._instance.transform.position - transform.position;
	}
	
	void Update () 
	{
		// Offset is character minus self, so subtracting it keeps the starting gap.
		Vector2 targetPos = (Vector2)Character._transform.position - offset;
		targetPos.y = 0;
		
		_transform.position = targetPos;
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		Base_Entity entity = col.transform.root.GetComponent<Base_Entity>();
		if (entity)
		{
			entity.NowInvisible();
		}
	}
}
