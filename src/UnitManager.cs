/*
 * Keeps the board model and the state's presenter list in step. Every added unit gets a presenter
 * through CreatePresenter, and a merge removes the dropped unit's presenter and model before
 * raising the target's level. Changes are saved with boardModel.Save and reported as events. The
 * highest level reached is kept in StateManager, so NewUnit progress fires only on a new maximum.
 * Each frame, Update turns the produce rate into whole coins. Setup must run before Update or
 * TryMerge, since both use state and boardModel.
 */
using System;
using Keiwando.BigInteger;
using SeganX;
using UnityEngine;
using Draradex;

/// <summary>
/// Places, moves and merges the units of the board, and turns their production into coins as
/// frames pass.
/// </summary>
public class UnitManager : Base
{
    /// <summary>
    /// This PlayerPrefsEx counter goes up by one on each successful merge. It is passed in
    /// MergeSucceededEvent and TutorialMergeEvent.
    /// </summary>
    public const string MergeCountKey = "MergeCountEx";

    public State_InGame state;
    public BoardModel boardModel;

    /// <summary>
    /// Coins earned but not yet paid. After each payout the remainder stays below 1.
    /// </summary>
    double coinFraction;

    /// <summary>
    /// Creates a presenter for every unit already on the board (the saved board).
    /// </summary>
    public UnitManager Setup(State_InGame state, BoardModel boardModel)
    {
        this.state = state;
        this.boardModel = boardModel;
        foreach (var unit in boardModel.unitModels)
        {
            CreatePresenter(unit);
        }
        return this;
    }

    void Update()
    {
        // Rule: coins = produce rate (coins per second) x frame time; fractions carry over.
        coinFraction += (double)ProduceRateValue() * Time.deltaTime;
        // For example, a rate of 3 with 0.02 s frames adds 0.06 per frame. After 17 frames the
        // total is 1.02, so 1 coin is paid and 0.02 is kept.
        if (coinFraction >= 1)
        {
            long whole = (long)Math.Floor(coinFraction);
            coinFraction -= whole;
            UserSystem.Instance.AddCurrency(whole);
        }
    }

    public UnitPresenter GenerateUnit(TileModel tile, int level, bool isFromShop, BoxType boxType)
    {
        if (tile == null || !tile.IsFree())
        {
            Debug.LogWarning("GenerateUnit: no free tile");
            return null;
        }
        // Keeps the level a valid unitConfigs index. With 10 configs, a requested level of 12
        // becomes 9.
        level = Mathf.Clamp(level, 0, MaxLevel());
        var unit = boardModel.AddUnit(tile, level, boxType, isFromShop || boxType == BoxType.Prize);
        var presenter = CreatePresenter(unit);
        boardModel.Save();

        // This is recorded for every generated unit, new level or not.
        StateManager.Instance.SetLastGeneratedUnitTileId(tile.id);
        // The level is compared with the stored maximum before that maximum is raised. This way
        // NewUnit fires only the first time a level appears.
        if (level > StateManager.Instance.GetMaxUnitLevel())
        {
            StateManager.Instance.SetMaxUnitLevel(level);
            Propagate(new ProgressEvent(ProgressType.NewUnit, level, tile.id));
        }
        Propagate(new UnitGeneratedEvent(boxType, unit, tile));
        return presenter;
    }

    /// <summary>
    /// Drops the unit of tile from on tile to: same level merges into level + 1 on to, an empty
    /// tile moves it, anything else fails (MergeFailedEvent) and the unit goes back.
    /// </summary>
    public bool TryMerge(TileModel from, TileModel to)
    {
        var presenter = GetPresenter(from);
        // A drop outside any tile, or back on its own tile, snaps the unit back into place.
        if (to == null || to == from)
        {
            presenter.Refresh();
            return false;
        }

        var unit = from.unit;
        // A plain move counts as no merge and raises no events. The drag tutorial action still
        // runs.
        if (to.IsFree())
        {
            boardModel.MoveUnit(unit, to);
            boardModel.Save();
            presenter.Refresh();
            RunDragTutorialAction(presenter);
            return true;
        }

        var target = to.unit;
        // The levels must match, and the top level cannot merge because level + 1 would have no
        // config.
        if (target.GetLevel() != unit.GetLevel() || unit.GetLevel() >= MaxLevel())
        {
            presenter.Refresh();
            Propagate(new MergeFailedEvent(from.id, to.id));
            return false;
        }

        // Rule: the dropped unit disappears and the unit on the target tile goes one level up.
        Action dragAction = presenter.drag.TutorialAction;
        presenter.drag.TutorialAction = null;
        state.unitPresenters.Remove(presenter);
        Destroy(presenter.gameObject);
        boardModel.RemoveUnit(unit);
        int newLevel = target.GetLevel() + 1;
        target.SetLevel(newLevel);
        GetPresenter(to).Refresh();
        boardModel.Save();
        SFXManager.Instance.PlayMergeSound();

        int mergeCount = PlayerPrefsEx.GetInt(MergeCountKey, 0) + 1;
        PlayerPrefsEx.SetInt(MergeCountKey, mergeCount);

        Propagate(new MergeSucceededEvent(newLevel, mergeCount, from.id, to.id));
        Propagate(new ProgressEvent(ProgressType.UnitLevelUp, newLevel, to.id));
        // For example, merging two level-3 units while the maximum is 3 stores a maximum of 4 and
        // opens the new-item popup.
        if (newLevel > StateManager.Instance.GetMaxUnitLevel())
        {
            StateManager.Instance.SetMaxUnitLevel(newLevel);
            Propagate(new ProgressEvent(ProgressType.NewUnit, newLevel, to.id));
            gameManager.OpenPopup<Popup_NewItem>().Setup(newLevel);
        }
        if (!StateManager.Instance.GetIsFinishedTutorial())
        {
            Propagate(new TutorialMergeEvent(mergeCount, newLevel));
        }
        boardModel.NotifyMerge(newLevel, from.id, to.id);
        if (boardModel.TutorialAction != null)
            boardModel.TutorialAction();
        if (dragAction != null)
            dragAction();
        return true;
    }

    public BigInteger GetRealProduceRate()
    {
        return RealProduceRateValue();
    }

    public BigInteger GetProduceRate()
    {
        return ProduceRateValue();
    }

    /// <summary>
    /// Rule: the real produce rate is the sum of unitConfigs[level].production over the units.
    /// </summary>
    public long RealProduceRateValue()
    {
        long rate = 0;
        var configs = gameManager.unitConfigs;
        foreach (var unit in boardModel.unitModels)
        {
            // For example, units at levels 0, 0 and 2 with productions 1, 1 and 5 give a rate of
            // 7.
            rate += configs[unit.GetLevel()].production;
        }
        return rate;
    }

    public long ProduceRateValue()
    {
        return RealProduceRateValue() * state.ProductionCoefficient();
    }

    public UnitPresenter GetPresenter(TileModel tile)
    {
        foreach (var presenter in state.unitPresenters)
        {
            // This searches by tile and returns null when no presenter stands on that tile.
            if (presenter.model.tileModel == tile)
                return presenter;
        }
        return null;
    }

    public Vector3 TilePosition(TileModel tile)
    {
        return state.boardPresenter.TilePosition(tile.id);
    }

    int MaxLevel()
    {
        return gameManager.unitConfigs.Length - 1;
    }

    UnitPresenter CreatePresenter(UnitModel unit)
    {
        var unitObject = new GameObject("Unit");
        var presenter = unitObject.AddComponent<UnitPresenter>();
        presenter.Setup(unit, this);
        state.unitPresenters.Add(presenter);
        return presenter;
    }

    void RunDragTutorialAction(UnitPresenter presenter)
    {
        // The pinned drop target is cleared after a move, so the next drag lands where it is
        // dropped.
        presenter.drag.forceToDrop = -1;
        var action = presenter.drag.TutorialAction;
        presenter.drag.TutorialAction = null;
        if (action != null)
            action();
    }

    void Propagate(Draradex.Foundation.Base.GameEvent evt)
    {
        CommonServices.EventManager().Propagate(evt, this);
    }
}
