using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts entity kills in the final scene and loads the good ending on the fifth.
/// </summary>
public class EndGameScript : MonoBehaviour
{
    private int numDead;
    // Start is called before the first frame update
    void Start()
    {
        numDead = 0;
    }

    public void KilledEntity()
    {
        numDead += 1;
        // Exactly 5 triggers the load; EntityScript.Die returns early if already dead, so one
        // entity counts once.
        if (numDead == 5)
        {
            GlobalInfo.isBadEnding = false;
            SceneManager.LoadScene("8_Ending");
        }
    }

}
