// Stand-in for the app store billing and the market's rating page: nothing is paid for here.
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
    /// <summary>
    /// Products bought; only RecordPurchase (called by tests) adds to it.
    /// </summary>
    public static HashSet<string> PurchasedProducts = new HashSet<string>();
    public static List<string> RatingRequests = new List<string>();

    public static bool IsPurchased(string productId)
    {
        return PurchasedProducts.Contains(productId);
    }

    public static void RecordPurchase(string productId)
    {
        PurchasedProducts.Add(productId);
    }

    public static void OpenRatingPage(string market)
    {
        RatingRequests.Add(market);
        Debug.Log("AppStore: rating page of " + market);
    }
}
