// Stand-in for the store's billing service (in-app purchase): a purchase answers unpaid, unless a test's own call says otherwise.
using System;

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        static bool _paid;
        static Billing() => Engine.Resetting += () => _paid = false;

        // Only a test calls this: the purchases that follow are paid (true) or unpaid again (false).
        public static void SetPaid(bool paid) => _paid = paid;

        // Buys the product: the receipt of a paid purchase, or null when it is not paid.
        public static string Purchase(string productId)
        {
            Debug.Log("Billing: " + productId + (_paid ? " paid" : " not paid"));
            return _paid ? "{\"productId\":\"" + productId + "\"}" : null;
        }
    }
}
