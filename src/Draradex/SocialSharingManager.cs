/*
 * Shares the game with an invitation code. It fills a localized message template, writes the share
 * image to a PNG file, hands both to SocialSharingService, then counts the share. The count is
 * loaded from StateManager's global config in Init and written back after each share, and a
 * UserInvitationSharedEvent carries the new total.
 */
using System.IO;
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex
{
    public class SocialSharingManager : Base, Service
    {
        public string sharingMessageKey;
        private string gameLink;
        private Texture2D shareImage;
        private int sharedTimes;

        /// <summary>
        /// Must run before sharing, because it loads the persisted share count that
        /// ShareGameWithInvitationCode increments.
        /// </summary>
        public void Init()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure<SocialSharingManager>(this);
            SetSharingTimes(StateManager.Instance.GlobalConfig().gameSharedTimes);
        }

        public void SetSharingTimes(int sharingTimes)
        {
            sharedTimes = sharingTimes;
        }

        public void SetShareImage(Texture2D shareImage)
        {
            this.shareImage = shareImage;
        }

        public int SharingTimes()
        {
            return sharedTimes;
        }

        public void SetGameLink(string gameLink)
        {
            this.gameLink = gameLink;
        }

        public void ShareGameWithInvitationCode()
        {
            var invitationCode = ServiceLocator.Find<InvitationCodeGeneratorAndValidator>().Generate();
            // The localized template receives the code as {0} and the game link as {1}.
            var message = string.Format(LanguageManager.Instance.GetStringByKey(sharingMessageKey), invitationCode, gameLink);

            var shareImageName = "GameShareImage.png";
            // The same file name is used every time, so each share overwrites the previous image.
            // SetShareImage must have been called first.
            var shareImagePath = Application.persistentDataPath + "/" + shareImageName;
            byte[] bytes = shareImage.EncodeToPNG();
            File.WriteAllBytes(shareImagePath, bytes);

            Debug.Log(message);

            ServiceLocator.Find<SocialSharingService>().Share(message, shareImagePath);

            sharedTimes++;
            StateManager.Instance.GlobalConfig().gameSharedTimes = sharedTimes;
            CommonServices.EventManager().Propagate(new UserInvitationSharedEvent(sharedTimes), this);
        }

        public bool UserSharedBefore()
        {
            return sharedTimes > 0;
        }
    }
}
