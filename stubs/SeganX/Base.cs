// Stand-in for the SeganX framework's Base behaviour (global namespace): the root of the game's behaviours.
using UnityEngine;

public class Base : MonoBehaviour
{
    /// <summary>
    /// The game's manager; SeganX.Game sets it in its Awake.
    /// </summary>
    public static SeganX.Game gameManager { get; set; }
}
