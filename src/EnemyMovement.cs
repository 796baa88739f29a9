/*
 * Slides an enemy in a straight line from its spawn position to one randomly chosen MovePoints
 * object over about one second, then holds it there.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    [Header("MovePoints")]
    public GameObject[] movePoints;

    [Header("Move Timer")]
    float timeToMove;

    [Header("Positions")]
    Vector3 startPos;

    int index;
    
    void Start()
    {
        startPos = transform.position;
        movePoints = GameObject.FindGameObjectsWithTag("MovePoints");

        index = Random.Range(0, movePoints.Length);
    }


    void Update()
    {
        Move();
    }

    void Move()
    {
        transform.position = Vector3.Lerp(startPos, movePoints[index].transform.position, timeToMove);

        // Lerp already clamps t, so this cap only stops timeToMove from growing.
        if(timeToMove > 1)
        {
            timeToMove = 1;
        }
        else
            timeToMove += Time.deltaTime;
    }
}
