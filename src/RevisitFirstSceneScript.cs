/*
 * Sets up the first scene on return, from the story flags. Once the truth is known, the first
 * enemy is gone and the gates stay open but inactive. isAgro is checked second, so it wins: the
 * gates close and the enemies spawn.
 */
using UnityEngine;

public class RevisitFirstSceneScript : MonoBehaviour
{
    public GameObject firstEnemy;
    public GameObject openGates;
    public GameObject spawnEnemies;
    public GameObject closedGates;

    void Start()
    {
        if (GlobalInfo.playerKnowsTruth)
        {
            firstEnemy.SetActive(false);
            // With OpenGatesScript disabled, the open gates show no prompt.
            openGates.GetComponent<OpenGatesScript>().enabled = false;
            closedGates.SetActive(false);
            openGates.SetActive(true);
        }

        if (GlobalInfo.isAgro)
        {
            firstEnemy.SetActive(false);
            spawnEnemies.SetActive(true);
            openGates.SetActive(false);
            closedGates.SetActive(true);
        }
    }
}
