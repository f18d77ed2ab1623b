using UnityEngine;

public class CoinController : MonoBehaviour
{
    public float coinSpeed;
    public float lifeTime;
    public float targetPos;

    // Start is called before the first frame update
    void Start()
    {
      // Each coin picks one random z target in [-0.9, 0.6] at spawn.
      targetPos = Random.Range(-0.9f, 0.6f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void FixedUpdate()
    {
      // Moves a fixed fraction of the remaining distance each physics step, so it slows near the
      // target.
      transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, targetPos), coinSpeed);
      Destroy(gameObject, lifeTime);    
    }
}
