// Stand-in for the store (UnityEngine.Purchasing). It initialises on a later frame and offers
// the products added. A purchase answers unpaid (OnPurchaseFailed) and a restore finds nothing,
// unless a test's own call to SetPaid has marked the product paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreExtension
	{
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
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				byStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return byStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string store = Application.platform == RuntimePlatform.Android ? GooglePlay.Name : AppleAppStore.Name;
			string storeId = storeIDs.FirstOrDefault(s => s.Key == store).Value ?? id;
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;

		public bool availableToPurchase
		{
			get { return true; }
		}
	}

	public class ProductCollection
	{
		internal List<Product> all;

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id || p.definition.storeSpecificId == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public static class UnityPurchasing
	{
		internal static HashSet<string> paid = new HashSet<string>();

		/// <summary>
		/// For tests only: marks a product paid, or unpaid again.
		/// </summary>
		public static void SetPaid(string productId, bool isPaid)
		{
			if (isPaid)
				paid.Add(productId);
			else
				paid.Remove(productId);
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
			Engine.Later(() => listener.OnInitialized(store, store));
		}
	}

	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public IStoreListener listener;

		public ProductCollection products { get; set; }

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(IStoreExtension)this;
		}

		public void InitiatePurchase(Product product)
		{
			if (UnityPurchasing.paid.Contains(product.definition.id))
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			foreach (Product p in products.all.Where(p => UnityPurchasing.paid.Contains(p.definition.id)))
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
			callback(true);
		}
	}
}
