/*
 * Loads "4_CourtyardScene" as soon as a Player-tagged collider enters this trigger, without a key
 * press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndZoneScript : MonoBehaviour
{
    void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Player")
        {
            
            SceneManager.LoadScene("4_CourtyardScene");
            
        }
    }
}
