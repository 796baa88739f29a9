/*
 * Fires a volley at a fixed interval. fireRate counts down each frame; at zero, one bullet per
 * entry in directions spawns at the matching shootPoint, is pushed toward that direction
 * transform, and the countdown restarts.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour
{
    [Header("Bullet")]
    public GameObject bulletPrefab;
    public float bulletSpeed;

    [Header("Fire Rate")]
    public float fireRate;
    float fireRateRef;

    [Header("ShootPoint")]
    public Transform[] shootPoint;

    [Header("Shoot Direction")]
    public Transform[] directions;
    
    void Start()
    {
        fireRateRef = fireRate;
    }

    void Update()
    {
        Shoot();
    }

    void Shoot()
    {
        if(fireRate <= 0)
        {
            // shootPoint must have at least as many entries as directions, because the two are
            // indexed in pairs.
            for(int i=0; i < directions.Length; i++)
            {
                var bullet = Instantiate(bulletPrefab, shootPoint[i].position, Quaternion.identity);
                Vector3 direction = directions[i].position - shootPoint[i].position;
                bullet.GetComponent<Rigidbody2D>().AddForce(direction.normalized * bulletSpeed);
            }
            
            fireRate = fireRateRef;
        }
        else
            fireRate -= Time.deltaTime;
    }
}
