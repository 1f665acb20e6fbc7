/*
 * Shows the invitation reward popup. Setup stores the reward and sharing managers, reports an
 * opened event with the next reward type, and picks the header text and image by that type.
 * ValidateInvitationCode passes the typed code to the manager with three callbacks. On a reward, a
 * message describes the tile or coin amount and this popup closes. When the reward limit is
 * reached or the code is invalid, a message opens and this popup stays. Back and BackButton both
 * close the popup, reporting a close event tagged Phone or Normal respectively.
 */
using UnityEngine;
using UnityEngine.UI;
using Draradex.Domain;
using Draradex.Foundation.Base;
using Draradex.Presentation.UI;


namespace Draradex.Presentation.UI
{
    /// <summary>
    /// Event raised when the popup opens, carrying the type of reward the next valid code would
    /// grant.
    /// </summary>
    public class UserInvitationOpenedEvent : InvitationRewardEvent
    {
        public InvitationRewardType rewardType;

        public UserInvitationOpenedEvent(InvitationRewardType rewardType)
        {
            this.rewardType = rewardType;
        }
    }

    /// <summary>
    /// Event raised on closing, recording which close path was taken.
    /// </summary>
    public class UserInvitationCloseEvent : InvitationRewardEvent
    {
        public PopupClosingType closingType;

        public UserInvitationCloseEvent(PopupClosingType popupClosingType)
        {
            this.closingType = popupClosingType;
        }
    }



    public class Popup_UserInvitation : SeganX.GameState
    {
        public Image rewardImage;
        public Sprite[] rewardSprite;
        public Text upText;
        public Text downText;
        public InputField codeInputField;
        

        private InvitationRewardManager invitationRewardManager;
        private SocialSharingManager socialSharingManager;


        public Popup_UserInvitation Setup(InvitationRewardManager invitationRewardManager, SocialSharingManager socialSharingManager)
        {
            this.invitationRewardManager = invitationRewardManager;
            this.socialSharingManager = socialSharingManager;


            CommonServices.EventManager().Propagate(new UserInvitationOpenedEvent(invitationRewardManager.DetermineNextReward().rewardType), this); // For Devtodev purpose

            // Gold tiles use sprite index 0 and coins use index 1, so rewardSprite needs at least
            // two entries for these branches.
            if(invitationRewardManager.DetermineNextReward().rewardType == InvitationRewardType.GoldTile)
            {
                upText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("INVITATION_UP_1"), 32);
                rewardImage.sprite = rewardSprite[0];
            }
            else if(invitationRewardManager.DetermineNextReward().rewardType == InvitationRewardType.Coin)
            {
                // The "%d" placeholder is replaced with the formatted coin amount, and the text
                // wraps at width 28 instead of 32.
                upText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("INVITATION_UP_2").Replace("%d", UtilitySystem.GetFormattedCurrency(invitationRewardManager.DetermineNextReward().amount)), 28);
                rewardImage.sprite = rewardSprite[1];
            }
            else
            {
                // Any other reward type shows the maximum reward count in the text and hides the
                // image instead of choosing a sprite.
                upText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("INVITATION_UP_3").Replace("%d", invitationRewardManager.MaxRewardTimes().ToString()), 32);
                rewardImage.enabled = false;
            }

            

            downText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("INVITATION_DOWN"), 32);

            return this;
        }

        public void ValidateInvitationCode()
        {
            // Only one of the three callbacks below is expected to report the outcome of this
            // code.
            invitationRewardManager.ValidateCode(codeInputField.text, OnRewarded, OnMaxRewardTimesReached, OnCodeInvalid);
        }

        public override void Back()
        {
            // This override tags the close as Phone, while the button handler below tags it
            // Normal.
            base.Back();
            CommonServices.EventManager().Propagate(new UserInvitationCloseEvent(PopupClosingType.Phone), this);
        }

        public void BackButton()
        {
            // Calls base.Back rather than the override, so only the Normal close event is sent.
            base.Back();
            CommonServices.EventManager().Propagate(new UserInvitationCloseEvent(PopupClosingType.Normal), this);
        }

        void OnRewarded(InvitationReward reward)
        {
            var message = "";
            // Gold tiles get a fixed message, and every other type is reported as a coin amount.
            if (reward.rewardType == InvitationRewardType.GoldTile)
            {
                var popup = Base.gameManager.OpenPopup<Popup_Message>();
                message = LanguageManager.Instance.GetStringByKey("INVITATION_TILE_REWARD");
                popup.Setup(null, message);
                
            }
            else
            {

                var popup = Base.gameManager.OpenPopup<Popup_Message>();
                message = LanguageManager.Instance.GetStringByKey("ADD_COIN").Replace("%d", UtilitySystem.GetFormattedCurrency(reward.amount));
                popup.Setup(null, message);               
            }

            // Closes through base.Back, so no close event is propagated after a reward.
            base.Back();
        }

        void OnMaxRewardTimesReached()
        {
            var popup = Base.gameManager.OpenPopup<Popup_Message>();
            string message = LanguageManager.Instance.GetStringByKey("INVITATION_MAX_REWARD_REACHED");
            popup.Setup(null, message); 
        }

        void OnCodeInvalid(CodeValidationResult result)
        {
            // A result not matched below leaves the message empty, but the popup still opens.
            var message = string.Empty;
            switch (result)
            {
                case CodeValidationResult.AlreadyUsed:
                    message = LanguageManager.Instance.GetStringByKey("INVITATION_CODE_ALREADY_USED");                   
                    break;
                case CodeValidationResult.Invalid:
                    message = LanguageManager.Instance.GetStringByKey("INVITATION_CODE_INVALID");                  
                    break;
                case CodeValidationResult.OwnnedKeyUsed:
                    message = LanguageManager.Instance.GetStringByKey("INVITATION_CODE_OWNED_CODE_USED");                   
                    break;
                case CodeValidationResult.TimeExpired:
                    message = LanguageManager.Instance.GetStringByKey("INVITATOIN_CODE_TIME_EXPIRED");
                    break;
            }
            var popup = Base.gameManager.OpenPopup<Popup_Message>();
            popup.Setup(null, message);

        }

        public void Share()
        {
            // Sharing is handed entirely to the social sharing manager.
            socialSharingManager.ShareGameWithInvitationCode();
        }

    }

}
