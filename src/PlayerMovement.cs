/*
 * Sets the rigidbody velocity directly from the horizontal and vertical input axes every frame, so
 * the player gets no acceleration or momentum of its own.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D rb;
    bool moveRight, moveLeft;

    [Header("Forces")]
    public float moveSpeed;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        rb.velocity = new Vector2(moveSpeed * Input.GetAxis("Horizontal"), moveSpeed * Input.GetAxis("Vertical"));
    }
}
