/*
 * Runs a repeating special-offer discount that cycles between ActivePeriod seconds on and
 * DeactivePeriod seconds off, counted from the first activation time. Check starts the first
 * activation once, after the shop is unlocked and enough time and sessions have passed since the
 * shop was built. On later runs, Setup resumes the cycle. While running, CheckExpireEvent and
 * CheckActivateEvent re-register each other through the Clock to poll the phase. They switch the
 * PurchaseManager discount and propagate activated or expired events.
 */
using System;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;

namespace Draradex.Domain
{
    public class SpecialOfferPolicyManager : Service
    {
        //Data
        public int MinimumSessionTime { get; set; }

        public int MinimumPlayingTime { get; set; }

        public int ActivePeriod { get; set; }

        public int DeactivePeriod { get; set; }

        public PackShopPolicyData Data { get; set; }
        
        //Constructor
        public SpecialOfferPolicyManager()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        /// <summary>
        /// Before the first activation this does nothing. After it, the discount flag is restored
        /// to match the current phase, and polling starts for the next change.
        /// </summary>
        public void Setup()
        {
            if (Data.isInitializedPackDiscount)
            {
                if(IsSpecialOfferActive())
                {
                    ServiceLocator.Find<PurchaseManager>().SetDiscountActive(true);
                    CheckExpireEvent();
                }
                else
                {
                    ServiceLocator.Find<PurchaseManager>().SetDiscountActive(false);
                    CheckActivateEvent();
                }
            }
        }

        public bool Check()
        {
            // Once initialized, this always returns false, so first activation happens only once.
            if (Data.isInitializedPackDiscount)
                return false;
            var shopModel = Base.gameManager.shopModel;
            if (shopModel.IsShopButtonUnlocked())
            {
                var timeDelt = DateTime.Now - shopModel.GetBuildTimeTime();
                // The time condition is inclusive (>=), but the session count must be strictly
                // greater than the build session plus MinimumSessionTime.
                if (timeDelt.TotalSeconds >= MinimumPlayingTime && GetGameSession() > MinimumSessionTime + shopModel.GetBuildTimeSession())
                {
                    ActiveSpecialOfferFirstTime();
                    return true;
                }
            }
            return false;
        }

        public bool IsSpecialOfferActive()
        {
            DateTime lastTime = DateTime.Parse(Data.lastActivatedTime);
            if (Data.isInitializedPackDiscount)
            {
                TimeSpan deltaTime = (DateTime.Now - lastTime);
                var allPeriodTime = (DeactivePeriod + ActivePeriod);
                // The phase comes from elapsed seconds modulo the full cycle. With ActivePeriod
                // 3600 and DeactivePeriod 7200, the cycle is 10800. An elapsed time of 11000 gives
                // 200, which is below 3600, so the offer is active.
                if (deltaTime.TotalSeconds % allPeriodTime < ActivePeriod)
                {
                    return true;
                }
            }
            return false;
        }

        public void ActiveSpecialOfferFirstTime()
        {
            Data.isInitializedPackDiscount = true;
            // The time is stored with DateTime.ToString and read back with DateTime.Parse, so the
            // culture format must match between writing and reading.
            Data.lastActivatedTime = DateTime.Now.ToString();
            ActiveSpecialOfferEvent();
            // The offer was just turned on, so polling starts with the expiry check.
            CheckExpireEvent();
        }

        public void ExpireSpecialOfferEvent()
        {
            ServiceLocator.Find<PurchaseManager>().SetDiscountActive(false);
            CommonServices.EventManager().Propagate(new SpecialOfferExpiredEvent(), this);
        }

        public void ActiveSpecialOfferEvent()
        {
            ServiceLocator.Find<PurchaseManager>().SetDiscountActive(true);
            CommonServices.EventManager().Propagate(new SpecialOfferActivatedEvent(), this);
        }

        public int GetGameSession()
        {
            return StateManager.Instance.GetGameSession();
        }

        public int GetRemainedTimeToExpire()
        {
            DateTime lastTime = DateTime.Parse(Data.lastActivatedTime);
            TimeSpan deltaTime = DateTime.Now - lastTime;
            // This gives the remaining seconds of the active phase. With the periods above and 200
            // seconds into the cycle, it returns 3600 - 200 = 3400.
            return (int)(ActivePeriod - (deltaTime.TotalSeconds % (DeactivePeriod + ActivePeriod)));
        }

        public int GetRemainedTimeToActivate()
        {
            DateTime lastTime = DateTime.Parse(Data.lastActivatedTime);
            TimeSpan deltaTime = DateTime.Now - lastTime;
            return (int)(DeactivePeriod - (deltaTime.TotalSeconds % (DeactivePeriod + ActivePeriod)));
        }

        /// <summary>
        /// While the offer is inactive, this keeps re-registering itself. When the phase turns
        /// active, it enables the discount and hands polling over to CheckExpireEvent.
        /// </summary>
        private void CheckActivateEvent()
        {
            if (IsSpecialOfferActive())
            {
                ActiveSpecialOfferEvent();
                ServiceLocator.Find<Clock>().Register(1, CheckExpireEvent);
            }
            else
            {
                ServiceLocator.Find<Clock>().Register(1, CheckActivateEvent);
            }
        }

        /// <summary>
        /// This mirrors CheckActivateEvent. It keeps polling while the offer is active, then
        /// disables the discount and switches back to the activation check.
        /// </summary>
        private void CheckExpireEvent()
        {
            if (!IsSpecialOfferActive())
            {
                ExpireSpecialOfferEvent();
                ServiceLocator.Find<Clock>().Register(1, CheckActivateEvent);
            }
            else
            {
                ServiceLocator.Find<Clock>().Register(1, CheckExpireEvent);
            }
        }
    }
}
