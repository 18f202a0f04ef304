// Stand-in for Unity IAP, the billing service: the store knows the builder's products and answers
// unpaid. A purchase is declined unless a test's own call, UnityPurchasing.ChargeNextPurchase, has
// told the store to charge the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public string receipt;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            foreach (Product p in all)
            {
                if (p.definition.id == id)
                {
                    return p;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal List<Product> _products = new List<Product>();
        internal string _publicKey;

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module argument is ignored; each call returns a new, empty builder.
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            // Returns the builder itself cast to T, so only IGooglePlayConfiguration or
            // ConfigurationBuilder work and any other T throws InvalidCastException. Unity IAP
            // looks the configuration up in the module.
            return (T)(object)this;
        }

        public void SetPublicKey(string key)
        {
            _publicKey = key;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Product p = new Product();
            p.definition.id = id;
            p.definition.type = type;
            // The title is the id and the price is empty. Unity IAP fills this metadata from the
            // store's catalogue during initialization.
            p.metadata.localizedTitle = id;
            p.metadata.localizedPriceString = string.Empty;
            _products.Add(p);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool _charge;

        // For tests only: the store charges the next purchase instead of declining it.
        public static void ChargeNextPurchase()
        {
            _charge = true;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder._products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store();
            store._listener = listener;
            store.products.all = builder._products.ToArray();
            // The listener is answered before Initialize returns, whereas Unity IAP calls it back
            // later, once the store has replied.
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener _listener;
            private ProductCollection _products = new ProductCollection();
            private List<Product> _pending = new List<Product>();

            public ProductCollection products { get { return _products; } }

            public void InitiatePurchase(string productId)
            {
                Product p = _products.WithID(productId);
                if (p == null)
                {
                    _listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(p);
            }

            public void InitiatePurchase(Product product)
            {
                if (!_charge)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                _charge = false;
                string transaction = Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"Stand-in\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"" + product.definition.id + "\"}";
                PurchaseEventArgs e = new PurchaseEventArgs();
                e.purchasedProduct = product;
                // ProcessPurchase runs inside InitiatePurchase, not later as in Unity IAP. A
                // Pending answer is only kept in a list that nothing reads, so the purchase is
                // never delivered again, as Unity IAP does on the next start.
                if (_listener.ProcessPurchase(e) == PurchaseProcessingResult.Pending)
                {
                    _pending.Add(product);
                }
            }

            public void ConfirmPendingPurchase(Product product)
            {
                _pending.Remove(product);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            // Nothing was ever bought from this store, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    // No signing key exists here, so no receipt can be validated: Validate always refuses.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No key to validate the receipt with");
        }
    }

    // What Unity IAP's obfuscator generates from the store keys; no key was given, so no data.
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
