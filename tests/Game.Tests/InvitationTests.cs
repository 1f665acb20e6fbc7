/*
 * Drives the invitation feature through its popup in a running test game, checking rewards,
 * refusals and sharing. Codes come from two sources: a fresh InvitationCodeGeneratorAndValidator
 * gives codes the game accepts as a friend's, while Device() returns the instance registered in
 * the ServiceLocator, whose codes are refused as the player's own. Open, Enter and NextRewardShown
 * each open the popup from the game's button, so a test must call TestGame.NewDevice and
 * TestGame.Start first. Persistence is checked by repeating assertions after TestGame.Restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Draradex;
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Presentation.UI;

namespace Game.Tests
{
    public class InvitationTests
    {
        static InvitationCodeGeneratorAndValidator Device()
        {
            return ServiceLocator.Find<InvitationCodeGeneratorAndValidator>();
        }

        static Popup_UserInvitation Open()
        {
            TestGame.InGame().InvitationButton();
            return (Popup_UserInvitation)Base.gameManager.CurrentPopup;
        }

        /// <summary>
        /// Reads the popup's upper text, which announces the next reward, then closes it with
        /// BackButton so the next Open starts from the game again. Newlines in the label become
        /// spaces before it is compared with language strings.
        /// </summary>
        static string NextRewardShown()
        {
            var popup = Open();
            var shown = popup.upText.text.Replace("\n", " ");
            popup.BackButton();
            return shown;
        }

        /// <summary>
        /// Types the code in the invitation popup opened from the game and returns the message shown.
        /// </summary>
        static string Enter(string code)
        {
            var popup = Open();
            popup.codeInputField.text = code;
            popup.ValidateInvitationCode();
            return ((Popup_Message)Base.gameManager.CurrentPopup).messageText.text;
        }

        static string Text(string key)
        {
            return LanguageManager.Instance.GetStringByKey(key);
        }

        /// <summary>
        /// A well-formed code (same scheme as the generator) dated the given number of days ago.
        /// </summary>
        static string CodeFromDaysAgo(int days)
        {
            // Maps any int to one of the 62 digits and letters by its remainder, so every
            // character stays in that alphabet.
            Func<int, char> ascii = c => "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"[c % 62];
            // Two letter pairs, each followed by a character from the sum of their codes: 'a'+'b'
            // is 195, and 195 % 62 is 9, giving '9'; 'X'+'y' is 209, index 23, giving 'N'.
            var code = new StringBuilder("ab").Append(ascii('a' + 'b')).Append("Xy").Append(ascii('X' + 'y'));
            var day = DateTime.UtcNow.AddDays(-days).DayOfYear;
            // The last two characters carry the UTC day of the year: for day 45, 5+'a' and 4+'b'
            // are both 102, index 40, 'e', so the code is "ab9XyNee", eight characters.
            return code.Append(ascii(day % 10 + 'a')).Append(ascii(day / 10 + 'b')).ToString();
        }

        [Fact]
        public void FriendsCodesGiveAGoldTileThenCoinsUpToTheLimit()
        {
            TestGame.NewDevice();
            var config = Resources.Load<InvitationRewardManagerConfigurer>("Configurations/InvitationRewardManagerConfigurer");
            // Set on the loaded configuration asset before Start, so the game runs with a limit of
            // two rewarded codes.
            config.maxRewardTimes = 2;
            TestGame.Start();
            var game = TestGame.InGame();

            Assert.Equal(Text("INVITATION_UP_1"), NextRewardShown());
            // The first accepted friend code gives a gold tile, so exactly one tile on the board
            // must be gold afterwards.
            Assert.Equal(Text("INVITATION_TILE_REWARD"), Enter(new InvitationCodeGeneratorAndValidator().Generate()));
            Assert.Single(game.boardModel.tileModels, t => t.isGold);
            ((Popup_Message)Base.gameManager.CurrentPopup).OkButton();
            // Closing the message must not leave the invitation popup open underneath.
            Assert.IsNotType<Popup_UserInvitation>(Base.gameManager.CurrentPopup);

            // A level 3 unit makes the production rate non-zero, so the coin reward, coefficient
            // times that rate, is a real amount.
            game.unitManager.GenerateUnit(game.boardModel.GetFreeTile(), 3, false, BoxType.Normal);
            var coins = UserSystem.Instance.GetCurrency();
            var reward = config.coinRewardCoefficient * game.unitManager.GetRealProduceRate();
            Assert.Equal(Text("INVITATION_UP_2").Replace("%d", UtilitySystem.GetFormattedCurrency(reward)), NextRewardShown());
            Assert.Equal(Text("ADD_COIN").Replace("%d", UtilitySystem.GetFormattedCurrency(reward)), Enter(new InvitationCodeGeneratorAndValidator().Generate()));
            Assert.Equal(coins + reward, UserSystem.Instance.GetCurrency());

            // At the limit the popup shows the limit itself in place of %d; a third friend code is
            // then refused, no coins are added and the reward count stays 2.
            Assert.Equal(Text("INVITATION_UP_3").Replace("%d", "2"), NextRewardShown());
            Assert.Equal(Text("INVITATION_MAX_REWARD_REACHED"), Enter(new InvitationCodeGeneratorAndValidator().Generate()));
            Assert.Equal(coins + reward, UserSystem.Instance.GetCurrency());
            Assert.Equal(2, ServiceLocator.Find<InvitationRewardManager>().RewardedTimes());
        }

        [Fact]
        public void OwnUsedMalformedAndExpiredCodesAreRefusedAlsoAfterARestart()
        {
            TestGame.NewDevice();
            TestGame.Start();
            var friendCode = new InvitationCodeGeneratorAndValidator().Generate();
            Enter(friendCode);
            var ownCode = Device().Generate();

            // A code two days old is still valid, while the three-day-old code below is refused,
            // which bounds the accepted age.
            Assert.Equal(CodeValidationResult.Valid, new InvitationCodeGeneratorAndValidator().Validate(CodeFromDaysAgo(2)));
            // Each code maps to the language key of the message it must produce. The own code
            // comes from the registered generator, the friend code was already rewarded once, and
            // dropping its first character makes it malformed.
            var refusals = new Dictionary<string, string>
            {
                { ownCode, "INVITATION_CODE_OWNED_CODE_USED" },
                { friendCode, "INVITATION_CODE_ALREADY_USED" },
                { "ABCDEFGH", "INVITATION_CODE_INVALID" },
                { friendCode.Substring(1), "INVITATION_CODE_INVALID" },
                { CodeFromDaysAgo(3), "INVITATOIN_CODE_TIME_EXPIRED" },
            };
            // Pass 0 checks the running game; pass 1 repeats everything after a restart, so used
            // codes, the own code and the reward count must survive saving and loading.
            for (var start = 0; start < 2; start++)
            {
                if (start == 1)
                    TestGame.Restart();
                var recorder = EventRecorder.Register();
                foreach (var refusal in refusals)
                {
                    Assert.Equal(Text(refusal.Value), Enter(refusal.Key));
                }
                // One failure event per refusal, compared in the order the dictionary entries were
                // added.
                Assert.Equal(new[] { CodeValidationResult.OwnnedKeyUsed, CodeValidationResult.AlreadyUsed, CodeValidationResult.Invalid, CodeValidationResult.Invalid, CodeValidationResult.TimeExpired },
                    recorder.Of<InvitationValidationFailedEvent>().Select(e => e.codeValidationResult));
                Assert.Equal(1, ServiceLocator.Find<InvitationRewardManager>().RewardedTimes());
                // Only the friend code was rewarded, and it gave the gold tile, so the next reward
                // is coins.
                Assert.Equal(InvitationRewardType.Coin, ServiceLocator.Find<InvitationRewardManager>().DetermineNextReward().rewardType);
            }
        }

        [Fact]
        public void SharingWritesTheImageSendsTheCodeAndLinkAndCounts()
        {
            TestGame.NewDevice();
            TestGame.Start();
            // Clears recorded Android calls so only the calls made by this share are inspected.
            AndroidJavaObject.Calls.Clear();
            var recorder = EventRecorder.Register();
            TestGame.InGame().InvitationButton();

            ((Popup_UserInvitation)Base.gameManager.CurrentPopup).Share();

            // Share must have written the image to persistent storage; only its fixed eight-byte
            // header is compared.
            var png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "GameShareImage.png"));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8));
            // The shared code is the one last produced by the registered generator; a putExtra
            // argument must contain both it and the configured game link.
            var code = Device().LastGeneratedCode();
            var link = Resources.Load<SocialSharingManagerConfigurer>("Configurations/SocialSharingManagerConfigurer").gameLink;
            Assert.Equal(8, code.Length);
            Assert.Contains(AndroidJavaObject.Calls, c => c.method == "putExtra" && c.args.OfType<string>().Any(a => a.Contains(code) && a.Contains(link)));
            Assert.Contains(AndroidJavaObject.Calls, c => c.method == "startActivity");
            // The share is counted in the manager, in the global state and in the single event,
            // and the manager's count must still be 1 after a restart.
            Assert.Equal(1, ServiceLocator.Find<SocialSharingManager>().SharingTimes());
            Assert.Equal(1, StateManager.Instance.GlobalConfig().gameSharedTimes);
            Assert.Equal(1, Assert.Single(recorder.Of<UserInvitationSharedEvent>()).shareTimes);

            TestGame.Restart();
            Assert.Equal(1, ServiceLocator.Find<SocialSharingManager>().SharingTimes());
        }
    }
}
