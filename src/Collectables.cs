/*
 * Turns a pickup into one of four power-ups at random and applies it when the player's collider
 * touches it. Start picks the type and its sprite. The trigger handler then changes PlayerLife,
 * PlayerShield or PlayerShoot state on the player, adds scoreWhenPicked to the score and removes
 * the pickup.
 */
using UnityEngine;

public class Collectables : MonoBehaviour
{
    public enum Collectable { life, shield, weapon1, weapon2};

    [Header("Collectable")]
    public Collectable type;
    public Sprite[] images;

    [Header("Score")]
    public int scoreWhenPicked;

    private void Start()
    {
        // The integer Range excludes its upper bound, so random is 0 to 3, and images needs at
        // least four sprites in enum order.
        int random = Random.Range(0, 4);

        switch(random)
        {
            default:
                break;
            case (0):
                type = Collectable.life;
                GetComponent<SpriteRenderer>().sprite = images[0];
                break;
            case (1):
                type = Collectable.shield;
                GetComponent<SpriteRenderer>().sprite = images[1];
                break;
            case (2):
                type = Collectable.weapon1;
                GetComponent<SpriteRenderer>().sprite = images[2];
                break;
            case (3):
                type = Collectable.weapon2;
                GetComponent<SpriteRenderer>().sprite = images[3];
                break;
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            switch (type)
            {
                default:
                    break;
                case (Collectable.life):
                    other.GetComponent<PlayerLife>().RefillLife();
                    break;
                case (Collectable.shield):
                    // This is a full refill: clearing shieldDepleted lets PlayerShield resume its
                    // normal updates, and the charge is set to the 100 maximum.
                    other.GetComponent<PlayerShield>().shieldDepleted = false;
                    other.GetComponent<PlayerShield>().shieldCharge = 100f;
                    other.GetComponent<PlayerShield>().shieldOn = true;
                    break;
                case (Collectable.weapon1):
                    // moreGuns and rapidFire are only ever set to true in these scripts; nothing
                    // here turns them back off.
                    other.GetComponent<PlayerShoot>().moreGuns = true;
                    break;
                case (Collectable.weapon2):
                    other.GetComponent<PlayerShoot>().rapidFire = true;
                    break;
            }

            // Score is added and the pickup destroyed only on Player contact, so other triggers
            // leave it in place.
            GameScore.gameScore.AddToScore(scoreWhenPicked);
            Destroy(gameObject);
        }
    }
}
