using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Google Play in-app purchase of a consumable (crystals). A paid purchase goes to
/// GooglePlugInManager, which verifies the receipt with the game server and grants the product;
/// a purchase that is not paid grants nothing.
/// </summary>
public class MyInApp : Singleton<MyInApp>
{
    public void BuyConsumable(string productId)
    {
        string receipt = Billing.Purchase(productId);
        if (receipt != null && Singleton<GooglePlugInManager>.Instance != null)
            Singleton<GooglePlugInManager>.Instance.CheckVerify(receipt, "", productId);
    }
}
