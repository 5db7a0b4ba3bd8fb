using UnityEngine;

/// <summary>
/// Lets the player pass through a cloud from below or behind, and only bounces when the player hits
/// the cloud's right-hand side.
/// </summary>
public class CloudSideCollisions : MonoBehaviour {
	Collider2D _collider;								//Collider of the object this script is attached to
	bool ignoringCollision;
	Collider2D _playerCollider;

	void Start(){
		// Takes the first 2D collider under the root object, which may belong to a sibling instead
		// of this object.
		_collider = transform.root.GetComponentInChildren<Collider2D> ();
	}

	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "Player") {
			_playerCollider = col.collider;

			//Grab the right bounce side of the character
			if (!((_playerCollider.transform.position.x + _playerCollider.bounds.extents.x) < (transform.position.x - _collider.bounds.extents.x))) {
				//Emit forward particles
				ParticleLibrary.EmitClouds (col.contacts[0].point);
				Jukebox.PlaySFXClip(CloudSFX.GetCloudSFX());
				if (GameController._instance) {
					// Only counted while a game controller exists, so menu scenes with clouds do
					// not touch end-of-run stats.
					GameController.endData.cloudsBounced ++;
				}
			}
		}
	}

	void OnCollisionStay2D(Collision2D col){
		if (col.gameObject.tag == "Player") {
			_playerCollider = col.collider;

			//Take off collision if side is completed
			if ((_playerCollider.transform.position.x + _playerCollider.bounds.extents.x) < (transform.position.x - _collider.bounds.extents.x)) {
				Physics2D.IgnoreCollision(_playerCollider, _collider);
				ignoringCollision = true;
			}
		}
	}

	void OnCollisionExit2D(Collision2D col){
		if (ignoringCollision) {
			// Collision comes back only after the player's bottom edge is above the cloud's
			// centre, so a cloud it passed under cannot catch it again on the way down.
			if (_playerCollider.transform.position.y - _playerCollider.bounds.extents.y > transform.position.y) {
				Physics2D.IgnoreCollision(_playerCollider, _collider, false);
			}
		}
	}
}
