/*
 * Serializable pair: a last-activation time kept as a string, plus a flag.
 */
using System;

namespace Draradex.Domain
{
    [Serializable]
    public class PackShopPolicyData
    {
        public string lastActivatedTime;
        public bool isInitializedPackDiscount;
    }
}
