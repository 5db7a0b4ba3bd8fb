using UnityEngine;

public class ScrollGrid : MonoBehaviour {
	Material _mat;

	Vector2 uvOffset;
	Vector2 newOffset = Vector2.zero;

	void Awake(){
		_mat = GetComponent<Renderer> ().material;
	}


	void OnEnable(){
		uvOffset = Vector2.zero;
	}

	void Update(){
		if (!gameObject.activeInHierarchy) {
			return;
		}

		// Scrolls the texture in proportion to the player's horizontal speed. 30 world units per
		// second moves the texture by one full width per second.
		newOffset.x = (CharacterMovement.GetVelocity ().x / 30);
		newOffset.y = 0;

		uvOffset +=  newOffset * Time.deltaTime;

		_mat.mainTextureOffset = uvOffset;
	}

	void OnDestroy(){
		// The renderer's own material copy is not freed with the object.
		Destroy(_mat);
	}


}
