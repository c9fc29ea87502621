/*
 * Lets the player move on to the tunnel scene: while canDetect is true, standing in this trigger
 * shows a prompt, and Update loads the scene when E is pressed. Start resets canDetect to false,
 * so the well does nothing until the flag is set again after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WellScript : MonoBehaviour
{
    public Text UIElement;
    private GameObject player;
    private bool isIn;
    public bool canDetect;
    // Start is called before the first frame update
    void Start()
    {
        isIn = false;
        // Start overwrites any value set in the Inspector, so canDetect is false from the first
        // frame whatever the scene setup.
        canDetect = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (isIn == true)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                UIElement.text = "";
                SceneManager.LoadScene("3_TunnelScene");
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(canDetect)
        {
            if (col.gameObject.tag == "Player")
            {
                UIElement.text = "Press E to continue.";
                isIn = true;
            }
        }
        

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (canDetect)
        {
            if (col.gameObject.tag == "Player")
            {
                UIElement.text = "";
                isIn = false;
            }
        }
    }
}
