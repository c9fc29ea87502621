/*
 * Plays a Dialogue one sentence at a time: StartDialogue queues its sentences, each E press types
 * the next one a character per frame, and an empty queue ends it. EndDialogue reads choices, which
 * the NPC dialogue scripts set before each start. It then either chains into another
 * HelperDialogue or VillageLeaderDialogue conversation, or closes the panel and hands control back
 * through GlobalInfo.canMove and the NPC's NPCScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public Text dialogueText;
    public Text upperText;
    public GameObject image;
    private Queue<string> sentences;

    /// <summary>
    /// True from StartDialogue until the panel closes; Update ignores E while it is false.
    /// </summary>
    private bool inSentence;

    public GameObject NPC;
    /// <summary>
    /// A value of 5 chains into VillageLeaderDialogue's options; any value not tested in
    /// EndDialogue closes the dialogue.
    /// </summary>
    public int choices; // 1 choice = 1st dialogue, 2 choices = 2nd dialogue, 3 options = options, -1 choice = no more dialogue
    // Start is called before the first frame update
    void Start()
    {
        inSentence = false;
        sentences = new Queue<string>();
    }

    void Update()
    {
        if (!inSentence)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            DisplayNextSentence();
        }
    }

    public void StartDialogue (Dialogue dialogue)
    {
        // Disabled so that its Update cannot restart the conversation on E presses while this one
        // runs; EndDialogue re-enables it.
        NPC.GetComponent<NPCScript>().enabled = false;
        image.SetActive(true);
        upperText.text = "Press E to continue.";
        sentences.Clear();
        inSentence = true;

        foreach(string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
        // Stops the previous sentence's typing, so pressing E mid-sentence jumps straight to the
        // next one.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence (string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return null; 
        }
    }

    void EndDialogue()
    {
        // Chaining starts a new dialogue without closing the panel. With choices 1 and full
        // health, TriggerHurtDialogue starts nothing but sets choices to 2, so the queue stays
        // empty and the next E press comes back here and opens the options.
        if (choices == 1)
        {
            NPC.GetComponent<HelperDialogue>().TriggerHurtDialogue();
            return;
        }
        else if (choices == 2)
        {
            NPC.GetComponent<HelperDialogue>().TriggerOptionsDialogue();
            return;
        }
        else if (choices == 3)
        {
            // TriggerOptionsDialogue sets choices to 3 itself, so the options repeat after each
            // reading until another call sets a different value.
            NPC.GetComponent<HelperDialogue>().TriggerOptionsDialogue();
            return;
        }
        else if (choices == 5)
        {
            NPC.GetComponent<VillageLeaderDialogue>().TriggerOptionsDialogue();
            return;
        }

        image.SetActive(false);
        upperText.text = "";
        inSentence = false;
        dialogueText.text = "";
        GlobalInfo.canMove = true;
        NPC.GetComponent<NPCScript>().enabled = true;
    }
}
