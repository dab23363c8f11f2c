// Stand-in for the in-app purchase billing store behind the game's Purchaser (UnityEngine.Purchasing):
// part of the UnityEngine stand-in assembly, written for this project; not Unity's code. There is no
// billing here: every purchase answers unpaid unless a test has paid for the next one.
namespace UnityEngine.Purchasing
{
    public static class Store
    {
        // Set by a test to make the next purchase succeed; each purchase uses it up.
        public static bool PayNextPurchase { get; set; }

        // Asks to buy a product; true when the purchase completed (was paid).
        public static bool Purchase(string productId)
        {
            bool paid = PayNextPurchase;
            PayNextPurchase = false;
            return paid;
        }
    }
}
