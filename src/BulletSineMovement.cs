/*
 * Makes a bullet weave sideways: each frame it shifts the bullet across its firing direction by an
 * amount lerped between -power and +power, while time bounces between 0 and 1 at rate speed.
 */
using UnityEngine;

public class BulletSineMovement : MonoBehaviour
{
    [Header("Power")]
    public float power;
    public float speed;
    public float time;

    bool decreaseTime;
    Vector2 direction;

    void Start()
    {
        // The aim is read once, at spawn.
        direction = PlayerLookAtMouse.instance.direction;
    }

    void Update()
    {
        transform.position = Vector2.Lerp(Vector2.Perpendicular(direction).normalized * -power, Vector2.Perpendicular(direction).normalized * power, time) + new Vector2(transform.position.x, transform.position.y);

        if (time >= 1)
        {
            decreaseTime = true;
        }
        else if (time <= 0)
        {
            decreaseTime = false;
        }

        if (decreaseTime)
        {
            time -= Time.deltaTime * speed;
        }
        else
            time += Time.deltaTime * speed;
    }
}
