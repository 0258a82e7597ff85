// Stands in for the app store's in-app billing service (the store's purchase dialog and the
// payment SDK on the phone). There is no store here: every purchase is answered unpaid.
// Only a test's own call to SetPaidForTests may make it answer paid; no setting, start option,
// environment variable or file can.
using System;

namespace Billing
{
    public static class BillingService
    {
        private static bool paid;

        /// <summary>For tests only: make the following purchases answer paid (true) or unpaid (false).</summary>
        public static void SetPaidForTests(bool value)
        {
            paid = value;
        }

        /// <summary>
        /// Asks the store to buy a product. The answer comes through onResult(productId, paid)
        /// before this returns.
        /// </summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            bool answer = paid;
            Console.WriteLine("[Billing] purchase " + productId + ": " + (answer ? "paid" : "unpaid"));
            if (onResult != null)
            {
                onResult(productId, answer);
            }
        }
    }
}
