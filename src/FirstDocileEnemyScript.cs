/*
 * First enemy, which never attacks: until it is switched off, it shows an attack prompt to a
 * player in its trigger. EnemyScript calls SwitchOff when the player hits it. SwitchOff swaps in
 * the dead sprite, changes the music, activates spawnEnemies and replaces the open gates with the
 * closed ones.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstDocileEnemyScript : MonoBehaviour
{
    public Text UIElement;
    public GameObject openGates;
    public GameObject closedGates;
    private bool isOff;

    public SpriteRenderer spriteRenderer;
    public Sprite deadSprite;
    public GameObject spawnEnemies;
    public GameObject music;
    // Start is called before the first frame update
    void Start()
    {
        // Kept inactive until SwitchOff, so the spawned enemies appear only after this enemy is
        // hit.
        spawnEnemies.SetActive(false);
        isOff = false;
    }

    public void SwitchOff()
    {
        UIElement.text = "";
        spriteRenderer.sprite = deadSprite;
        music.GetComponent<MusicScript>().SwitchMusic();
        spawnEnemies.SetActive(true);
        openGates.SetActive(false);
        closedGates.SetActive(true);
        // Stops the prompt from appearing on later trigger entries.
        isOff = true;
    }

    void OnTriggerEnter2D (Collider2D col) {

        if (!isOff && col.gameObject.tag == "Player")
        {
            UIElement.text = "Press SPACE to attack.";
        }
    }

    void OnTriggerExit2D (Collider2D col) {
        if (!isOff && col.gameObject.tag == "Player")
        {
            UIElement.text = "";
        }
    }
}
