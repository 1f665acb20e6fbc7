using System;
using System.Collections.Generic;
using SeganX;
using UnityEngine;

/// <summary>
/// One slot of the board. A tile holds at most one unit; the gold tile is the invitation reward.
/// </summary>
public class TileModel
{
    public int id;
    public bool isGold;
    public UnitModel unit;

    public TileModel(int id)
    {
        this.id = id;
    }

    public bool IsFree()
    {
        return unit == null;
    }
}

/// <summary>
/// The board: a fixed set of tiles and the units on them, saved as TileDataList/UnitDataList under
/// the PlayerPrefsEx keys "TileExData" and "UnitExData".
/// </summary>
public class BoardModel
{
    // Rule: the board has 42 tiles, ids 0..41, the ids the save-data migration maps onto.
    public const int TileCount = 42;
    public const string TileDataKey = "TileExData";
    public const string UnitDataKey = "UnitExData";

    public List<TileModel> tileModels = new List<TileModel>();
    public List<UnitModel> unitModels = new List<UnitModel>();
    public Action TutorialAction;

    List<Action<int, int, int>> mergeCallbacks = new List<Action<int, int, int>>();

    public BoardModel()
    {
        for (int i = 0; i < TileCount; i++)
        {
            tileModels.Add(new TileModel(i));
        }
        Load();
        FinishManager.SaveData += Save;
    }

    public bool CanGenerate()
    {
        return GetFreeTile() != null;
    }

    /// <summary>
    /// The free tile with the lowest id, or null when the board is full.
    /// </summary>
    public TileModel GetFreeTile()
    {
        foreach (var tile in tileModels)
        {
            if (tile.IsFree())
                return tile;
        }
        return null;
    }

    public int EmptyTileCount()
    {
        int count = 0;
        foreach (var tile in tileModels)
        {
            if (tile.IsFree())
                count++;
        }
        return count;
    }

    public TileModel GetTile(int id)
    {
        if (id < 0 || id >= tileModels.Count)
            return null;
        return tileModels[id];
    }

    /// <summary>
    /// The callback gets (level after the merge, start tile id, end tile id).
    /// </summary>
    public void RegisterMergeEvent(Action<int, int, int> callback)
    {
        mergeCallbacks.Add(callback);
    }

    public void NotifyMerge(int level, int startTileId, int endTileId)
    {
        foreach (var callback in mergeCallbacks.ToArray())
        {
            callback(level, startTileId, endTileId);
        }
    }

    public UnitModel AddUnit(TileModel tile, int level, BoxType boxType, bool isBoxed)
    {
        var unit = new UnitModel(level, tile, boxType, isBoxed);
        tile.unit = unit;
        unitModels.Add(unit);
        return unit;
    }

    public void RemoveUnit(UnitModel unit)
    {
        unit.tileModel.unit = null;
        unitModels.Remove(unit);
    }

    public void MoveUnit(UnitModel unit, TileModel target)
    {
        unit.tileModel.unit = null;
        unit.tileModel = target;
        target.unit = unit;
    }

    /// <summary>
    /// Marks one tile as the gold tile: the first free tile that is not gold yet, else the first
    /// tile that is not gold. Saved at once.
    /// </summary>
    public void SetGoldTile()
    {
        TileModel chosen = null;
        foreach (var tile in tileModels)
        {
            if (!tile.isGold && tile.IsFree())
            {
                chosen = tile;
                break;
            }
        }
        if (chosen == null)
        {
            foreach (var tile in tileModels)
            {
                if (!tile.isGold)
                {
                    chosen = tile;
                    break;
                }
            }
        }
        if (chosen != null)
            chosen.isGold = true;
        Save();
    }

    public void Save()
    {
        var tiles = new TileDataList();
        foreach (var tile in tileModels)
        {
            tiles.tileData.Add(new TileData { id = tile.id, isGold = tile.isGold });
        }
        var units = new UnitDataList();
        foreach (var unit in unitModels)
        {
            units.unitData.Add(new UnitData { tileId = unit.tileModel.id, level = unit.GetLevel(), boxType = (int)unit.boxType });
        }
        PlayerPrefsEx.SetString(TileDataKey, JsonUtility.ToJson(tiles));
        PlayerPrefsEx.SetString(UnitDataKey, JsonUtility.ToJson(units));
    }

    public void Load()
    {
        var tiles = JsonUtility.FromJson<TileDataList>(PlayerPrefsEx.GetString(TileDataKey));
        if (tiles != null)
        {
            foreach (var data in tiles.tileData)
            {
                GetTile(data.id).isGold = data.isGold;
            }
        }

        var units = JsonUtility.FromJson<UnitDataList>(PlayerPrefsEx.GetString(UnitDataKey));
        if (units != null)
        {
            int maxLevel = Base.gameManager.unitConfigs.Length - 1;
            foreach (var data in units.unitData)
            {
                // Units on taken tiles, or of unknown levels, are dropped.
                var tile = GetTile(data.tileId);
                if (!tile.IsFree() || data.level < 0 || data.level > maxLevel)
                    continue;
                AddUnit(tile, data.level, (BoxType)data.boxType, false);
            }
        }
    }
}
