/*
 * Each frame, aims the player at the mouse cursor's world position and publishes that vector in
 * direction for the shooting scripts, through the static instance set in Awake.
 */
using UnityEngine;

public class PlayerLookAtMouse : MonoBehaviour
{
    public static PlayerLookAtMouse instance;

    public Vector2 direction;

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

        transform.up = direction;
    }
}
