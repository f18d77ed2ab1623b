/*
 * Runs timed enemy waves while canProcess is true. During a wave it spawns one enemy every
 * spawnRate seconds, then pauses for cooldown seconds before the next wave. newWave sets the
 * interval and a weighted random enemy index for the current wave, and RandomSpawner then uses
 * that index, so they are called in that order.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public float wave;
    public float cooldown;
    public float spawnRate;
    public float waveTimer;
    public float cooldownTimer;
    public float spawnTimer; 
    public bool isCooldown;
    public int actWave;
    public int selectedEnemy;

    public bool canProcess;

    public Transform[] spawnLocations;
    public GameObject[] enemies;

    // Start is called before the first frame update
    void Start()
    {
      waveTimer = Time.time + wave;
    }

    // Update is called once per frame
    void Update()
    {
      if(canProcess){
          // Spawning continues while the wave timer is still ahead. Each spawn moves cooldownTimer
          // to cooldown seconds past the wave's end.
          if(waveTimer >= Time.time && !isCooldown){
            if(spawnTimer < Time.time){
              newWave(actWave);
              RandomSpawner();
              spawnTimer = Time.time + spawnRate;
              cooldownTimer = waveTimer + cooldown;
          }
        }else if(waveTimer < Time.time && cooldownTimer > Time.time){
            isCooldown = true;
        }else if(isCooldown && cooldownTimer <= Time.time){
            isCooldown = false;
            waveTimer = Time.time + wave;
            actWave++;
            // Processing stops after the cooldown that follows wave 3.
            if(actWave > 3){
              canProcess = false;
            }
        }
      }
    }

    /// <summary>
    /// Only waves 1 to 3 are handled. Any other value leaves spawnRate and selectedEnemy unchanged.
    /// </summary>
    public void newWave(int numWave){
       int numEnemies;
       // rand runs from 0 to 14, so the weights below are out of 15. In wave 1, index 0 has a
       // weight of 7, index 1 has 5, and index 2 has 3.
       int rand = Random.Range(0, 15);
      switch(numWave)
      {
        case 1:
          numEnemies = 30;   
          // Spreads the wave's enemies over its length. For example, a 60 second wave gives one
          // enemy every 2 seconds.
          spawnRate = wave/numEnemies;
            if(rand > -1 && rand < 7){
              selectedEnemy = 0;
            }else if(rand > 6 && rand < 12){
              selectedEnemy = 1;
            }else if(rand > 11 && rand < 15){
              selectedEnemy = 2;
            }
          break;
        case 2:
          numEnemies = 45;   
          spawnRate = wave/numEnemies;
            if(rand > -1 && rand < 2){
              selectedEnemy = 0;
            }else if(rand > 1 && rand < 5){
              selectedEnemy = 1;
            }else if(rand > 4 && rand < 10){
              selectedEnemy = 2;
            }else if(rand > 9 && rand < 15){
              selectedEnemy = 3;
            }
          break;
      case 3:
              numEnemies = 60;   
              spawnRate = wave/numEnemies;
                if(rand == 0){
                  selectedEnemy = 0;
                }else if(rand > 0 && rand < 3){
                  selectedEnemy = 1;
                }else if(rand > 2 && rand < 10){
                  selectedEnemy = 2;
                }else if(rand > 9 && rand < 14){
                  selectedEnemy = 3;
                }else if(rand == 14){
                  // Wave 3 can pick index 4, so enemies needs five prefabs by then.
                  selectedEnemy = 4;
                }
          break;
      }
    }

    void RandomSpawner(){
      int rand = Random.Range(0, spawnLocations.Length);
      Instantiate(enemies[selectedEnemy], spawnLocations[rand].transform.position, Quaternion.identity);
  }
}
