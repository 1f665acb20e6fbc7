/// <summary>
/// One option a royal courier offers (the courier feature is not built).
/// </summary>
public class RoyalCourierOption
{
    public int id;

    public RoyalCourierOption(int id)
    {
        this.id = id;
    }
}

/// <summary>
/// A royal courier with its two options, as the courier events report it.
/// </summary>
public class RoyalCourierModel
{
    RoyalCourierOption option1;
    RoyalCourierOption option2;

    public RoyalCourierModel(RoyalCourierOption option1, RoyalCourierOption option2)
    {
        this.option1 = option1;
        this.option2 = option2;
    }

    public int GetOptionID1()
    {
        return option1.id;
    }

    public int GetOptionID2()
    {
        return option2.id;
    }
}
