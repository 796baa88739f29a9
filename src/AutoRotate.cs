/*
 * Spins the object around its z axis by speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
    }
}
