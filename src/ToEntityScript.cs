/*
 * Lets the player move on to the corridor scene: once GlobalInfo.playerKnowsTruth is set, standing
 * in this trigger shows a prompt and sets isIn, and Update then loads the scene when E is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToEntityScript : MonoBehaviour
{
    public Text UIElement;
    private bool isIn;

    // Start is called before the first frame update
    void Start()
    {
        isIn = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isIn == true)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                UIElement.text = "";
                SceneManager.LoadScene("6_CorridorScene");
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The flag is checked only when the player enters, so a player who is already inside when
        // it turns true must leave and re-enter to see the prompt.
        if (GlobalInfo.playerKnowsTruth)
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
        if (GlobalInfo.playerKnowsTruth)
        {
            if (col.gameObject.tag == "Player")
            {
                UIElement.text = "";
                isIn = false;
            }
        }
    }
}
