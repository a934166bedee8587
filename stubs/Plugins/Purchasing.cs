// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no payment behind it. It initialises with
// the products it was asked for; every purchase ends unpaid (OnPurchaseFailed), none is ever confirmed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public interface IExtensionProvider
	{
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreListener
	{
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		public ProductDefinition(string id)
		{
			this.id = id;
		}
	}

	public class ProductMetadata
	{
		/// <summary>No store quotes a price here: always empty.</summary>
		public string localizedPriceString { get { return string.Empty; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Every product counts as available to buy in this stub, whereas Unity IAP reports this
		/// per product from the store.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get { return null; } }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
		}
	}

	public class ProductCollection
	{
		private readonly Product[] m_all;

		internal ProductCollection(Product[] all)
		{
			m_all = all;
		}

		public Product[] all { get { return m_all; } }

		public Product WithID(string id)
		{
			return Array.Find(m_all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
	}

	/// <summary>Store-specific product ids: id per store name.</summary>
	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) { m_ids[store] = id; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_ids.GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// This stub keeps only the id and ignores the type and store ids, whereas Unity IAP uses
		/// the store ids to name the product in each store.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			if (m_products.Find(p => p.id == id) == null) { m_products.Add(new ProductDefinition(id)); }
			return this;
		}
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return s_instance;
		}
	}

	public abstract class UnityPurchasing
	{
		/// <summary>Initialises at once (listener.OnInitialized is called before this returns).</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] products = builder.m_products.ConvertAll(d => new Product(d)).ToArray();
			StoreController controller = new StoreController(listener, new ProductCollection(products));
			listener.OnInitialized(controller, controller);
		}

		private class StoreController : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener m_listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				Debug.Log("Purchasing: no store, purchase of '" + product.definition.id + "' not paid");
				m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}
		}
	}
}
