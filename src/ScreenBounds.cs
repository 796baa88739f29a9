/*
 * Clamps the object's position each physics step to a rectangle centred on the world origin, whose
 * corner is the world position of the screen's top-right pixel.
 */
using UnityEngine;

public class ScreenBounds : MonoBehaviour
{
    Vector2 screenBounds;

    private void FixedUpdate()
    {
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));

        Vector3 viewPos = transform.position;
        viewPos.x = Mathf.Clamp(viewPos.x, screenBounds.x * -1f, screenBounds.x);
        viewPos.y = Mathf.Clamp(viewPos.y, screenBounds.y * -1f, screenBounds.y);
        transform.position = viewPos;
    }
}
