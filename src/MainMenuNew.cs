using UnityEngine;

/// <summary>
/// The game's main menu. Only its sound setting is here, which the level-select screen reads.
/// </summary>
public class MainMenuNew : MonoBehaviour
{
    // Sound is on until the main menu turns it off.
    public static bool IsSound = true;
}
