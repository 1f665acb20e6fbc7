/// <summary>
/// A boss as the monster book events report it (the monster book is not built).
/// </summary>
public class BossModel
{
    int id;

    public BossModel(int id)
    {
        this.id = id;
    }

    public int GetId()
    {
        return id;
    }
}
