/*
 * Final corridor exit. Its Start sets GlobalInfo.atFinalScene, which later sends enemy deaths to
 * EntityScript and changes how NPCs react, and pressing E inside its player trigger loads
 * "7_EntityScene".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CorridorEndzoneScript : MonoBehaviour
{
    // Start is called before the first frame update
    public Text UIElement;
    private GameObject player;
    void Start()
    {
        // Set when the scene starts rather than on entry, so the flag holds for the whole scene
        // and afterwards until PlayGame resets it.
        GlobalInfo.atFinalScene = true;
        isIn = false;
    }
    private bool isIn;

    // Update is called once per frame
    void Update()
    {
        if (isIn && Input.GetKeyDown(KeyCode.E))
        {
            SceneManager.LoadScene("7_EntityScene");
        }
    }

    void OnTriggerEnter2D (Collider2D col) {

        if (col.gameObject.tag == "Player")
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
