using UnityEngine;

/// <summary>
/// Shows one boss (a clone of a boss prefab).
/// </summary>
public class BossPresenter : Base
{
}

/// <summary>
/// Holds the boss prefabs, one per boss config, by boss index.
/// </summary>
public class BossManager : Base
{
    public GameObject[] bossObjects;
}
