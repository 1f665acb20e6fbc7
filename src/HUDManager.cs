using UnityEngine;

/// <summary>
/// The in-game HUD; the tutorial points at its currency and attack-rate objects.
/// </summary>
public class HUDManager : MonoBehaviour
{
    public static HUDManager Instance { get; private set; }

    public Transform currencyTransform;
    public GameObject attackRateObject;

    void Awake()
    {
        Instance = this;
    }
}
