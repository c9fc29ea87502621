using UnityEngine;

/// <summary>
/// Shows the closed gate while the village is hostile and the open gate otherwise.
/// </summary>
public class GateControllerScript : MonoBehaviour
{
    public GameObject closedGate, openGate;
    // Start is called before the first frame update
    void Start()
    {
        if (GlobalInfo.isAgro)
        {
            closedGate.SetActive(true);
            openGate.SetActive(false);
        }
        else
        {
            closedGate.SetActive(false);
            openGate.SetActive(true);
        }
    }
}
