using System;
using System.Collections.Generic;

/// <summary>
/// Saved tiles of the board, kept under the PlayerPrefsEx key "TileExData".
/// </summary>
[Serializable]
public class TileDataList
{
    public List<TileData> tileData = new List<TileData>();
}

[Serializable]
public class TileData
{
    public int id;
    public bool isGold;
}

/// <summary>
/// Saved units of the board, kept under the PlayerPrefsEx key "UnitExData".
/// </summary>
[Serializable]
public class UnitDataList
{
    public List<UnitData> unitData = new List<UnitData>();
}

[Serializable]
public class UnitData
{
    public int tileId;
    public int level;
    public int boxType;
}
