using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;

    private float trackingSpeed = 2f;

    // Start is called before the first frame update
    void Start()
    {
        if (null == target)
        {
            // Runs only when no target is set in the Inspector; the scene then needs an object
            // named "Character".
            target = GameObject.Find("Character").transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 vec = target.position;
        vec.y = target.position.y;
        // Fixed depth keeps the camera in front of the scene no matter where the target moves on
        // z.
        vec.z = -15;
        vec.x = target.position.x + 1;
        vec.y = target.position.y;

        // The blend factor is trackingSpeed * 3 * deltaTime, so at 60 fps it is 2 * 3 * 0.0167 ≈
        // 0.1, closing about a tenth of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, vec, trackingSpeed * 3 * Time.deltaTime);
    }
}
