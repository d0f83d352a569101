using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the enemy's units from its place, one every spawnTime seconds, until its castle is destroyed.
/// </summary>
public class EnemySpawn : MonoBehaviour
{
    public bool castleDestroyed;
    public GameObject[] enemyPrefab;
    public float spawnTime = 5f;

    void Start()
    {
        StartCoroutine(SpawnEnemies());
    }

    public IEnumerator SpawnEnemies()
    {
        while (!castleDestroyed)
        {
            yield return new WaitForSeconds(spawnTime);
            if (!castleDestroyed)
            {
                Instantiate(enemyPrefab[Random.Range(0, enemyPrefab.Length)], transform.position, transform.rotation);
            }
        }
    }
}
