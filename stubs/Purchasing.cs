// Plain stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: it answers unpaid.
// Only a test's own call puts a product in `paid` or `owned`, or a price in `prices`.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// A product whose IDs hold no Google Play entry throws KeyNotFoundException here, whereas
	/// Unity falls back to the product id as its store-specific id.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	/// <summary>The store's answer, whose text is its message.</summary>
	public class PurchaseFailureReason
	{
		private readonly string message;

		internal PurchaseFailureReason(string message) { this.message = message; }

		public override string ToString() { return message; }
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
				ids[store] = id;
		}

		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public interface IExtensionProvider { }
	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode;

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }

		/// <summary>
		/// The key is ignored in this stub, whereas Unity's Google Play configuration uses it to
		/// verify purchases.
		/// </summary>
		public void SetPublicKey(string key) { }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new Product {
				definition = new ProductDefinition { id = id, storeSpecificId = storeIDs.ids[GooglePlay.Name] },
				metadata = new ProductMetadata()
			});
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		public static readonly HashSet<string> paid = new HashSet<string>();
		public static readonly HashSet<string> owned = new HashSet<string>();

		internal static void Clear()
		{
			prices.Clear();
			paid.Clear();
			owned.Clear();
		}

		private class Controller : IStoreController
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				string id = product.definition.storeSpecificId;
				EngineHost.Later(() => {
					if (owned.Contains(id))
						listener.OnPurchaseFailed(product, new PurchaseFailureReason("Item Already Owned"));
					else if (paid.Contains(id))
						listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					else
						listener.OnPurchaseFailed(product, new PurchaseFailureReason("Payment Declined"));
				});
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new Controller { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			EngineHost.Later(() => {
				foreach (var product in builder.products)
					product.metadata.localizedPriceString = prices.TryGetValue(product.definition.id, out var price) ? price : string.Empty;
				// The extension provider passed is null, unlike Unity, which hands over a provider
				// for store-specific extensions.
				listener.OnInitialized(controller, null);
			});
		}
	}
}
