/*
 * Launches an asteroid once at spawn with an impulse that pushes it sideways toward x = 0.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    [Header("Movement")]
    public float powerX;
    public float powerY;

    void Start()
    {
        // At x exactly 0 neither branch runs, so powerX keeps its inspector value.
        if(transform.position.x < 0)
        {
            powerX = Random.Range(250, 350);
        }

        if (transform.position.x > 0)
        {
            powerX = Random.Range(-350, -250);
        }

        GetComponent<Rigidbody2D>().AddForce(new Vector2(powerX, powerY), ForceMode2D.Impulse);
    }
}
