/*
 * On touching the player, drains 25 shield charge if the shield is up and otherwise one life,
 * which PlayerLife ignores while respawning.
 */
using UnityEngine;

public class TouchDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            if (other.gameObject.GetComponent<PlayerShield>().shieldOn)
            {
                other.gameObject.GetComponent<PlayerShield>().DamageShield(25);
            }
            else
                other.gameObject.GetComponent<PlayerLife>().TakeDamage(1);
        }
    }
}
