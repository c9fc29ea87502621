/*
 * Conversations of the "Helper" NPC. Each Trigger method sets DialogueManager.choices before
 * starting a Dialogue, and that value decides what follows. Start leads to hurt; hurt, combat and
 * lore lead back to the options, which repeat; leave, truth and sad close the panel. UIElement is
 * shown with the options and hidden when combat, leave or lore starts.
 */
using UnityEngine;

public class HelperDialogue : MonoBehaviour
{
    public Dialogue startDialogue;
    public Dialogue hurtDialogue;
    public Dialogue combatDialogue;
    public Dialogue optionsDialogue;
    public Dialogue leaveDialogue;
    public Dialogue loreDialogue;
    public Dialogue truthDialogue;
    public Dialogue sadDialogue;

    public GameObject UIElement;
    public void TriggerStartDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = 1;
        FindObjectOfType<DialogueManager>().StartDialogue(startDialogue);
    }
    
    /// <summary>
    /// Heals at the start of the hurt dialogue rather than at its end. At full health no dialogue
    /// starts, and DialogueManager's next E press goes straight to the options through choices 2.
    /// </summary>
    public void TriggerHurtDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = 2;
        if (GlobalInfo.health < 100f)
        {
            FindObjectOfType<DialogueManager>().StartDialogue(hurtDialogue);
            FindObjectOfType<PlayerMovement>().Heal();
        }
    }

    public void TriggerOptionsDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = 3;
        UIElement.SetActive(true);
        FindObjectOfType<DialogueManager>().StartDialogue(optionsDialogue);
    }

    public void TriggerCombatDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = 2;
        UIElement.SetActive(false);
        FindObjectOfType<DialogueManager>().StartDialogue(combatDialogue);
    }

    public void TriggerLeaveDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = -1;
        UIElement.SetActive(false);
        FindObjectOfType<DialogueManager>().StartDialogue(leaveDialogue);
    }

    public void TriggerLoreDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = 2;
        UIElement.SetActive(false);
        FindObjectOfType<DialogueManager>().StartDialogue(loreDialogue);
    }

    /// <summary>
    /// Truth and sad leave UIElement in whatever state it already has.
    /// </summary>
    public void TriggerTruthDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = -1;
        FindObjectOfType<DialogueManager>().StartDialogue(truthDialogue);
    }

    public void TriggerSadDialogue()
    {
        FindObjectOfType<DialogueManager>().choices = -1;
        FindObjectOfType<DialogueManager>().StartDialogue(sadDialogue);
    }

}
