/*
 * Sets up the in-game screen when it starts. The game manager's shared board model is handed to
 * the board presenter and the unit manager. The rate reward is linked to the unit manager's real
 * produce rate, and the invitation rewards to the board's gold-tile setter. The button handlers
 * open popups. The production coefficient exposed here is read by the unit manager on every frame.
 */
using System.Collections.Generic;
using SeganX;
using UnityEngine;
using Draradex;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Presentation.UI;

/// <summary>
/// The in-game state: the board and its units, the tapper, double production, the bosses, the
/// attack bar and the soldier shop. Everything is set up in Start, once the state is on top.
/// </summary>
public class State_InGame : GameState
{
    public GameObject shopButton;
    public AttackManager attackManager;
    public Tapper tapper;
    public DoubleProductManager doubleProductManager;
    public UnitManager unitManager;
    public BoardPresenter boardPresenter;
    public List<UnitPresenter> unitPresenters = new List<UnitPresenter>();
    public BossManager bossManager;

    public BoardModel boardModel;
    RateRewardManager rateRewardManager;

    void Start()
    {
        // The board model must be taken before the setups below, which all receive it. The tapper
        // needs its state before any tap, because SetTapValue reaches the unit manager through it.
        boardModel = gameManager.boardModel;
        tapper.state = this;
        SFXManager.Instance.PlayMainMusic();
        boardPresenter.Setup(boardModel);
        unitManager.Setup(this, boardModel);
        // A method is passed rather than a value, so the reward follows the production rate at the
        // time it is asked for.
        rateRewardManager = new RateRewardManager(unitManager.GetRealProduceRate);

        ServiceLocator.Find<InvitationRewardManager>().Setup(boardModel.SetGoldTile);

        attackManager.Setup(this);
        shopButton.SetActive(true);

        // Raised after unitManager.Setup, so the empty tile count reflects the saved board with
        // its units in place.
        CommonServices.EventManager().Propagate(new UnitManagerInitializedEvent(boardModel.EmptyTileCount()), this);

        if (!StateManager.Instance.GetIsFinishedTutorial())
        {
            gameManager.OpenPopup<Popup_Tutorial>().Setup(this, boardModel, boardModel.unitModels);
        }
    }

    /// <summary>
    /// Opens the soldier shop (every caller passes true).
    /// </summary>
    public Popup_SoldierShop EnableWarehousePanel(bool enable)
    {
        var shop = gameManager.OpenPopup<Popup_SoldierShop>().Setup(this);
        ServiceLocator.Find<IntrestitialAdvertismentPolicyManager>().TryShowSoldierShopIntrestialAd();
        return shop;
    }

    public int ProductionCoefficient()
    {
        // For example, with double production active, a real rate of 30 coins per second becomes
        // 60.
        return doubleProductManager.IsActive() ? 2 : 1;
    }

    public void InvitationButton()
    {
        gameManager.OpenPopup<Popup_UserInvitation>().Setup(ServiceLocator.Find<InvitationRewardManager>(), ServiceLocator.Find<SocialSharingManager>());
    }

    public void RateButton()
    {
        // Nothing opens while the rate reward is disabled or the player has already rated.
        if (rateRewardManager.IsEnable && !StateManager.Instance.IsRatedBefore())
        {
            gameManager.OpenPopup<Popup_Rate>().Setup(rateRewardManager.GetReward(), rateRewardManager.RequestRate);
        }
    }

    public void AttackButton()
    {
        attackManager.AttackButtonCallback(true);
    }

    public void ShopButton()
    {
        EnableWarehousePanel(true);
    }
}
