/*
 * Eases the camera each frame toward currentTarget's x plus cameraOffset, using smooth × deltaTime
 * as the Lerp factor. y is held at the offset alone and z is fixed at -10. mainTarget keeps the
 * target assigned at Awake so that ResetCamera can restore it.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    static public CameraManager _instance;

    public Transform currentTarget;
    public Vector2 cameraOffset;
    private float smooth = 2.5f;

    private Transform _transform;
    private Transform mainTarget;

    void Awake() {
        _instance = this;
        _transform = GetComponent<Transform>();
        if (currentTarget)
            mainTarget = currentTarget;
    }

	void Update () {

        if (!currentTarget)
        {
            return;
        }

        Vector2 targetPos = currentTarget.position; targetPos.y = 0;

        Vector3 newPos = Vector3.Lerp(_transform.position, targetPos + cameraOffset, smooth * Time.deltaTime);
        newPos.z = -10;
        _transform.position = newPos;

	}

    void ResetCamera()
    {
        currentTarget = mainTarget;
    }

}
