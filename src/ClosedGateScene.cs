/*
 * Inspectable closed gate: standing in its trigger shows "Press E to inspect.", and E replaces
 * that with "Closed." and sets canDetect on the well's WellScript. Pressing E again repeats the
 * same writes, and leaving the trigger clears the text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClosedGateScene : MonoBehaviour
{
    public Text UIElement;
    public GameObject well;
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
            UIElement.text = "Closed.";
            well.GetComponent<WellScript>().canDetect = true;
        }
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Player")
        {
            UIElement.text = "Press E to inspect.";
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
