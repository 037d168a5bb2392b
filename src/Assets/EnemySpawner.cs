/*
 * Counts timeToSpawn down in fixed steps; each time it reaches zero, it resets it to spawnPeriod
 * and spawns one enemyToSpawn at this object's position.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyToSpawn = null;

    public float spawnPeriod = 30.0f;
    public float timeToSpawn = 30.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        timeToSpawn -= Time.fixedDeltaTime;
        if (timeToSpawn <= 0.0f)
        {
            timeToSpawn = spawnPeriod;
            GameObject enemy = Instantiate(enemyToSpawn);
            enemy.transform.position = transform.position;
        }
    }
}
