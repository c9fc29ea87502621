/*
 * Door into "5_ChurchScene". While GlobalInfo.playerKnowsTruth is false, a player standing in its
 * trigger sees a prompt, and pressing E clears it and loads that scene. Once the flag is true,
 * entering and leaving the trigger change nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChurchDoorScript : MonoBehaviour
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
            SceneManager.LoadScene("5_ChurchScene");
        }
    }

    void OnTriggerEnter2D (Collider2D col) {

        if (!GlobalInfo.playerKnowsTruth && col.gameObject.tag == "Player")
        {
            UIElement.text = "Press E to continue.";
            isIn = true;
        }
    }

    void OnTriggerExit2D (Collider2D col) {
        if (!GlobalInfo.playerKnowsTruth && col.gameObject.tag == "Player")
        {
            UIElement.text = "";
            isIn = false;
        }
    }
}
