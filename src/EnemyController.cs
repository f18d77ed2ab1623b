using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public int id; 
    public int life;
    public int damage;
    public float speed; 
    public Rigidbody rb;
    public bool attacking;
    public GameObject enemyChild;
    public float attackTimer;
    public float attack;


    // Start is called before the first frame update
    void Start()
    {
      rb = GetComponent<Rigidbody>();

      SetEnemiesAttributes();

      attackTimer = Time.time + attack;
    }

    void FixedUpdate(){
        if(!attacking){
          // Speed is a distance per physics step, not per second; 0.0028 per step moves 0.14 per
          // second at 50 steps per second.
          rb.MovePosition(transform.position + Vector3.left * speed);
        }
        // Set again by OnTriggerStay in each physics step while an ally with life is in the trigger.
        attacking = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay(Collider hit){
        // Stops walking while it stands in an ally with life; such allies are hit at most once per attack interval.
        if(hit.tag == "Ally" && hit.gameObject.GetComponent<AllyController>().life > 0) attacking = true;
        if(hit.tag == "Ally" && attackTimer <= Time.time && hit.gameObject.GetComponent<AllyController>().life > 0){
            hit.gameObject.GetComponent<AllyController>().life -= damage;
            attackTimer = Time.time + attack;
        }
    }

    /// <summary>
    /// Speed is set here, so any Inspector value is overwritten for ids 1 to 5.
    /// </summary>
    void SetEnemiesAttributes(){
        switch (id)
        {
          case 1:
          // Idiota comum
            life = 10;
            damage = 3;
            speed = 0.0028f;
            break;
          case 2:
          // idiota Nerd 
            life = 20;
            damage = 4;
            speed = 0.0028f;
            break;
        case 3:
          // Idiota Gamer
            life = 10;
            damage = 3;
            speed = 0.0024f;
            break;
          case 4:
          // Idiota Hacker
            life = 30;
            damage = 4;
            speed = 0.0004f;
            break;
          case 5:
          // Chefe
            life = 50;
            // The boss deals 50, more than any ally's life, so one hit removes any unit.
            damage = 50;
            speed = 0.0008f;
            break;
        }
    }
}
