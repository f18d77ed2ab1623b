using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Handles clicks: coins add money, quads receive the selected unit.
/// </summary>
public class ClickController : MonoBehaviour
{
    public Camera mainCamera;
    public GameObject clickedObject; 
    public Ray ray;
    public RaycastHit hit;
    public GameObject selectedUnit;
    public int money;
    public Text TextScore; 
    public GameObject[] alliesBtn;

    // Start is called before the first frame update
    void Start()
    {
        // Label must match the starting money before any coin is clicked.
        TextScore.text = "x " + money;
        updateButtons();
    }

    // Update is called once per frame
    void Update()
    {
      if(Input.GetButtonDown("Fire1")){
        GetTarget();
      }
    }

    public void GetTarget(){
        ray = mainCamera.ScreenPointToRay (Input.mousePosition);
   
        if(Physics.Raycast(ray, out hit)){
            clickedObject = hit.transform.gameObject;

            // Each coin is worth 2; it is destroyed so it can't be clicked twice.
            if(clickedObject.CompareTag("Coin")){
                Debug.Log("Clicado na moeda");
                money += 2;
                Destroy(hit.transform.gameObject);
                TextScore.text = "x " + money.ToString();
                updateButtons();
            }else if(clickedObject.CompareTag("Quad")){
                SetTargetChild();
            }
        }else{
            clickedObject = null;
        }
    }

    public void updateButtons(){
        foreach(GameObject b in alliesBtn)
        {
            Debug.Log("BOTAAO = " + b.name);
            // Button names must parse as integers or Convert throws. A button is hidden only when
            // its number is greater than money, so with money 5 a button named "5" is shown.
            if(Convert.ToInt32(b.name) > money){
                b.SetActive(false);
            }else{
                b.SetActive(true);
            }
        }
    }

    public void SetTargetChild(){
        // A quad keeps its first unit; later clicks on an occupied quad change nothing.
        if(!clickedObject.GetComponent<QuadController>().quadChild){
            clickedObject.GetComponent<QuadController>().quadChild = Instantiate(selectedUnit, clickedObject.transform.position, Quaternion.identity);
        }
    }
}
