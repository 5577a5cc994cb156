// Stand-in for the Unity IAP store (UnityEngine.Purchasing): a plain stand-in, not the real thing.
// Only what Purchaser calls. Initialising hands the listener a controller holding the products added;
// every purchase is declined, nothing is ever paid. Only a test may complete one, by building a
// PurchaseEventArgs itself and handing it to the listener's ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public class ProductDefinition
	{
		public string id;
		public ProductType type;

		public ProductDefinition (string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class Product
	{
		public ProductDefinition definition;

		public Product (string id, ProductType type = ProductType.Consumable) { definition = new ProductDefinition (id, type); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs (Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		void InitiatePurchase (string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product> ();

		public static ConfigurationBuilder Instance (StandardPurchasingModule module) { return new ConfigurationBuilder (); }

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new Product (id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized (new Store (listener, builder.products), new Extensions ());
		}

		class Extensions : IExtensionProvider { }

		// Holds the products added; declines every purchase.
		class Store : IStoreController
		{
			readonly IStoreListener listener;
			readonly List<Product> products;

			public Store (IStoreListener listener, List<Product> products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase (string productId)
			{
				Product product = products.Find (p => p.definition.id == productId) ?? new Product (productId);
				listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
