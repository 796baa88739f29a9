/*
 * Handles the player's two fire modes, both aimed along PlayerLookAtMouse's direction. The left
 * mouse button fires plain bullets from one shoot point, or from three with moreGuns. The right
 * mouse button fires weaving bullets whose starting phase alternates through toggle, two per shot
 * with rapidFire. Each mode has its own cooldown that counts down to exactly zero and resets after
 * firing.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    [Header("Fire01")]
    public float fireRate;
    public float fireSpeed;
    float fireRateRef;

    [Header("Fire02")]
    public float fireRate_Charged;
    public float fireSpeed_Charged;
    float fireRateRef_Charged;
    public float fireRate_ChargedBuffed;

    [Header("ShootPoints")]
    public Transform shootPointFront;
    public Transform shootPointRight;
    public Transform shootPointLeft;

    [Header("ShootPrefab")]
    public GameObject shootPrefab;
    public GameObject shootPrefab_Charged;
    /// <summary>
    /// Holds the sine phase given to the next charged bullet; the switches flip it between 0 and 1
    /// and leave any other value unchanged.
    /// </summary>
    public float toggle = 1;

    [Header("PowerUps")]
    public bool moreGuns;
    public bool rapidFire;

    void Start()
    {
        fireRateRef = fireRate;
        fireRateRef_Charged = fireRate_Charged;
    }

    void Update()
    {
        Shoot();
        ShootCharged();
    }

    void Shoot()
    {
        // Clamping to exactly 0 is what lets the equality test below pass; a countdown that went
        // below zero would never equal 0.
        if (fireRate <= 0)
            fireRate = 0;
        else
            fireRate -= Time.deltaTime;

        // Holding the button fires again once every fireRate seconds.
        if (Input.GetKey(KeyCode.Mouse0) && fireRate == 0)
        {

            if (moreGuns)
            {
                // The side guns fire parallel to the front shot, not in a spread.
                Instantiate(shootPrefab, shootPointFront.position, Quaternion.identity).GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed);

                Instantiate(shootPrefab, shootPointLeft.position, Quaternion.identity).GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed);

                Instantiate(shootPrefab, shootPointRight.position, Quaternion.identity).GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed);
            }
            else
            {
                Instantiate(shootPrefab, shootPointFront.position, Quaternion.identity).GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed);
            }

            fireRate = fireRateRef;
        }
    }

    void ShootCharged()
    {
        if (fireRate_Charged <= 0)
            fireRate_Charged = 0;
        else
            fireRate_Charged -= Time.deltaTime;

        if (Input.GetKey(KeyCode.Mouse1) && fireRate_Charged == 0)
        {

            if (rapidFire)
            {
                var bulletSine = Instantiate(shootPrefab_Charged, shootPointFront.position, Quaternion.identity);
                bulletSine.GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed_Charged);
                // time sets where in its sideways swing the bullet starts; 0 and 1 are the two
                // extremes.
                bulletSine.GetComponent<BulletSineMovement>().time = toggle;

                // Flipping between the two bullets gives them opposite phases, so they weave as
                // mirror images.
                switch(toggle)
                {
                    case (0f):
                        toggle = 1;
                        break;
                    case (1f):
                        toggle = 0;
                        break;
                }

                var bulletSine2 = Instantiate(shootPrefab_Charged, shootPointFront.position, Quaternion.identity);
                bulletSine2.GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed_Charged);
                bulletSine2.GetComponent<BulletSineMovement>().time = toggle;

            }
            else
            {
                var bulletSine = Instantiate(shootPrefab_Charged, shootPointFront.position, Quaternion.identity);
                bulletSine.GetComponent<Rigidbody2D>().AddForce(PlayerLookAtMouse.instance.direction.normalized * fireSpeed_Charged);
                bulletSine.GetComponent<BulletSineMovement>().time = toggle;
            }

            // Example, with toggle at 1: with rapidFire the bullets get 1 and 0 and toggle returns
            // to 1 for every shot; single shots get 1, 0, 1 in turn.
            switch (toggle)
            {
                case (0f):
                    toggle = 1;
                    break;
                case (1f):
                    toggle = 0;
                    break;
            }

            // With rapidFire, fireRate_ChargedBuffed is used as the cooldown.
            if (rapidFire)
            {
                fireRate_Charged = fireRate_ChargedBuffed;
            }
            else
                fireRate_Charged = fireRateRef_Charged;
        }
    }
}
