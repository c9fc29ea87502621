/*
 * Serializable list of sentences, edited in the inspector as multi-line text.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    [TextArea(3, 10)]
    [SerializeField]
    public string[] sentences;
}
