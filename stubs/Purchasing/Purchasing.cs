// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that cannot be reached, so every purchase fails unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true in this stub; in Unity IAP it depends on the product metadata the store
        /// returns.
        /// </summary>
        public bool availableToPurchase { get; } = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product WithID(string id)
        {
            return _products.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers OnInitialized at once with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, new ProductCollection(builder.Products));
            // Answers synchronously, inside Initialize, and never reports a failure; Unity IAP
            // answers asynchronously once the store has replied.
            listener.OnInitialized(store, store);
        }

        /// <summary>The store: purchases are never paid and nothing is ever restored.</summary>
        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            public ProductCollection products { get; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                // Fails every purchase at once with PurchasingUnavailable, unlike Unity IAP, which
                // passes the purchase to the store and reports the outcome later.
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }

            public T GetExtension<T>()
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Reports false at once without asking any store to restore purchases.
                callback(false);
            }
        }
    }
}
