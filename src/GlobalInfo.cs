/*
 * Static game state shared between scripts that survives scene loads; MainMenuScript.PlayGame
 * resets it to these values.
 */
using UnityEngine;

public static class GlobalInfo
{

    public static bool isAgro = false;
    public static bool canMove = true;
    public static bool playerKnowsTruth = false;
    public static bool atFinalScene = false;
    public static bool isBadEnding = true;
    public static float health = 100;

}
