using UnityEngine;

/// <summary>
/// Sets the shared hostile flag and turns on every enemy listed in enemies when the scene starts.
/// </summary>
public class SpawnEnemiesScene1 : MonoBehaviour
{
    public GameObject[] enemies;

    // Start is called before the first frame update
    void Start()
    {
        GlobalInfo.isAgro = true;
        for (int x = 0; x < enemies.Length; x++)
        {
            enemies[x].SetActive(true);
        }
    }
}
