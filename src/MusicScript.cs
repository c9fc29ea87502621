using UnityEngine;

/// <summary>
/// Plays source2 instead of source1 once the village has turned hostile.
/// </summary>
public class MusicScript : MonoBehaviour
{
    public AudioSource source1;
    public AudioSource source2;
    // Start is called before the first frame update
    void Start()
    {
        // Re-entering a scene while hostile picks the combat music straight away.
        if (GlobalInfo.isAgro)
        {
            SwitchMusic();
        }
    }

    public void SwitchMusic()
    {
        source1.Stop();
        source2.Play();
    }
}
