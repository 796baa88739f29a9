/*
 * Keeps the camera's x, follows the target's y plus offsetY and pins z at -10.
 */
using UnityEngine;

public class CameraFollowTarget : MonoBehaviour
{
    public Transform followThis;
    public float offsetY;

    void Update()
    {
        transform.position = new Vector3(transform.position.x, followThis.position.y + offsetY, -10);
    }
}
