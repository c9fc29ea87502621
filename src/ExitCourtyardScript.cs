/*
 * Courtyard exit back to "2_GameScene1", active only once GlobalInfo.playerKnowsTruth is true:
 * entering the trigger shows the prompt, and E clears it and loads the scene. Before the flag is
 * set, the trigger does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExitCourtyardScript : MonoBehaviour
{
    public Text UIElement;
    private bool isIn;
    void Start()
    {
        isIn = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (isIn && Input.GetKeyDown(KeyCode.E))
        {
            UIElement.text = "";
            SceneManager.LoadScene("2_GameScene1");
        }
    }

    void OnTriggerEnter2D (Collider2D col) {

        if (GlobalInfo.playerKnowsTruth && col.gameObject.tag == "Player")
        {
            UIElement.text = "Press E to continue.";
            isIn = true;
        }
    }

    void OnTriggerExit2D (Collider2D col) {
        if (GlobalInfo.playerKnowsTruth && col.gameObject.tag == "Player")
        {
            UIElement.text = "";
            isIn = false;
        }
    }
}
