/*
 * Talk trigger for NPCs. While the player stands inside, E turns the player toward the NPC and,
 * outside the final scene, the NPC toward the player. It then locks movement and picks a dialogue
 * from the object's name and the GlobalInfo flags. DialogueManager disables this component during
 * the conversation and re-enables it at the end, so E presses during dialogue do not retrigger it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCScript : MonoBehaviour
{
    public Text UIElement;
    private GameObject player;
    private bool isIn;

    void Start()
    {
        isIn = false;
    }

    void Update()
    {
        if (isIn && Input.GetKeyDown(KeyCode.E))
        {
            // Looked up by object name on each press, so an object named "Player" carrying
            // PlayerMovement must exist.
            player = GameObject.Find("Player");
            player.GetComponent<PlayerMovement>().LookAtNPC(this.transform.position.x);
            // At the final scene the NPC keeps its orientation and only the player turns.
            if(!GlobalInfo.atFinalScene)
            {
                FacePlayer(player.transform.position.x);
            }
            TriggerCorrectDialogue();
            
        }
    }

    /// <summary>
    /// Public wrapper that turns the NPC toward a given x position.
    /// </summary>
    public void Dialog(float playerX)
    {
        FacePlayer(playerX);
    }

    void FacePlayer(float playerX)
    {
        // Same flip rule as AttackEnemyScript: a negative x scale means facing right, the opposite
        // of the player's rule in LookAtNPC.
        if ((playerX > transform.position.x && transform.localScale.x > 0) || (playerX < transform.position.x && transform.localScale.x < 0))
        {
            transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Player")
        {
            UIElement.text = "Press E to talk.";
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

    private void TriggerCorrectDialogue ()
    {
        // Cleared before the name checks; DialogueManager.EndDialogue sets it back to true when
        // the conversation closes.
        GlobalInfo.canMove = false;

        // Helper gives its start dialogue before the truth is known, then the truth dialogue, or
        // the sad one at the final scene.
        if (this.name == "Helper")
        {
            if (!GlobalInfo.playerKnowsTruth)
            {
                this.GetComponent<HelperDialogue>().TriggerStartDialogue();
            }
            else
            {
                if (!GlobalInfo.atFinalScene)
                {
                    this.GetComponent<HelperDialogue>().TriggerTruthDialogue();
                }
                else
                {
                    this.GetComponent<HelperDialogue>().TriggerSadDialogue();
                }
            }
            return;
        }
        else if (this.name == "OldSoldier")
        {
            // OldSoldier switches to its second dialogue once playerKnowsTruth is set.
            if (GlobalInfo.playerKnowsTruth)
            {
                this.GetComponent<OldSoldierDialogue>().TriggerSecondDialogue();
            }
            else
            {
                this.GetComponent<OldSoldierDialogue>().TriggerFirstDialogue();
            }
            return;
        }
        else if (this.name == "townLeader")
        {
            // townLeader's first dialogue sets playerKnowsTruth itself, so every later talk gives
            // the second one.
            if (!GlobalInfo.playerKnowsTruth)
            {
                this.GetComponent<VillageLeaderDialogue>().TriggerFirstDialogue();
            }
            else
            {
                this.GetComponent<VillageLeaderDialogue>().TriggerSecondDialogue();
            }
            return;
        }
    }
}
