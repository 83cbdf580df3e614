using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// ONE store in-app purchase. As with MyInApp, a paid purchase is verified with the game server
/// through GooglePlugInManager, which grants the product; one that is not paid grants nothing.
/// </summary>
public class OneStoreIapManager : Singleton<OneStoreIapManager>
{
    public void CallPaymentRequest(string productId)
    {
        string receipt = Billing.Purchase(productId);
        if (receipt != null && Singleton<GooglePlugInManager>.Instance != null)
            Singleton<GooglePlugInManager>.Instance.CheckVerify(receipt, "", productId);
    }
}
