/*
 * Conversations of the "townLeader" NPC. The first sets playerKnowsTruth and, through choices 5,
 * leads into the options, which repeat. The second marks the good ending and closes the panel.
 * BadEnding hides the options UIElement, marks the bad ending and loads "8_Ending".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VillageLeaderDialogue : MonoBehaviour
{
    public Dialogue firstDialogue;
    public Dialogue secondDialogue;
    public Dialogue optionDialogue;
    public GameObject UIElement;

    public void TriggerFirstDialogue()
    {
        // The flags change when the dialogue starts, not when it ends.
        GlobalInfo.isAgro = false;
        GlobalInfo.playerKnowsTruth = true;
        FindObjectOfType<DialogueManager>().choices = 5;
        FindObjectOfType<DialogueManager>().StartDialogue(firstDialogue);
    }

    public void TriggerSecondDialogue()
    {
        GlobalInfo.isAgro = false;
        GlobalInfo.isBadEnding = false;
        UIElement.SetActive(false);
        FindObjectOfType<DialogueManager>().choices = -1;
        FindObjectOfType<DialogueManager>().StartDialogue(secondDialogue);
    }

    public void TriggerOptionsDialogue()
    {
        UIElement.SetActive(true);
        FindObjectOfType<DialogueManager>().choices = 5;
        FindObjectOfType<DialogueManager>().StartDialogue(optionDialogue);
    }

    public void BadEnding()
    {
        UIElement.SetActive(false);
        GlobalInfo.isBadEnding = true;
        SceneManager.LoadScene("8_Ending");
    }
}
