using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one tile of the board at its place.
/// </summary>
public class TilePresenter : Base
{
    public TileModel model;

    public TilePresenter Setup(TileModel model)
    {
        this.model = model;
        gameObject.name = "Tile" + model.id;
        return this;
    }
}

/// <summary>
/// Creates one TilePresenter per tile of the board, laid out in a grid under this object.
/// </summary>
public class BoardPresenter : Base
{
    public int columns = 3;
    public float tileSpacing = 1.5f;

    public List<TilePresenter> tilePresenters = new List<TilePresenter>();

    public BoardPresenter Setup(BoardModel boardModel)
    {
        foreach (var tile in boardModel.tileModels)
        {
            var tileObject = new GameObject("Tile" + tile.id);
            tileObject.transform.SetParent(transform, false);
            tileObject.transform.position = TilePosition(tile.id);
            tilePresenters.Add(tileObject.AddComponent<TilePresenter>().Setup(tile));
        }
        return this;
    }

    public Vector3 TilePosition(int tileId)
    {
        int column = tileId % columns;
        int row = tileId / columns;
        var origin = transform.position;
        return new Vector3(origin.x + (column - (columns - 1) / 2f) * tileSpacing, origin.y - row * tileSpacing, origin.z);
    }

    /// <summary>
    /// The tile whose presenter is nearest to the given position.
    /// </summary>
    public TileModel GetNearestTile(Vector3 position)
    {
        TileModel nearest = null;
        float nearestSqrDistance = float.MaxValue;
        foreach (var presenter in tilePresenters)
        {
            var offset = presenter.transform.position - position;
            float sqrDistance = offset.x * offset.x + offset.y * offset.y;
            if (sqrDistance < nearestSqrDistance)
            {
                nearestSqrDistance = sqrDistance;
                nearest = presenter.model;
            }
        }
        return nearest;
    }
}
