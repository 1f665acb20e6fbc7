using Keiwando.BigInteger;

/// <summary>
/// An achievement as its events report it (achievements are not built). GetReward(i) is the
/// reward of claim step i.
/// </summary>
public class AchievementModel
{
    int id;
    int currentClaimState;
    BigInteger[] rewards;

    public AchievementModel(int id, int currentClaimState, BigInteger[] rewards)
    {
        this.id = id;
        this.currentClaimState = currentClaimState;
        this.rewards = rewards;
    }

    public int GetID()
    {
        return id;
    }

    public int GetCurrentClaimState()
    {
        return currentClaimState;
    }

    public BigInteger GetReward(int index)
    {
        return rewards[index];
    }
}
