using UnityEngine;

/// <summary>
/// One boss; its index in gameManager.bossConfigs is the boss. hp and reward are decimal
/// BigInteger strings.
/// </summary>
public class BossConfig : ScriptableObject
{
    public string bossName;
    public string hp;
    public string reward;
}
