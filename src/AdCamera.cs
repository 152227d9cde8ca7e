/*
 * Orbits the camera around the target's starting position using the touch pad's vertical input.
 * Start caches that point and aims at it. Each physics step then turns the camera 5 degrees about
 * the world up axis, but only when the scaled input differs from the last step's.
 */
using UnityEngine;

public class AdCamera : MonoBehaviour
{
    public SimpleTouchPad touchPad;
    public GameObject target;
    public float rotationSpeed = 10.0f;
    public float speed = 10.0f;
    private float currentTranslation = 0f;
    private Vector3 point;

    void Start()
    {
        point = target.transform.position;
        transform.LookAt(point);
    }

    void FixedUpdate()
    {
        Vector2 value = touchPad.GetDirection();
        float translation = value.y * speed;
        if (currentTranslation != translation)
        {
            currentTranslation = translation;
            // A y of 0 still rotates by positive 5.
            transform.RotateAround(point, new Vector3(0.0f, 1.0f, 0.0f),
                5 * (value.y < 0 ? -1 : 1));
        }
    }
}
