/*
 * Each frame while lookingAt is set, turns the object so its up axis points away from the target
 * and its underside faces it.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public GameObject target;
    public bool lookingAt = true;

    private void Update()
    {
        if(lookingAt)
        {
            Vector3 direction = target.transform.position - transform.position;

            transform.up = -direction;
        }
    }
}
