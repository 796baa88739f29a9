/*
 * Decides what a bullet does when its trigger touches something, based on the tags of both
 * objects. Player bullets deal one damage to asteroids, enemy ships and the boss. Enemy bullets
 * that hit the player or the player's Shield child drain 5 shield charge while the shield is up
 * and the player is not respawning; otherwise they cost one life. Each handled hit spawns a
 * particle effect at the bullet and destroys it.
 */
using UnityEngine;

public class CollisionDetections : MonoBehaviour
{
    public ParticleSystem yellowExplosion;
    public ParticleSystem shieldAbsorv;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Asteroid"))
        {
            // Any other bullet, such as an enemy bullet, is absorbed by the asteroid and deals no
            // damage.
            if(CompareTag("PlayerBullet"))
            {
                other.gameObject.GetComponent<EnemyLife>().TakeDamage(1);
                Instantiate(yellowExplosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            else
            {
                Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
         
        }
        else if(other.gameObject.CompareTag("EnemySpaceship"))
        {
            if (CompareTag("PlayerBullet"))
            {
                other.gameObject.GetComponent<EnemyLife>().TakeDamage(1);
                Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            else
            {
                Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
        else if(other.gameObject.CompareTag("Player"))
        {
            // Player bullets that overlap the player are ignored.
            if(CompareTag("EnemyBullet"))
            {
                // While the player is respawning the shield branch is skipped, but
                // PlayerLife.TakeDamage also ignores hits then, so the bullet only explodes.
                if(other.gameObject.GetComponent<PlayerShield>().shieldOn && !other.gameObject.GetComponent<PlayerLife>().respawning)
                {
                    other.gameObject.GetComponent<PlayerShield>().DamageShield(5);
                    Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
                else
                {
                    other.gameObject.GetComponent<PlayerLife>().TakeDamage(1);
                    Instantiate(yellowExplosion, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
            }
        }
        else if (other.gameObject.CompareTag("Shield") && CompareTag("EnemyBullet"))
        {
            if (other.gameObject.GetComponentInParent<PlayerShield>().shieldOn && !other.gameObject.GetComponentInParent<PlayerLife>().respawning)
            {
                other.gameObject.GetComponentInParent<PlayerShield>().DamageShield(5);
                Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            else
            {
                other.gameObject.GetComponentInParent<PlayerLife>().TakeDamage(1);
                Instantiate(yellowExplosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
        else if (other.CompareTag("Boss"))
        {
            if (CompareTag("PlayerBullet"))
            {
                other.gameObject.GetComponent<EnemyLife>().TakeDamage(1);
                Instantiate(shieldAbsorv, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }
}
