// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products the game
// configures and where every purchase fails unpaid (PaymentDeclined). Only a test's own call to
// StandInStore.PayNextPurchase makes the next purchase paid; its receipt then goes to ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		internal ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	/// <summary>The store here has no price list: the price string is empty.</summary>
	public class ProductMetadata { public string localizedPriceString = ""; }

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		/// <summary>Null until the product is bought.</summary>
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
	}

	public class ProductCollection
	{
		readonly List<Product> m_Products;
		internal ProductCollection(List<Product> products) { m_Products = products; }
		public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.RemoveAll(p => p.id == id);
			Products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Answers OnInitialized on a later frame with the configured products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore store = new StandInStore(listener, builder.Products.Select(d => new Product(d)).ToList());
			Later.Run(() => listener.OnInitialized(store, store));
		}
	}

	/// <summary>The stand-in store behind the controller. Nothing here charges anyone.</summary>
	public class StandInStore : IStoreController, IExtensionProvider
	{
		static bool s_PayNext;
		readonly IStoreListener m_Listener;
		readonly ProductCollection m_Products;

		internal StandInStore(IStoreListener listener, List<Product> products) { m_Listener = listener; m_Products = new ProductCollection(products); }

		/// <summary>For tests only: the next purchase is paid. The game and the start never call it.</summary>
		public static void PayNextPurchase() { s_PayNext = true; }

		public ProductCollection products { get { return m_Products; } }

		/// <summary>Ends on a later frame: unpaid (PaymentDeclined), or, when paid, in ProcessPurchase with the store's receipt.</summary>
		public void InitiatePurchase(Product product)
		{
			bool paid = s_PayNext;
			s_PayNext = false;
			Later.Run(() =>
			{
				if (!paid) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
				m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		/// <summary>No store extension exists here (no Apple store).</summary>
		public T GetExtension<T>() where T : IStoreExtension { return default(T); }
	}
}
