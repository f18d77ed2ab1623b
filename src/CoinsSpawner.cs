/*
 * Spawns one coin prefab at a random spawn point every coinSpawn seconds, checked on each physics
 * step. The first coin comes one full interval after Start.
 */
using UnityEngine;

public class CoinsSpawner : MonoBehaviour
{
    public Transform[] coinSpawnLocations;
    public GameObject coin;
    public float coinSpawn;
    public float coinSpawnTimer; 
    public float coinSpeed; 

    public Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
      coinSpawnTimer = Time.time + coinSpawn;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void FixedUpdate(){
      if(coinSpawnTimer <= Time.time){
        RandomSpawner();
        coinSpawnTimer = Time.time + coinSpawn;
      }
    }
    void RandomSpawner(){
        // The integer Range excludes its maximum, so the index stays inside the array. An empty
        // array makes the indexing below throw.
        int rand = Random.Range(0, coinSpawnLocations.Length);
        Instantiate(coin, coinSpawnLocations[rand].transform.position, Quaternion.identity);
    }
}
