/*
 * Hostile melee enemy: once a Player-tagged collider enters its trigger, it turns to face it and
 * attacks after a random 0.5 to 2 s delay. It then rests 2 to 4 s and strikes once more only if
 * the player is still inside. Each attack hits every Player-layer collider near attackPoint
 * through PlayerMovement.TakeDamage. Die freezes the animator and shows deadSprite, and isDead
 * then makes every later trigger and pending attack do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackEnemyScript : MonoBehaviour
{
    /// <summary>
    /// attackRange is the radius of the hit circle; attackDamage is set in Start from the object's
    /// name.
    /// </summary>
    private float attackRange = 1f, attackDamage;
    private bool inCombat;
    public bool isDead;
    private LayerMask playerLayer;
    public Transform attackPoint;
    public Animator animator;
    public Sprite deadSprite;
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Damage depends only on the first letter of the object's name: 'A' gives 100, 'C' gives 50,
    /// anything else gives 20.
    /// </summary>
    void Start()
    {
        if (this.name[0] == 'A')
        {
            attackDamage = 100;
        }
        else if (this.name[0] == 'C')
        {
            attackDamage = 50;
        }
        else
        {
            attackDamage = 20;
        }

        isDead = false;
        playerLayer = LayerMask.GetMask ("Player");
    }

    void OnTriggerEnter2D (Collider2D col) {

        if (isDead)
        {
            return;
        }

        if (col.tag != "Player")
        {
            return;
        }

        inCombat = true;
        FacePlayer(col.transform.position.x);
        // Each trigger entry starts its own attack chain, so leaving and re-entering quickly can
        // leave two chains running at once.
        StartCoroutine("AttackNow");
        Random.Range(0.5f, 2f);
    }

    void OnTriggerExit2D (Collider2D col) {
        if (isDead)
        {
            return;
        }

        if (col.tag == "Player")
        {
            inCombat = false;
        }
    }

    private void Attack()
    {
        // Die does not stop running coroutines, so this check is what keeps a queued attack from
        // landing after death.
        if (isDead)
        {
            return;
        }

        animator.Play("AttackAnimation");

        //get all player in attack range
        Collider2D[] playerHit = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, playerLayer);

        //damage them indivuduallty
        foreach (Collider2D player in playerHit)
        {
            player.GetComponent<PlayerMovement>().TakeDamage(attackDamage);
        }
    }

    IEnumerator AttackNow()
    {
        yield return new WaitForSeconds(Random.Range(0.5f, 2f));
        Attack();
        StartCoroutine("Rest");
    }

    /// <summary>
    /// There is only one follow-up attack, because Rest does not restart AttackNow; further attacks
    /// need a new trigger entry.
    /// </summary>
    IEnumerator Rest()
    {
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        if (inCombat)
        {
            Attack();
        }
    }

    void FacePlayer(float playerX)
    {
        // Flips when the player is on the side the sprite is not facing; in this script a negative
        // x scale means facing right.
        if ((playerX > transform.position.x && transform.localScale.x > 0) || (playerX < transform.position.x && transform.localScale.x < 0))
        {
            transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    public void Die()
    {
        isDead = true;
        animator.enabled = false;
        spriteRenderer.sprite = deadSprite;
    }
}
