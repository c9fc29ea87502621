using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Open gates leading into the courtyard.
/// </summary>
public class OpenGatesScript : MonoBehaviour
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
            // RevisitFirstSceneScript disables this component once the truth is known, so the gate
            // no longer works.
            SceneManager.LoadScene("4_CourtyardScene");
        }
    }

    void OnTriggerEnter2D (Collider2D col) {

        // Triggers still reach this script when it is disabled; a disabled gate shows no prompt.
        if (enabled && col.gameObject.tag == "Player")
        {
            UIElement.text = "Press E to continue.";
            isIn = true;
        }
    }

    void OnTriggerExit2D (Collider2D col) {
        if (col.gameObject.tag == "Player")
        {
            UIElement.text = "";
            isIn = false;
        }
    }
}
