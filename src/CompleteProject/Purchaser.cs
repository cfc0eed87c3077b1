using System;
using UnityEngine;
using UnityEngine.Purchasing;
using CompleteProject; // Import to be able to use methods from Purchaser class 
using UnityEngine.UI;
using System.Collections;

namespace CompleteProject
{
	/// <summary>
	/// Unity IAP listener for five consumable coin packs. It shows their prices and adds coins to
	/// the "Total_Coin" PlayerPrefs key when a purchase completes.
	/// </summary>
	public class Purchaser : MonoBehaviour, IStoreListener
	{
		// General product identifiers for the consumable products.
		// Use these handles in the code to reference which product to purchase. Also use these values 
		// when defining the Product Identifiers on the store.
		public static string kProductIDConsumable =  "com.5000coin";
		/// <summary>
		/// Each identifier must match an AddProduct call and a branch in ProcessPurchase. Their
		/// order lines up with product to product4 and with Product_Price[0] to [4].
		/// </summary>
		public static string kProductIDConsumable1 =  "com.10000coin";
		public static string kProductIDConsumable2 =  "com.50000coin";
		public static string kProductIDConsumable3 =  "com.100000coin";
		public static string kProductIDConsumable4 =  "com.200000coin";


		/// <summary>
		/// These are static, so they outlive this component. Start only initializes again while the
		/// controller is still null.
		/// </summary>
		private static IStoreController m_StoreController;        // Reference to the Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider; // Reference to store-specific Purchasing subsystems.

		public Product product;
		public Product product1;
		public Product product2;
		public Product product3;
		public Product product4;

		public Text coinText;

		/// <summary>
		/// Needs at least five entries, because Start and BuyProductID write indices 0 to 4.
		/// </summary>
		public Text[] Product_Price;
		// Use this for initialization

		void Start()
		{

			// If we haven't set up the Unity Purchasing reference
			if (m_StoreController == null)
			{
				// Begin to configure our connection to Purchasing
				InitializePurchasing();

			}
			// Shows the last store price cached by BuyProductID, or a fixed fallback if the store
			// has never reported one. Keys price1 to price5 follow product order.
			Product_Price [0].text = PlayerPrefs.GetString ("price1", "1 $");
			Product_Price [1].text = PlayerPrefs.GetString ("price2", "2 $");
			Product_Price [2].text = PlayerPrefs.GetString ("price3", "5 $");
			Product_Price [3].text = PlayerPrefs.GetString ("price4", "8 $");
			Product_Price [4].text = PlayerPrefs.GetString ("price5", "15 $");


		}

		/// <summary>
		/// Registers all five identifiers as consumables. The result arrives later through
		/// OnInitialized or OnInitializeFailed on this instance.
		/// </summary>
		public void InitializePurchasing()
		{
			// If we have already connected to Purchasing ...
			if (IsInitialized())
			{
				// ... we are done here.
				return;
			}

			// Create a builder, first passing in a suite of Unity provided stores.
			var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

			// Add a product to sell by way of its identifier.
			builder.AddProduct (kProductIDConsumable, ProductType.Consumable);
			builder.AddProduct (kProductIDConsumable1, ProductType.Consumable);
			builder.AddProduct (kProductIDConsumable2, ProductType.Consumable);
			builder.AddProduct (kProductIDConsumable3, ProductType.Consumable);
			builder.AddProduct (kProductIDConsumable4, ProductType.Consumable);

			UnityPurchasing.Initialize(this, builder);
		}


		private bool IsInitialized()
		{
			// Only say we are initialized if both the Purchasing references are set.
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}
		/// <summary>
		/// Shows the loader and waits for a plain web request used only as a connectivity probe.
		/// The purchase starts only if that request returned no error; otherwise the no-connection
		/// panel opens. The loader is hidden on both paths, and the outcome arrives in
		/// ProcessPurchase or OnPurchaseFailed.
		/// </summary>
		public IEnumerator checkpurchase(Product pro){

			GoogleMobileAdsDemoScript.Instance.Loader.SetActive (true);
			WWW www = new WWW ("http://www.google.com");
			yield return www;

			if (www.error == null) {
			
				GoogleMobileAdsDemoScript.Instance.Loader.SetActive (false);
				m_StoreController.InitiatePurchase (pro);

			} else {

				GoogleMobileAdsDemoScript.Instance.Loader.SetActive (false);
				// print option of net is not avialable
				GoogleMobileAdsDemoScript.Instance.No_Connection_Panel.SetActive (true);
			}

		}

		/// <summary>
		/// Every buy button plays sound 0 and then runs the connectivity check for its own product.
		/// BuyConsumable1 to 4 differ only in the field they pass.
		/// </summary>
		public void BuyConsumable()
		{

			Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
			StartCoroutine (checkpurchase (product));

		}
		public void BuyConsumable1()
		{
			
			Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
			StartCoroutine (checkpurchase (product1));
		}
		public void BuyConsumable2()
		{
			
			Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
			StartCoroutine (checkpurchase (product2));
		}
		public void BuyConsumable3()
		{
			
			Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
			StartCoroutine (checkpurchase (product3));
		}
		public void BuyConsumable4()
		{
			
			Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
			StartCoroutine (checkpurchase (product4));

		}


		// Custom initialization method

		private void BuyProductID()
		{
			// If Purchasing has been initialized ...
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				product = m_StoreController.products.WithID(kProductIDConsumable);
				product1 = m_StoreController.products.WithID(kProductIDConsumable1);
				product2 = m_StoreController.products.WithID(kProductIDConsumable2);
				product3 = m_StoreController.products.WithID(kProductIDConsumable3);
				product4 = m_StoreController.products.WithID(kProductIDConsumable4);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					// Caching the localized price lets Start show it on later launches before the
					// store has initialized again.
					PlayerPrefs.SetString("price1",product.metadata.localizedPriceString);
					Product_Price[0].text =PlayerPrefs.GetString ("price1", "1 $");

				}
				if (product1 != null && product1.availableToPurchase)
				{
					PlayerPrefs.SetString("price2",product1.metadata.localizedPriceString);
					Product_Price[1].text =PlayerPrefs.GetString ("price2", "2 $");
				}
				if (product2 != null && product2.availableToPurchase)
				{
					PlayerPrefs.SetString("price3",product2.metadata.localizedPriceString);
					Product_Price[2].text =PlayerPrefs.GetString ("price3", "5 $");
				}
				if (product3 != null && product3.availableToPurchase)
				{
					PlayerPrefs.SetString("price4",product3.metadata.localizedPriceString);
					Product_Price[3].text =PlayerPrefs.GetString ("price4", "8 $");
				}
				// This else belongs only to the product4 check, so the log appears when that last
				// product is missing or unavailable.
				if (product4 != null && product4.availableToPurchase)
				{
					PlayerPrefs.SetString("price5",product4.metadata.localizedPriceString);
					Product_Price[4].text =PlayerPrefs.GetString ("price5", "15 $");
				}

				else
				{
					// ... report the product look-up failure situation  
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}


		// Called when Unity IAP is ready to make purchases.
		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;
			// Must stay after both references are assigned, since BuyProductID checks
			// IsInitialized first.
			BuyProductID ();
		}


		// Called when Unity IAP encounters an unrecoverable initialization error.
		//
		// Note that this will not be called if Internet is unavailable; Unity IAP
		// will attempt initialization until it becomes available.
		public void OnInitializeFailed (InitializationFailureReason error)
		{
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}


		// Called when a purchase completes.
		//
		// May be called at any time after OnInitialized().
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			// A consumable product has been purchased by this user.
			if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))

			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


				// GetInt without a default returns 0, so the first 5000 pack leaves a total of
				// 5000. The sum is an int and wraps past 2147483647.
				PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + 5000);

			
			}
			else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))

			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


				PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + 10000);


			}
			else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))

			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


				PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + 50000);


			}
			else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal))

			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


				PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + 100000);


			}
			else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable4, StringComparison.Ordinal))

			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


				PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + 200000);


			}

			// Runs for every product id, including unknown ones that add nothing. Complete is
			// returned only after the coins are written, and an unknown id is also marked
			// complete.
			coinText.text = PlayerPrefs.GetInt("Total_Coin").ToString();
			// Return a flag indicating whether this product has completely been received, or if the application needs 
			// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
			// saving purchased products to the cloud, and when that save is delayed. 
			return PurchaseProcessingResult.Complete;
		}


		// Called when a purchase fails.
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
				product.definition.storeSpecificId, failureReason));
		}

	}
}
