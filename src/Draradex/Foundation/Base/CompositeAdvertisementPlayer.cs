/*
 * Combines several ad players. CacheAd and Init go to every player, and IsShowingAd is true if any
 * one of them is showing an ad. RequestAd tries the players one at a time, in the order they were
 * added. A NoAd failure moves the request on to the next player, while any other reason stops the
 * chain and goes to the caller. Success comes from the first player that succeeds.
 */
using System;
using System.Collections.Generic;
using Draradex.Foundation;

namespace Draradex.Foundation.Base
{
    public class CompositeAdvertisementPlayer : AdvertismentPlayer, Service
    {

        List<AdvertismentPlayer> advertismentPlayers = new List<AdvertismentPlayer>();
        public void AddPlayer(AdvertismentPlayer player)
        {
            advertismentPlayers.Add(player);
        }

        public void CacheAd(int index)
        {
            foreach (var player in advertismentPlayers)
            {
                player.CacheAd(index);
            }
        }

        public void Init()
        {
            foreach (var player in advertismentPlayers)
            {
                player.Init();
            }
        }

        public bool IsShowingAd()
        {
            foreach (var player in advertismentPlayers)
            {
                if (player.IsShowingAd())
                    return true;
            }
            return false;
        }

        public string PlayerName()
        {
            return "Composite";
        }

        public void RequestAd(int index, Action onSuccessCallback, Action<AdRequestFailedReason> onFailureCallback)
        {
            InternalRequestAd(0, index, onSuccessCallback, onFailureCallback);
        }

        void InternalRequestAd(int playerIndex, int index, Action onSuccessCallback, Action<AdRequestFailedReason> onFailureCallback)
        {
            // This is reached once every player has answered NoAd, or right away if no players
            // were added. For example, with two players that both fail, player indices 0 and 1 are
            // tried, and index 2 ends here.
            if (advertismentPlayers.Count == playerIndex)
                onFailureCallback(AdRequestFailedReason.NoAd);
            else
                advertismentPlayers[playerIndex].RequestAd(index, onSuccessCallback, (AdRequestFailedReason reason) =>
                {
                    if (reason == AdRequestFailedReason.NoAd)
                        InternalRequestAd(playerIndex + 1, index, onSuccessCallback, onFailureCallback);
                    else
                        onFailureCallback(reason);
                });
        }
    }
}
