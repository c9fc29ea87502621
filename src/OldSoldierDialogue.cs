/*
 * Two conversations for the "OldSoldier" NPC, chosen by NPCScript from playerKnowsTruth. Both set
 * choices to -1, so the dialogue closes after its sentences with no follow-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OldSoldierDialogue : MonoBehaviour
{
   public Dialogue firstDialogue;
   public Dialogue secondDialogue;

   public void TriggerFirstDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = -1;
        FindObjectOfType<DialogueManager>().StartDialogue(firstDialogue);
    }

    public void TriggerSecondDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = -1;
        FindObjectOfType<DialogueManager>().StartDialogue(secondDialogue);
    }

}
