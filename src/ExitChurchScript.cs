/*
 * Church exit that works only after GlobalInfo.playerKnowsTruth is set: a player in its trigger
 * gets a prompt, and E clears it and loads "4_CourtyardScene". It mirrors ChurchDoorScript, which
 * works only while that flag is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExitChurchScript : MonoBehaviour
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
            SceneManager.LoadScene("4_CourtyardScene");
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
