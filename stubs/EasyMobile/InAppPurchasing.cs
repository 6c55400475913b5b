// Stand-in for EasyMobile's in-app purchasing: a billing service that answers unpaid. Its one product is
// "Remove ads"; a purchase fails, a restore restores nothing. Only a test's own CompletePurchaseInTest pays.
using System;
using System.Linq;

namespace EasyMobile
{
    public class IAPProduct
    {
        public string Name { get; private set; }
        public string Price { get; private set; }

        public IAPProduct(string name, string price)
        {
            Name = name;
            Price = price;
        }
    }

    public static class InAppPurchasing
    {
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;
        public static event Action RestoreCompleted;
#pragma warning disable CS0067 // a restore never fails here
        public static event Action RestoreFailed;
#pragma warning restore CS0067

        private static readonly IAPProduct[] _products = { new IAPProduct("Remove ads", "0.99") };
        private static bool _initialized;

        public static void InitializePurchasing()
        {
            _initialized = true;
        }

        public static bool IsInitialized()
        {
            return _initialized;
        }

        public static IAPProduct[] GetAllIAPProducts()
        {
            return _products;
        }

        public static void Purchase(string productName)
        {
            Console.WriteLine("[Billing] Purchase of " + productName + ": unpaid");
            PurchaseFailed?.Invoke(_products.First(p => p.Name == productName));
        }

        public static void RestorePurchases()
        {
            Console.WriteLine("[Billing] Restore: nothing to restore");
            RestoreCompleted?.Invoke();
        }

        // For tests only: the store answers paid for this product.
        public static void CompletePurchaseInTest(string productName)
        {
            Console.WriteLine("[Billing] Purchase of " + productName + ": paid");
            PurchaseCompleted?.Invoke(_products.First(p => p.Name == productName));
        }
    }
}
