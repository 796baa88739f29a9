/*
 * Tracks an enemy's hit points. When they reach zero it awards score by tag, may play an
 * explosion, may drop a collectable and, for the boss, shows the win screen before destroying
 * itself.
 */
using UnityEngine;

public class EnemyLife : MonoBehaviour
{
    public int life;
    public ParticleSystem yellowExplosion;
    public bool playParticle;

    [Header("Collectable")]
    public GameObject collectable;
    public float dropChance;

    public void TakeDamage(int damage)
    {
        life -= damage;

        if(life <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        if(CompareTag("Asteroid"))
        {
            GameScore.gameScore.AddToScore(10);
        }

        if(CompareTag("EnemySpaceship"))
        {
            GameScore.gameScore.AddToScore(25);
        }

        if(playParticle)
            Instantiate(yellowExplosion, transform.position, Quaternion.identity);

        DropPowerUp();

        if(CompareTag("Boss"))
        {
            GameState.gameState.Won();
        }

        Destroy(gameObject);
    }

    void DropPowerUp()
    {
        // random runs from 0 to 100 inclusive, so a dropChance of 30 drops on 31 of 101 values,
        // and 100 or more always drops.
        int random = Random.Range(0, 101);

        if(random <= dropChance)
        {
            Instantiate(collectable, transform.position, Quaternion.identity);
        }
    }
}
