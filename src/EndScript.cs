/*
 * Ending sequence: shows the bad or good ending object according to GlobalInfo.isBadEnding and
 * hides both after 12 seconds. It then shows Credits for 10 more seconds and loads
 * "1_MainMenuScene", 22 seconds after the scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScript : MonoBehaviour
{
    public GameObject GoodEnding;
    public GameObject BadEnding;
    public GameObject Credits;
    void Start()
    {
        if (GlobalInfo.isBadEnding)
        {
            BadEnding.SetActive(true);
        }
        else
        {
            GoodEnding.SetActive(true);
        }
        StartCoroutine("DisableEnding");
    }

    IEnumerator DisableEnding()
    {
        yield return new WaitForSeconds(12f);
        GoodEnding.SetActive(false);
        BadEnding.SetActive(false);
        StartCoroutine(ShowCredits());
    }

    IEnumerator ShowCredits()
    {
        Credits.SetActive(true);
        yield return new WaitForSeconds(10f);
        SceneManager.LoadScene("1_MainMenuScene");
    }

}
