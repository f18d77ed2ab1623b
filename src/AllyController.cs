/*
 * Gives an ally unit its stats from its id when it starts, then damages any Enemy-tagged collider
 * that stays in its trigger. Start must run SetAllysAttributes before setting the timer, because
 * the timer uses the interval that method assigns.
 */
using UnityEngine;

public class AllyController : MonoBehaviour
{
    public int id;
    public int life;
    public int damage;
    public int drop;
    public int repair;
    public int cost;
    public float attackDropRepairTime; 
    public float attack; 
    public float attackTimer; 

    // Start is called before the first frame update
    void Start()
    {
      SetAllysAttributes();
      // The first hit waits one full interval: an id 2 ally (interval 1) placed at time 10 can
      // first hit at 11.
      attackTimer = Time.time + attackDropRepairTime;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void OnTriggerStay(Collider hit){
        // Damage is applied only while the enemy still has life, but it can drop below zero; life
        // 1 minus damage 2 gives -1.
        if(hit.tag == "Enemy" && attackTimer <= Time.time && hit.gameObject.GetComponent<EnemyController>().life > 0){
            hit.gameObject.GetComponent<EnemyController>().life -= damage;
            attackTimer = Time.time + attackDropRepairTime;
        }
    }
    void SetAllysAttributes(){
        // An id outside 1 to 5 keeps its inspector values. Each case overwrites only the fields it
        // names, so case 1 keeps damage as set in the inspector.
        switch (id)
        {
          case 1:
          // Solar Panel
            life = 10;
            drop = 2;
            attackDropRepairTime = 7;
            cost = 2;
            break;
          case 2:
          // Attack Solar Panel
            life = 15;
            damage = 2;
            attackDropRepairTime = 1;
            cost = 2;
            break;
        case 3:
          // Wall
            life = 30;
            damage = 0;
            attackDropRepairTime = 0;
            cost = 5;
            break;
          case 4:
          // Solar Panel Table
            life = 10;
            repair = 2;
            attackDropRepairTime = 7;
            cost = 20;
            break;
          case 5:
          // Attack quad
            life = 20;
            damage = 5;
            attackDropRepairTime = 3;
            cost = 25;
            break;
        }
    }   
}
