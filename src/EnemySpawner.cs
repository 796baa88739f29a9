/*
 * Spawns waves of random enemies at timed intervals until the spawn chance reaches 40, then starts
 * the boss animation once. Each wave rolls every spawn point against chanceToSpawn, and every
 * spawn raises that chance by 0.1, so waves grow denser until the spawning phase ends.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [Header("Spawn Points")]
    public Transform[] spawnPoints;

    [Header("Enemys")]
    public GameObject[] enemys;

    [Header("Spawn Chance")]
    public float chanceToSpawn;

    [Header("Spawn Timer")]
    public float timeToSpawn;
    float timeToSpawnRef;

    [Header("Boss")]
    public GameObject boss;
    bool doOnce;

    void Start()
    {
        timeToSpawnRef = timeToSpawn;
    }
    void Update()
    {
        if(chanceToSpawn < 40)
        {
            if (timeToSpawn <= 0)
            {
                SpawnEnemys();
                timeToSpawn = timeToSpawnRef;
            }
            else
                timeToSpawn -= Time.deltaTime;
        }
        else
        {
            if(!doOnce)
            {
                boss.GetComponent<Animator>().Play("Boss");
                doOnce = !doOnce;
            }
        }
    }

    public void SpawnEnemys()
    {
        for(int i=0; i < spawnPoints.Length; i++)
        {
            int random = Random.Range(0, 101);

            if (random <= chanceToSpawn)
            {
                Instantiate(enemys[Random.Range(0, enemys.Length)], spawnPoints[i].position, Quaternion.identity);

                // Example: starting from 20, about 200 spawns bring the chance to 40 and hand over
                // to the boss.
                chanceToSpawn += 0.1f;
            }
        }
    }
}
