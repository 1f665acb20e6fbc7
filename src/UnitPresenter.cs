using System;
using UnityEngine;

/// <summary>
/// Shows one unit on its tile. Its drag part (UnitDrag, on the same object) moves or merges it.
/// </summary>
public class UnitPresenter : Base
{
    public UnitModel model;
    public UnitDrag drag;
    public UnitManager unitManager;

    public UnitPresenter Setup(UnitModel model, UnitManager unitManager)
    {
        this.model = model;
        this.unitManager = unitManager;
        drag = gameObject.AddComponent<UnitDrag>();
        drag.presenter = this;
        Refresh();
        return this;
    }

    /// <summary>
    /// Puts the unit back on its tile and names it after its level.
    /// </summary>
    public void Refresh()
    {
        gameObject.name = "Unit" + model.GetLevel() + (model.isBoxed ? "_Box" : "");
        transform.SetParent(unitManager.transform);
        transform.position = unitManager.TilePosition(model.tileModel);
    }

    /// <summary>
    /// Opens the box of a unit that came boxed (from the shop or as a prize).
    /// </summary>
    public void Unbox()
    {
        if (!model.isBoxed)
            return;
        model.isBoxed = false;
        Refresh();
    }
}

/// <summary>
/// The drag part of a unit: dropping it on a tile moves it there or merges it with the unit there.
/// forceToDrop (a tile index, -1 for none) pins the drop target; TutorialAction runs once after a
/// drop that moved or merged the unit.
/// </summary>
public class UnitDrag : Base
{
    public UnitPresenter presenter;
    public Action TutorialAction;
    public int forceToDrop = -1;

    /// <summary>
    /// Drops on the tile nearest to the position (or on the pinned tile).
    /// </summary>
    public bool Drop(Vector3 position)
    {
        return Drop(presenter.unitManager.state.boardPresenter.GetNearestTile(position));
    }

    public bool Drop(TileModel target)
    {
        if (forceToDrop != -1)
        {
            target = presenter.unitManager.boardModel.GetTile(forceToDrop);
        }
        return presenter.unitManager.TryMerge(presenter.model.tileModel, target);
    }
}
