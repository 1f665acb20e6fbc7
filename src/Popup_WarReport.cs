/*
 * Shows a battle result. Setup treats a reward string of exactly "0" as a loss: it plays the fight
 * sound, hides the reward and moves the damage panel to world x = 0. Any other reward plays the
 * victory sound, spawns the coin effect and shows the reward. Setup then fills the texts, clones
 * the boss visual under bossParent and starts IDecreaseHP to animate the health bar. DoubleButton
 * runs okCallback and then Back, and Back calls closeCallback before closing.
 */
using System.Collections;
using Keiwando.BigInteger;
using SeganX;
using UnityEngine;
using UnityEngine.UI;

public class Popup_WarReport : GameState
{
    public float decreaseTime = 1;
    


    public Transform damageTransform;
    public Transform bossParent;

    public Image handler;
    public Text hpText;
    public Text bossNameText;
    public Text attackText;
    public Text rewardText;
    public GameObject rewardObject;

    public float firstHandler;
    public float finalHandler;

    public System.Action okCallback;
    bool isInDecreasing;
    bool isWin;

    System.Action closeCallback;
    public Popup_WarReport Setup(float firstHandler, float finalHandler, string bossName, System.Action okCallback, string attackCount, string reward, Sprite bossSprite, System.Action closeCallback, string hpString, int bossId)
    {
        this.closeCallback = closeCallback;
        this.okCallback = okCallback;
        if (reward == "0")
        {
            SFXManager.Instance.PlayFightReportSound();
            rewardObject.SetActive(false);
            isWin = false;
            Vector3 damagePosition = damageTransform.position;
            damagePosition.x = 0;
            damageTransform.position = damagePosition;
        }
        else
        {
            SFXManager.Instance.PlayVictoryMarchSound();
            rewardObject.SetActive(true);
            Base.gameManager.EnableCoin(rewardObject.transform.position, new Vector3(0, 0, 0));
            isWin = true;
            rewardText.text = reward.ToString();
        }
        this.firstHandler = firstHandler;
        this.finalHandler = finalHandler;
        hpText.text = hpString;
        bossNameText.text = bossName;
        handler.fillAmount = firstHandler;
        attackText.text = attackCount.ToString();
        StartCoroutine(IDecreaseHP());

        // Clones bossObjects[bossId] from the current game state, so this popup must be opened
        // while the current state is a State_InGame.
        Base.gameManager.CurrentState.As<State_InGame>().bossManager.bossObjects[bossId].Clone<BossPresenter>(bossParent, false);
        
        return this;
    }
    public override void Back()
    {
        SFXManager.Instance.PlaySelectSound();
        // closeCallback is called without a null check, so Setup must always receive one.
        closeCallback();
        base.Back();
    }

    public void DoubleButton()
    {
        SFXManager.Instance.PlaySelectSound();
        if (okCallback != null)
        {
            okCallback();
        }
        Back();
    }

    public IEnumerator IDecreaseHP()
    {
        // The fill drops by decreaseTime / 5 per second. Example: a decreaseTime of 1 gives 0.2
        // per second, so going from 1.0 to 0.4 takes about 3 seconds after the initial 1-second
        // wait.
        float speed = decreaseTime / 5;
        float current = firstHandler;
        float lastHp = 0;
        
        yield return new WaitForSeconds(1);

        // The loop runs until current is at or below finalHandler. The last frame can leave the
        // fill slightly below finalHandler because the value is not clamped.
        while (current > finalHandler)
        {
            isInDecreasing = true;
            yield return new WaitForEndOfFrame();
            lastHp = current;
            current -= speed * Time.deltaTime;
            handler.fillAmount = current;
            UpdateUI((int)current);
        }
        // The boss name is cleared only when the final value is exactly 0.
        if (finalHandler == 0)
        {
            bossNameText.text = string.Empty;
        }
        isInDecreasing = false;
    }

    public void UpdateUI(int current)
    {
        
    }
}
