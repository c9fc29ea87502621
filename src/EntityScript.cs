using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Final-scene entity that paces left and right at random and counts towards the ending when
/// killed.
/// </summary>
public class EntityScript : MonoBehaviour
{
    private float movementSpeed;
    public GameObject endGame;
    public bool isDead;
    private int movementDir;
    public Sprite deadSprite;
    public Animator animator;
    public SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // Flipped once at start because ChangeDirection flips it again along with the direction.
        transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        isDead = false;
        movementSpeed = 25f;
        // Either -1 or 1; ChangeDirection negates it straight away, so the first move is the
        // opposite of this.
        movementDir = Random.Range(0, 2) == 1 ? 1 : -1;
        StartCoroutine(ChangeDirection());
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {
            return;
        }
        // 25 units per second along x.
        transform.position += new Vector3(movementDir, 0, 0) * Time.deltaTime * movementSpeed;

        // Outside the x range -2 to 53 it turns back towards it, once, even when a long frame
        // carried it more than one step out.
        if ((transform.position.x > 53 && movementDir > 0) || (transform.position.x < -2 && movementDir < 0))
        {
            StopAllCoroutines();
            StartCoroutine(ChangeDirection());
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (isDead)
        {
            return;
        }

        if (col.tag != "Player")
        {
            return;
        }
    }

    public void Die()
    {
        if (isDead)
        {
            return;
        }

        StopAllCoroutines();
        isDead = true;
        animator.enabled = false;
        spriteRenderer.sprite = deadSprite;
        // Expects endGame to carry EndGameScript.
        endGame.GetComponent<EndGameScript>().KilledEntity(); 
        return;
    }

    private IEnumerator ChangeDirection()
    {
        movementDir *= -1;
        transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        // Turns again after a random wait of 1 to 3 seconds.
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        StartCoroutine(ChangeDirection());
    }
}
