/*
 * Tracks the player's life and spare respawns and shows them as life/respawns every frame. Losing
 * all life uses up a respawn: the player returns to spawnPoint with 50 shield, three life and
 * timeInvencible seconds during which TakeDamage ignores hits. When respawns drops below zero, the
 * lose screen is shown and the player is destroyed.
 */
using UnityEngine;
using TMPro;

public class PlayerLife : MonoBehaviour
{
    public static PlayerLife instance;

    [Header("Life")]
    public int life;
    public TextMeshProUGUI lifeText;

    [Header("Respawn")]
    public Transform spawnPoint;
    public float timeInvencible;
    float timeInvencibleRef;
    public bool respawning;
    public int respawns;

    private void Awake()
    {
        instance = this;    
    }
    // Start is called before the first frame update
    void Start()
    {
        timeInvencibleRef = timeInvencible;
    }

    // Update is called once per frame
    void Update()
    {
        // The invincibility timer counts down only while respawning and is refilled on every other
        // frame, so each respawn gets the full duration.
        if (respawning)
        {
            if (timeInvencible <= 0)
            {
                respawning = false;
            }
            else
                timeInvencible -= Time.deltaTime;
        }
        else
            timeInvencible = timeInvencibleRef;

        lifeText.text = life.ToString("n0") + "/" + respawns.ToString("n0");
    }

    public void TakeDamage(int damage)
    {
        if(!respawning)
        {
            life -= damage;

            if (life <= 0)
            {
                Die();
            }
        }
    }

    public void RefillLife()
    {
        life += 1;

        if (life > 3)
            life = 3;
    }

    public void Die()
    {

        respawns -= 1;

        // Example: with respawns at 2, the third death brings it to -1 and ends the game.
        if (respawns < 0)
        {
            GameState.gameState.Lose();
            Destroy(gameObject);
            return;
        }

        transform.position = spawnPoint.position;

        GetComponent<PlayerShield>().shieldDepleted = false;
        GetComponent<PlayerShield>().shieldCharge = 50;
        GetComponent<PlayerShield>().shieldOn = true;

        respawning = true;
        life = 3;
    }
}
