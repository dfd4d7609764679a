/*
 * Orbits the camera around targetPos at a fixed distance, turning it around the vertical axis
 * every frame at a fixed pitch, yRotate.
 */
using UnityEngine;

public class SphericalCamera : MonoBehaviour
{
    public Vector3 targetPos = new Vector3(5f, 5f, 5f);

    public GameObject target;

    public int distance = 100;

    public float xRotateSpeed = 3f;
    public float yRotateSpeed = 1.5f;

    private float xRotate;
    public float yRotate;

    public float maxYRotate = 90f;
    public float minYRotate = 0f;

    private float initialFOV;

    // Use this for initialization
    void Start()
    {
        Vector3 rotation = transform.eulerAngles;

        xRotate = rotation.y;
        yRotate = rotation.x;

        // Start places the camera distance units from targetPos along -Z. LateUpdate then
        // overwrites this with the rotated offset.
        transform.position = new Vector3(0, 0, -distance) + targetPos;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Yaw grows by 0.5 × xRotateSpeed per frame, not per second. With speed 3, the camera
        // turns 1.5 degrees each frame.
        xRotate += 0.5f * xRotateSpeed;

        Quaternion rotation = Quaternion.Euler(yRotate, xRotate, 0);
        Vector3 position = rotation * new Vector3(0, 0, -distance) + targetPos;

        transform.rotation = rotation;
        transform.position = position;
    }
}
