using UnityEngine;

/// <summary>
/// Tile that holds at most one unit, set by ClickController only while quadChild is empty.
/// </summary>
public class QuadController : MonoBehaviour
{
    public GameObject quadChild;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
