/*
 * Runs the tutorial as a sequence of Tutorial items indexed by currentLevel. Setup resumes from
 * the last saved checkpoint id, and one frame later PrepareLevel lays out the current item: it
 * resets the pointers, highlight, message dialog, touch blocker and HUD buttons from the item's
 * flags, then acts on its TutorialState. Each state either advances at once by calling
 * GoToNextState, or arms a continuation that calls it later: a timer coroutine, a unit's drag
 * callback, or boardModel.TutorialAction set to CheckMergeCount or CheckCreateNewItemInShopState.
 * GoToNextState reports funnel steps, increments currentLevel and prepares the next item, or ends
 * the tutorial after the last one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using SeganX;
using Draradex;
using Draradex.Foundation;
using Draradex.Foundation.Base;

public class Popup_Tutorial : GameState
{
    public Transform canvasTutorialTransform;
    public Transparenter transparenter;
    public State_InGame state_InGame;
    public BoardModel boardModel;
    public List<UnitModel> unitModels;
    /// <summary>
    /// Copy of the current item's datas, rebuilt in every PrepareLevel. Most states read a tile
    /// index from data[0] and a second value from data[1].
    /// </summary>
    List<int> data = new List<int>();
    /// <summary>
    /// Ordered tutorial steps. currentLevel is the index of the active one, and running past the
    /// last entry ends the tutorial.
    /// </summary>
    public Tutorial[] items;

    public PointerScript pointer;
    public PointerScript dragPointer;

    /// <summary>
    /// Anchor moved onto the current step's target (tapper, HUD element, tile or shop button). The
    /// pointer and highlight are placed from its position. It is hidden at the start of every step
    /// and re-shown only by the states that use it.
    /// </summary>
    public Transform smallButotn;

    public Animator messageAnimation;
    public Transform messageUpPosition;
    public Transform messageDownPosition;
    public Text messageText;
    public GameObject messageDialogObject;

    /// <summary>
    /// Shown on steps that advance through their own action; hidden on steps that show
    /// goToNextLevelObject. A few waiting states hide it again so the player can use the board.
    /// </summary>
    public GameObject blockTouchPanel;
    public GameObject goToNextLevelObject;

    /// <summary>
    /// Set only by the WarehouseButton step and read by SelectShopItem and BuyItem. Those steps
    /// therefore need a WarehouseButton step earlier in the same run, or this field is still null
    /// when they dereference it.
    /// </summary>
    Popup_SoldierShop popup_SoldierShop;
    TilePresenter tile;
    int currentCheckPointState;
    string currentCheckpointId;
    /// <summary>
    /// Index into items. It stays 0 on a fresh component when the saved checkpoint id matches no
    /// item.
    /// </summary>
    int currentLevel;

    /// <summary>
    /// Incremented by CheckMergeCount during a WaitForXMerge step and reset to 0 when that step
    /// starts. mergeMax holds that step's datas[0].
    /// </summary>
    int mergeCounter;
    int mergeMax;

    public Popup_Tutorial Setup(State_InGame state_InGame, BoardModel boardModel, List<UnitModel> unitModels)
    {
        this.boardModel = boardModel;
        this.unitModels = unitModels;
        this.state_InGame = state_InGame;

        CommonServices.ConfigurationManager().Configure(this);
        currentCheckPointState = StateManager.Instance.GetLastTutorialState();
        currentCheckpointId = StateManager.Instance.GetLastTutorialId();
        // An empty saved id means no checkpoint has been stored yet, so the start event is sent
        // only on a first run.
        if(currentCheckpointId == string.Empty)
        {
            CommonServices.EventManager().Propagate(new TutorialStartedEvent(), this);
        }
        // Resume point: the first item whose id equals the saved checkpoint id. Items between
        // checkpoints are replayed after a restart.
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i].id.Equals(currentCheckpointId))
            {
                currentLevel = i;
                break;
            }
        }
       
         
        
        // IStart delays the first PrepareLevel to the end of the frame, so Setup returns before
        // any step runs. States that advance at once would otherwise chain their calls inside
        // Setup.
        StartCoroutine(IStart());

        return this;
    }
    public IEnumerator IStart()
    {
        yield return new WaitForEndOfFrame();
        PrepareLevel();
    }
    /// <summary>
    /// Left empty so a back request cannot close the tutorial. The state closes only through
    /// base.Back in GoToNextState after the last item.
    /// </summary>
    public override void Back()
    {
        
    }
    public void GoToNextState()
    {
        // Reports a funnel step only for items with a nonzero tut_state, and only once per device.
        // The PlayerPrefs key "FTUE_TUT" plus the tut_state value is set to 1 after the first
        // report. Example: tut_state 3 uses key FTUE_TUT3, so replaying that step after a restart
        // sends nothing.
        if(items[currentLevel].tut_state != 0 && PlayerPrefs.GetInt("FTUE_TUT"+items[currentLevel].tut_state, 0) == 0)
        {
            ServiceLocator.Find<EventManager>().Propagate(new TutorialStepEvent(items[currentLevel].tut_funel,true), this);
            PlayerPrefs.SetInt("FTUE_TUT" + items[currentLevel].tut_state, 1);
        }
        currentLevel++;
        // Past the last item the tutorial is marked finished and ended, and the method returns
        // before PrepareLevel would index beyond items.
        if(currentLevel >= items.Length)
        {
            StateManager.Instance.SetIsFinishedTutorial(true);
            CommonServices.EventManager().Propagate(new TutorialEndedEvent(), this);
            AdManager.Instance.ForceStartCoroutins();
            base.Back();
            return;
        }
        // States that finish immediately call GoToNextState again from inside PrepareLevel. A run
        // of such steps therefore nests these calls on the stack.
        PrepareLevel();
        
    }
    public void PrepareLevel()
    {
        if(currentLevel < 25)
        {
            state_InGame.shopButton.SetActive(false);
        }
        else
        {
            state_InGame.shopButton.SetActive(true);
        }

        if (currentLevel < 17)
        {
            state_InGame.attackManager.attackButtonObject.gameObject.SetActive(false);
        }
        else
        {
            state_InGame.attackManager.attackButtonObject.gameObject.SetActive(true);
        }
        // Every step starts with this flag false. Only the WaitForXMerge,
        // WaitForReachConditionToBuyShop and TapperShowForSeconds states set it back to true.
        state_InGame.tapper.isWaitForCreateNewItemInShop = false;
        transparenter.DisableTransparent();
        // A step whose datas is shorter than what its state reads fails on indexing. For example,
        // PlaceBuilding and DragBuilding read two entries.
        data.Clear();
        
        for (int i = 0; i < items[currentLevel].datas.Length; i++)
        {
            data.Add(items[currentLevel].datas[i]);
        }

        if(tile != null)
        {
            GameObject.DestroyObject(tile.gameObject);
            tile = null;
        }
        dragPointer.DisablePointer();
        pointer.DisablePointer();
        // Only checkpoint items are saved as the resume point for Setup.
        if (items[currentLevel].isCheckpoint)
        {
            StateManager.Instance.SetLastTutorialId(items[currentLevel].id);
        }
        smallButotn.gameObject.SetActive(false);
        // Exactly one of the next-step button and the touch blocker is shown for each step.
        if (items[currentLevel].isGoNextLevelWithButton)
        {
            goToNextLevelObject.SetActive(true);
            blockTouchPanel.SetActive(false);
        }
        else
        {
            goToNextLevelObject.SetActive(false);
            blockTouchPanel.SetActive(true);
        }

        if (items[currentLevel].isShowShopButtonObject)
        {
            state_InGame.shopButton.SetActive(true);
        }
        else
        {
            state_InGame.shopButton.SetActive(false);
        }

        if (items[currentLevel].isShowAttackButtonObject)
        {
            state_InGame.attackManager.attackButtonObject.gameObject.SetActive(true);
        }
        else
        {
            state_InGame.attackManager.attackButtonObject.gameObject.SetActive(false);
        }

        if (items[currentLevel].isShowDoubleCoinButtonObject)
        {
            state_InGame.doubleProductManager.doubleCoinButtonBoldAnimation.gameObject.SetActive(true);
        }
        else
        {
            state_InGame.doubleProductManager.doubleCoinButtonBoldAnimation.gameObject.SetActive(false);
        }

        // message is a language key. Its localized string is passed through
        // GetPersianTextWithEnter with 24 before display, and an empty key hides the dialog.
        if (items[currentLevel].message != string.Empty)
        {
            messageDialogObject.SetActive(true);
            messageText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey(items[currentLevel].message), 24);
            if (items[currentLevel].isUpMessage)
            {
                messageDialogObject.transform.position = messageUpPosition.position;
            }
            else
            {
                messageDialogObject.transform.position = messageDownPosition.position;
            }

            if (items[currentLevel].isMessageAnim)
            {
                messageAnimation.enabled = true;
            }
            else
            {
                // Without the animator, the scale is set back to 1 so the dialog does not keep a
                // scale the animation may have left on it.
                messageAnimation.enabled = false;
                messageDialogObject.transform.localScale = Vector3.one;
            }
        }
        else
        {
            messageDialogObject.SetActive(false);
        }
        // Each state either advances immediately or sets up a pointer or highlight and waits for a
        // continuation to call GoToNextState.
        switch (items[currentLevel].state)
        {
            case TutorialState.Message:
                if (items[currentLevel].hasTransparentert)
                {
                    transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                }
                break;
            case TutorialState.SelectBuilding:
                smallButotn.gameObject.SetActive(true);
                if (items[currentLevel].hasTransparentert)
                {
                    transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                }
                break;
            case TutorialState.PlaceBuilding:
                // data[0] selects the tile and data[1] is passed as GenerateUnit's second
                // argument. The step then advances at once.
                state_InGame.unitManager.GenerateUnit(boardModel.tileModels[data[0]], data[1], false, BoxType.Normal);
                GoToNextState();
                break;
            case TutorialState.WaitForSeconds:
                // Waits data[0] seconds, converted from int to float, then advances.
                StartCoroutine(WaitSeconds(data[0]));
                break;
            case TutorialState.DragBuilding:
                {
                    // data[0] is the source tile and data[1] the target tile, and both tiles need
                    // a unit because the lookup returns null for an empty tile. The source unit is
                    // moved under canvasTutorialTransform, its drag calls GoToNextState when done,
                    // and forceToDrop restricts the drop to tile data[1]. Each
                    // GetUnitPresenterFromTileModel call here is a separate linear scan.
                    GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).transform.SetParent(canvasTutorialTransform);
                    GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).drag.TutorialAction = GoToNextState;
                    GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).drag.forceToDrop = data[1];
                    dragPointer.EnableDrag(GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).transform.position,
                        GetUnitPresenterFromTileModel(boardModel.tileModels[data[1]]).transform.position, 1f);

                    if (items[currentLevel].hasTransparentert)
                    {
                        // The highlight is centred on the midpoint between the two units. Example:
                        // units at x = 0 and x = 2 give a centre at x = 1.
                        transparenter.EnableTransparent((GetUnitPresenterFromTileModel(boardModel.tileModels[data[1]]).transform.position 
                            + GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).transform.position )/2, 
                            items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                    }
                    break;
                }
            case TutorialState.WaitForXMerge:
                state_InGame.tapper.isWaitForCreateNewItemInShop = true;
                mergeCounter = 0;
                // See CheckMergeCount for how many merges this count needs.
                mergeMax = items[currentLevel].datas[0];
                state_InGame.attackManager.attackButtonObject.gameObject.SetActive(false);
                // The board calls CheckMergeCount through this callback, and the step ends only
                // from there. The touch blocker is removed so the player can merge.
                boardModel.TutorialAction = CheckMergeCount;
                blockTouchPanel.SetActive(false);
                break;
            case TutorialState.WaitForReachConditionToBuyShop:
                state_InGame.tapper.isWaitForCreateNewItemInShop = true;
                // The board calls CheckCreateNewItemInShopState through this callback until the
                // currency condition holds.
                boardModel.TutorialAction = CheckCreateNewItemInShopState;
                blockTouchPanel.SetActive(false);
                break;
            case TutorialState.TapperShowForSeconds:
                pointer.EnablePointer(state_InGame.tapper.transform.position);
                state_InGame.tapper.isWaitForCreateNewItemInShop = true;
                blockTouchPanel.SetActive(false);
                // Points at the tapper and advances after a fixed 10 seconds, whatever the player
                // does.
                StartCoroutine(WaitSeconds(10));
                break;
            case TutorialState.ShowPower:
                if (items[currentLevel].hasTransparentert)
                {
                    transparenter.EnableTransparent(HUDManager.Instance.currencyTransform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                }
                break;
            case TutorialState.TapperShow:
                smallButotn.gameObject.SetActive(true);
                smallButotn.transform.position = state_InGame.tapper.transform.position;
                pointer.EnablePointer(smallButotn.position);
                break;
            case TutorialState.TapButton:
                // Sets the tapper's tap value to 1 and advances without waiting.
                state_InGame.tapper.SetTapValue(1);
                GoToNextState();
                break;
            case TutorialState.DisableNewItemPanel:
                // Closes the new-item popup only when one has registered its static close action.
                // The step advances either way.
                if(Popup_NewItem.ForceDisableAction != null)
                {
                    Popup_NewItem.ForceDisableAction();
                }
                GoToNextState();
                break;
            case TutorialState.ShowProduceRate:
                {
                    smallButotn.gameObject.SetActive(true);
                    smallButotn.transform.position = HUDManager.Instance.attackRateObject.transform.position;
                    if (items[currentLevel].hasTransparentert)
                    {
                        transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                    }
                    break;
                }
            case TutorialState.WaitForCloseNewItemPanel:
                {
                    smallButotn.gameObject.SetActive(true);
                    // Fixed world position for the pointer, used for this state.
                    smallButotn.transform.position = new Vector3(2.1f, 2.75f, 0);
                    pointer.EnablePointer(smallButotn.transform.position);
                    break;
                }
            case TutorialState.AttackButtonOk:
                {
                    // Calls the attack manager's attack button callback with false, then applies
                    // the speed change below and advances.
                    state_InGame.attackManager.AttackButtonCallback(false);
                    // Sets global game speed to 2.5x for the tutorial's attack; AttackManager sets it
                    // back to 1x when that attack finishes.
                    Time.timeScale = 2.5f;
                    GoToNextState();
                    break;
                }
            case TutorialState.AttackButtonShow:
                {
                    if (StateManager.Instance.GetIsAttackButtonActive() == false)
                    {
                        // When the attack button is not active, this item and the next two are
                        // skipped: +2 here plus the increment in GoToNextState. Example: at item
                        // 10, PrepareLevel runs next for item 13, and the funnel check in
                        // GoToNextState reads item 12 rather than item 10.
                        currentLevel+=2;
                        GoToNextState();
                        break;
                    }
                    smallButotn.gameObject.SetActive(true);
                    smallButotn.transform.position = state_InGame.attackManager.attackButtonImage.transform.position;
                    pointer.EnablePointer(smallButotn.transform.position);
                    if (items[currentLevel].hasTransparentert)
                    {
                        transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                    }
                    break;
                }
            case TutorialState.ShowCurrency:
                {
                    smallButotn.gameObject.SetActive(true);
                    smallButotn.transform.position = HUDManager.Instance.currencyTransform.position;
                    if (items[currentLevel].hasTransparentert)
                    {
                        transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                    }
                    break;
                }
            case TutorialState.WarehouseShow:
                {
                    smallButotn.gameObject.SetActive(true);
                    smallButotn.transform.position = state_InGame.shopButton.transform.position;
                    pointer.EnablePointer(smallButotn.transform.position);
                    if (items[currentLevel].hasTransparentert)
                    {
                        transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                    }
                    break;
                }
            case TutorialState.WarehouseButton:
                {
                    // Opens the warehouse panel and keeps the returned popup for the later
                    // SelectShopItem and BuyItem steps.
                    popup_SoldierShop = state_InGame.EnableWarehousePanel(true);
                    GoToNextState();
                    break;
                }
            case TutorialState.SelectSlot:
                {
                    smallButotn.gameObject.SetActive(true);
                    // A data[0] of -1 means "the tile of the last generated unit" as recorded by
                    // StateManager. If no unit has been recorded (also -1), the step is skipped.
                    // Otherwise data[0] indexes tilePresenters directly.
                    if (data[0] == -1)
                    {
                        if (StateManager.Instance.GetLastGeneratedUnitTileId() != -1)
                        {
                            smallButotn.transform.position = state_InGame.boardPresenter.tilePresenters[StateManager.Instance.GetLastGeneratedUnitTileId()].transform.position;
                            pointer.EnablePointer(smallButotn.transform.position);
                            if (items[currentLevel].hasTransparentert)
                            {
                                transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                            }
                        }
                        else
                        {
                            GoToNextState();
                        }
                    }
                    else
                    {
                        smallButotn.transform.position = state_InGame.boardPresenter.tilePresenters[data[0]].transform.position;
                        pointer.EnablePointer(smallButotn.transform.position);
                        if (items[currentLevel].hasTransparentert)
                        {
                            transparenter.EnableTransparent(smallButotn.transform.position, items[currentLevel].transparenterWidth, items[currentLevel].transparenterHeight);
                        }
                    }
                    break;
                }
            case TutorialState.Unbox:
                {
                    // Same -1 convention as SelectSlot. Here the step advances even when no unit
                    // was recorded, without unboxing anything.
                    if (data[0] == -1)
                    {
                        if (StateManager.Instance.GetLastGeneratedUnitTileId() != -1)
                        {
                            GetUnitPresenterFromTileModel(boardModel.tileModels[StateManager.Instance.GetLastGeneratedUnitTileId()]).Unbox();
                        }
                    }
                    else
                    {
                        GetUnitPresenterFromTileModel(boardModel.tileModels[data[0]]).Unbox();
                    }
                    GoToNextState();
                    break;
                }
            case TutorialState.SelectShopItem:
                {
                    smallButotn.gameObject.SetActive(true);
                    // Blocks the shop popup's back until BuyItem re-enables it. The pointer
                    // targets items[1], the second shop entry.
                    popup_SoldierShop.SetIgnoreBack(true);
                    smallButotn.transform.position = popup_SoldierShop.items[1].buttonImage.transform.position;
                    pointer.EnablePointer(smallButotn.transform.position);
                    break;
                }
            case TutorialState.BuyItem:
                {
                    // Buys the second shop entry for the player, re-enables back on the popup,
                    // closes it, and advances.
                    popup_SoldierShop.items[1].BuyButton();
                    popup_SoldierShop.SetIgnoreBack(false);
                    popup_SoldierShop.Back();
                    GoToNextState();
                    break;
                }
            case TutorialState.WarehouseDisablePanel:
                {
                    // Only advances.
                    GoToNextState();
                    break;
                }
        }
    }

    public IEnumerator WaitSeconds(float seconds)
    {
        // Advances one step when the delay ends, whichever step is current at that moment.
        yield return new WaitForSeconds(seconds);
        GoToNextState();
    }

    /// <summary>
    /// Called by the board through TutorialAction. It advances once currency exceeds 1000, or
    /// equals 1000 while boardModel.CanGenerate is true. The callback is cleared first so the step
    /// cannot advance twice. Example: 999 waits, and 1000 with CanGenerate false also waits.
    /// </summary>
    public void CheckCreateNewItemInShopState()
    {
        if(UserSystem.Instance.IsCurrencyBiggerThan(1000) || (UserSystem.Instance.IsCurrencyEqualTo(1000) && boardModel.CanGenerate()))
        {
            boardModel.TutorialAction = null;
            GoToNextState();
        }
    }
    /// <summary>
    /// Counts calls before comparing with &gt;, so the step ends on call mergeMax + 1 at the
    /// earliest. Example: with mergeMax 2, the third call ends it if CanGenerate is true; otherwise
    /// it ends on the first later call where CanGenerate is true.
    /// </summary>
    public void CheckMergeCount()
    {
        mergeCounter++;
        if(mergeCounter > mergeMax && boardModel.CanGenerate()) {
            boardModel.TutorialAction = null;
            GoToNextState();
        }
    }

    /// <summary>
    /// Linear scan of unitPresenters, comparing each model's tileModel by reference. It returns
    /// null when no unit stands on the tile, so callers that dereference the result need a unit
    /// there.
    /// </summary>
    public UnitPresenter GetUnitPresenterFromTileModel(TileModel tileModel)
    {
        foreach(UnitPresenter presenter in state_InGame.unitPresenters)
        {
            if(presenter.model.tileModel == tileModel)
            {
                return presenter;
            }
        }
        return null;
    }

    


}
