/*
 * Keeps a boss inert until SpawnBoss is called: Start switches off its life, shooting, aiming and
 * collider, and SpawnBoss switches them back on.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    void Start()
    {
        GetComponent<EnemyLife>().enabled = false;
        GetComponent<EnemyShoot>().enabled = false;
        GetComponent<LookAt>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
    }

    public void SpawnBoss()
    {
        GetComponent<EnemyLife>().enabled = true;
        GetComponent<EnemyShoot>().enabled = true;
        GetComponent<LookAt>().enabled = true;
        GetComponent<Collider2D>().enabled = true;
    }
}
