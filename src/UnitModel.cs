/// <summary>
/// One unit on the board: its level (index into gameManager.unitConfigs) and the tile it stands on.
/// </summary>
public class UnitModel
{
    public TileModel tileModel;
    public BoxType boxType;
    // Rule: a unit from the shop or a prize comes boxed; the box is only a flag that Unbox clears.
    public bool isBoxed;
    int level;

    public UnitModel(int level, TileModel tileModel, BoxType boxType, bool isBoxed)
    {
        this.level = level;
        this.tileModel = tileModel;
        this.boxType = boxType;
        this.isBoxed = isBoxed;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }
}
