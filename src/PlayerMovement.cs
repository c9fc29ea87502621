/*
 * Player controller: moves the transform directly from horizontal input, jumps with a physics
 * impulse, attacks enemies within a circle, and keeps health in GlobalInfo.health and the health
 * bar. GlobalInfo.canMove gates all input, so dialogue and death freeze the player. Start picks
 * speed and spawn point from the first character of the active scene's name and the story flags.
 * On death it shows a message and reloads the scene, and the next Start refills health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    public Image HealthBar;
    private float movementSpeed;
    private float jumpForce = 12f;
    private Rigidbody2D _rigidbody;
    public Animator animator;
    public SpriteRenderer spriteRenderer;
    public Sprite deadSprite;
    /// <summary>
    /// The x scale as it stands in Start; that sign faces right, and the flip code reuses it.
    /// </summary>
    private float scaleX;
    /// <summary>
    /// Kept in step with the sign of the x scale, so Update flips only on a real change of
    /// direction.
    /// </summary>
    private bool isRight;
    private bool isJumping;
    private bool isCrouching;


    public Transform attackPoint;
    public float attackRange = 0.5f;
    private LayerMask enemyLayers;
    public Text upperText;
    void Start()
    {
        // Walking speed is 6 in scenes whose names start with 4, 5 or 6, and 10 everywhere else.
        if (SceneManager.GetActiveScene().name[0] == '4' || SceneManager.GetActiveScene().name[0] == '5' || SceneManager.GetActiveScene().name[0] == '6')
        {
            movementSpeed = 6f;
        }
        else
        {
            movementSpeed = 10f;
        }
        isRight = true;
        scaleX= transform.localScale.x;
        // Returning to scene 2 or 4 with the truth known places the player at a fixed point facing
        // left. Because of the else-if order, the isAgro shift in scene 4 applies only before the
        // truth is known.
        if(SceneManager.GetActiveScene().name[0] == '2' && GlobalInfo.playerKnowsTruth)
        {
            transform.localPosition = new Vector3(135f, 2.5f, 0);
            isRight = false;
            transform.localScale = new Vector3(-1*scaleX, transform.localScale.y, transform.localScale.z);
        }
        else if (SceneManager.GetActiveScene().name[0] == '4' && GlobalInfo.playerKnowsTruth)
        {
            transform.localPosition = new Vector3(33f, 2.5f, 0);
            isRight = false;
            transform.localScale = new Vector3(-1*scaleX, transform.localScale.y, transform.localScale.z);
            
        }
        else if (SceneManager.GetActiveScene().name[0] == '4' && !GlobalInfo.isAgro)
        {
            // Moves the player 6 units left and 2 units up from the position placed in the scene.
            transform.localPosition = new Vector3(transform.position.x - 6, transform.position.y + 2, transform.position.z);
        }
        isJumping = false;
        _rigidbody = GetComponent<Rigidbody2D>();

        // Health survives the reload done by Reset, so a dead player returns with 0 health and is
        // refilled here.
        if (GlobalInfo.health <= 0)
        {
            Heal();
        }

        enemyLayers = LayerMask.GetMask ("Enemies");
        // Also undoes the false that Die set before the reload.
        GlobalInfo.canMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GlobalInfo.canMove)
        {
            return;
        }
        // The axis value, from -1 to 1, scales the speed; a value of 0 leaves the facing
        // unchanged.
        float horizMovement = Input.GetAxis("Horizontal");
        if (horizMovement < 0)
        {
            if (isRight)
            {
                isRight = false;
                transform.localScale = new Vector3(-1*scaleX, transform.localScale.y, transform.localScale.z);
            }
        }
        else if (horizMovement > 0)
        {
            if (!isRight)
            {
                isRight = true;
                transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
            }
        }
        transform.position += new Vector3(horizMovement, 0, 0) * Time.deltaTime * movementSpeed;
        // Jumps only when vertical speed is practically zero, so a jump cannot start in mid-air.
        if (Input.GetKeyDown(KeyCode.W) && Mathf.Abs(_rigidbody.velocity.y) < 0.001)
        {
            _rigidbody.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            animator.SetBool("IsJumping", true);
            isJumping = true;
        }
        // Wider threshold than the jump check; landing is taken as vertical speed near zero. Not in
        // the jump's own frame: the impulse reaches the velocity only at the next physics step.
        else if (isJumping && Mathf.Abs(_rigidbody.velocity.y) < 0.01)
        {
            isJumping = false;
            animator.SetBool("IsJumping", false);
        }
        // Attacks are blocked while jumping.
        if (Input.GetKeyDown(KeyCode.Space) && !isJumping)
        {
            Attack();
        }

        // The walk animation plays only when input exceeds a small dead zone of 0.01.
        if (Mathf.Abs(horizMovement) > 0.01)
        {
            animator.SetBool("IsWalking", true);
        }
        else
        {
            animator.SetBool("IsWalking", false);
        }
    }

    /// <summary>
    /// Every collider on the Enemies layer within attackRange of attackPoint must carry
    /// EnemyScript; each one found dies outright, with no damage amount involved.
    /// </summary>
    void Attack()
    {
        animator.Play("AttackAnimation");

        //get all enemy in ground in radius
        Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        //damage them indivuduallty
        foreach (Collider2D enemy in enemiesHit)
        {
            enemy.GetComponent<EnemyScript>().Die();
            Debug.Log("hit enemy");
        }
    }

    public void LookAtNPC(float posX)
    {
        // Uses the opposite sign rule to the NPCs: turns when the NPC is on the side the player is
        // not facing, and flips isRight to match.
        if ((posX > transform.position.x && transform.localScale.x < 0) || (posX < transform.position.x && transform.localScale.x > 0))
        {
            transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            isRight = !isRight;
        }
    }

    public void Heal()
    {
        GlobalInfo.health = 100f;
        HealthBar.fillAmount = 1;
    }

    /// <summary>
    /// Health is clamped at 0, and the bar fill is health/100. For example, a 20-point hit at 10
    /// health becomes -10, is clamped to 0, empties the bar and runs Die.
    /// </summary>
    public void TakeDamage(float damage)
    {
        GlobalInfo.health -= damage;
        if (GlobalInfo.health < 0)
        {
            GlobalInfo.health = 0;
        }
        HealthBar.fillAmount = GlobalInfo.health / 100;
        if (GlobalInfo.health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        GlobalInfo.canMove = false;
        animator.enabled = false;
        spriteRenderer.sprite = deadSprite;
        // Reset shows the message, waits 2 s, then reloads the active scene by build index;
        // GlobalInfo keeps its values across the reload.
        StartCoroutine(Reset());
    }

    IEnumerator Reset()
    {
        upperText.text = "Current Protector died. The Entity is sending another one.";
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
