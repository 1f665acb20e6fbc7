/*
 * Migrates saved map data older than version 2 by renumbering tile ids. The tile and unit lists
 * are read from player prefs as JSON. Every tile id and every unit's tileId goes through the same
 * fixed table, and both lists are written back. Because tiles and units share the table, each unit
 * still points at its renumbered tile.
 */
using SeganX;
using System.Collections.Generic;
using UnityEngine;
using Draradex.Foundation;

public class MapSaveDataTransformer : SaveDataTransformer
{
    public void Transform(int saveDataVersion)
    {
        if (saveDataVersion < 2)
        {
            var tileString = PlayerPrefsEx.GetString("TileExData");
            var unitString = PlayerPrefsEx.GetString("UnitExData");

            var tileDataList = JsonUtility.FromJson<TileDataList>(tileString);
            var unitDataList = JsonUtility.FromJson<UnitDataList>(unitString);

            // Without tile data there is nothing to migrate, so unit data is left as stored too.
            if (tileDataList == null)
                return;

            // The table is one-to-one: keys and values each cover 0 to 41 exactly once, so two old
            // ids never collide. Example: a tile saved with id 35 becomes 1, and id 0 becomes 37.
            Dictionary<int, int> dataKeys = new Dictionary<int, int>();
            dataKeys.Add(1, 0);
            dataKeys.Add(35, 1);
            dataKeys.Add(11, 2);
            dataKeys.Add(24, 3);
            dataKeys.Add(6, 4);
            dataKeys.Add(30, 5);
            dataKeys.Add(3, 6);
            dataKeys.Add(9, 7);
            dataKeys.Add(28, 8);
            dataKeys.Add(13, 9);
            dataKeys.Add(25, 10);
            dataKeys.Add(12, 11);
            dataKeys.Add(2, 12);
            dataKeys.Add(8, 13);
            dataKeys.Add(14, 14);
            dataKeys.Add(15, 15);
            dataKeys.Add(19, 16);
            dataKeys.Add(18, 17);
            dataKeys.Add(38, 18);
            dataKeys.Add(32, 19);
            dataKeys.Add(20, 20);
            dataKeys.Add(21, 21);
            dataKeys.Add(22, 22);
            dataKeys.Add(23, 23);
            dataKeys.Add(39, 24);
            dataKeys.Add(33, 25);
            dataKeys.Add(26, 26);
            dataKeys.Add(27, 27);
            dataKeys.Add(16, 28);
            dataKeys.Add(17, 29);
            dataKeys.Add(37, 30);
            dataKeys.Add(31, 31);
            dataKeys.Add(7, 32);
            dataKeys.Add(10, 33);
            dataKeys.Add(34, 34);
            dataKeys.Add(29, 35);
            dataKeys.Add(41, 36);
            dataKeys.Add(0, 37);
            dataKeys.Add(4, 38);
            dataKeys.Add(40, 39);
            dataKeys.Add(5, 40);
            dataKeys.Add(36, 41);

            foreach (var itemData in tileDataList.tileData)
            {
                // An id outside 0 to 41 throws KeyNotFoundException. Since the writes come after
                // both loops, prefs then stay unchanged.
                itemData.id = dataKeys[itemData.id];
            }

            if (unitDataList != null)
            {
                foreach (var unitData in unitDataList.unitData)
                {
                    unitData.tileId = dataKeys[unitData.tileId];
                }
            }

            PlayerPrefsEx.SetString("TileExData", JsonUtility.ToJson(tileDataList));

            if (unitDataList != null)
            {
                var unitDataListString = JsonUtility.ToJson(unitDataList);

                // An empty serialized string is not written, so the stored unit data is not
                // overwritten with it.
                if (!MonoEx.IsNullOrEmpty(unitDataListString))
                {
                    PlayerPrefsEx.SetString("UnitExData", unitDataListString);
                }
            }
        }
    }
}
