/*
 * Runs the in-app store panel. On Start it shows or hides the purchase buttons from flags held in
 * RensaVexGameGlobals, starts the IAP plugin with the Android key and asks for product data, whose
 * callback writes the price string of each cash, doubler and ad-removal product into its label. A
 * purchase button calls the consumable or the non-consumable path: consumables add coins and raise
 * OnBuyProductSuccesful, non-consumables record ownership and refresh the buttons. Product ids are
 * compared as plain strings in several methods, so a new product needs matching entries in each of
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Prime31;

namespace RensaVex 
{
	public class StorePanelScript : MonoBehaviour {
		
		
		public Text textCash100000;
		public Text textCash200000;
		public Text textCash400000;
		public Text textCash800000;
		public Text textCashDoubler;
		public Text textRemoveAds;
		
		public Button buttonCashDoubler;
		public Button buttonRemoveAds;
		public Button buttonRestorePreviousTransactions;

		public Image imageCashDoublerSuccess;
		public Image imageRemoveAdsSuccess;
		public Image imageRestorePreviousTransactionsSuccess;
		
		public Text imageRestorePreviousTransactionsLabel;
		

		/// <summary>
		/// Raised after each successful consumable purchase, even one whose id adds no coins; the
		/// null check before raising it skips the call when nothing has subscribed.
		/// </summary>
		public static event BuyProductSuccesfulAction OnBuyProductSuccesful;

		
		// Use this for initialization
		void Start () 
		{
			Debug.Log("StorePanelScript Start");
			// Visibility is set before the store answers, so owned items already show their
			// success image even if the product request never returns.
			setButtonAndImagesVisibility();

			IAP.init(RensaVexGameGlobals.androidKey);
			requestProductData();
		}

		private void setButtonAndImagesVisibility() 
		{
			// For each unlock, an unpurchased flag shows the buy button and a purchased flag swaps
			// it for the success image.
			if(!RensaVexGameGlobals.getInstance().getCashDoublerProductPurchased()) 
			{
				buttonCashDoubler.gameObject.SetActive(true);
				imageCashDoublerSuccess.gameObject.SetActive(false);
			} 
			else 
			{
				buttonCashDoubler.gameObject.SetActive(false);
				imageCashDoublerSuccess.gameObject.SetActive(true);
			}

			if(!RensaVexGameGlobals.getInstance().getRemoveAddProductPurchased()) 
			{
				buttonRemoveAds.gameObject.SetActive(true);
				imageRemoveAdsSuccess.gameObject.SetActive(false);
			} 
			else 
			{
				buttonRemoveAds.gameObject.SetActive(false);
				imageRemoveAdsSuccess.gameObject.SetActive(true);
			}

			if(!RensaVexGameGlobals.getInstance().getRestoredPreviousTransactions()) 
			{
				buttonRestorePreviousTransactions.gameObject.SetActive(true);
				imageRestorePreviousTransactionsSuccess.gameObject.SetActive(false);
			} 
			else 
			{
				buttonRestorePreviousTransactions.gameObject.SetActive(false);
				imageRestorePreviousTransactionsSuccess.gameObject.SetActive(true);
			}
			
			// Whatever the branch above chose, the restore button, its success image and its label
			// end up hidden here.
			buttonRestorePreviousTransactions.gameObject.SetActive(false);
			imageRestorePreviousTransactionsSuccess.gameObject.SetActive(false);
			imageRestorePreviousTransactionsLabel.gameObject.SetActive(false);
		}

		private void requestProductData() {
			
			string[] iosProductIdentifiers = new string[] {
			    "com.autoball.100000",
			    "com.autoball.200000",
			    "com.autoball.400000",
			    "com.autoball.800000",
				"com.autoball.cashdoubler",
				"com.autoball.removeads",
				"com.autoball.car22",
				"com.autoball.car25",
				"com.autoball.car26",
				"com.autoball.field13",
				"com.autoball.field14",
			};
			// Both platforms are asked for the same eleven ids.
			string[] androidSkus = new string[] {
			    "com.autoball.100000",
			    "com.autoball.200000",
			    "com.autoball.400000",
			    "com.autoball.800000",
				"com.autoball.cashdoubler",
				"com.autoball.removeads",
				"com.autoball.car22",
				"com.autoball.car25",
				"com.autoball.car26",
				"com.autoball.field13",
				"com.autoball.field14",
			};
			IAP.requestProductData( iosProductIdentifiers, androidSkus, productList =>
			                       {
				Debug.Log( "Product list received");
				Debug.Log(productList);
				
				// The type check skips a result that is not a product list; only six ids have
				// price labels, so car and field products reach the log but are not shown.
				if( productList is List<IAPProduct> ) {
					Debug.Log( " count " + productList.Count );

					foreach (IAPProduct p in productList) 
					{
						if(p.productId.Equals("com.autoball.100000")) 
						{
							textCash100000.text = p.price;
						} 
						else if(p.productId.Equals("com.autoball.200000")) 
						{
							textCash200000.text = p.price;
						}
						else if(p.productId.Equals("com.autoball.400000")) 
						{
							textCash400000.text = p.price;
						}
						else if(p.productId.Equals("com.autoball.800000")) 
						{
							textCash800000.text = p.price;
						}
						else if(p.productId.Equals("com.autoball.cashdoubler")) 
						{
							textCashDoubler.text = p.price;
						}
						else if(p.productId.Equals("com.autoball.removeads")) 
						{
							textRemoveAds.text = p.price;
						}
					}
				}

				Utils.logObject( productList );
			});
		}

		public void restoreCompletedTransactions()
		{
		}
		
		public void purchaseConsumableProduct(string productId)
		{
			
			// On success the coins for the id are credited; a failure is only logged and nothing
			// is granted.
			IAP.purchaseConsumableProduct( productId, (didSucceed, error) =>
			                              {
				Debug.Log ( "purchasing product " + productId + " result: " + didSucceed);
				if( !didSucceed )
				{
					Debug.Log ( "purchase error: " + error );
				}
				else
				{
					addCashProductPurchased(productId);
				}
			});
		}
		
		public void purchaseNonConsumableProduct(string productId) 
		{
			
			IAP.purchaseNonconsumableProduct( productId, (didSucceed, error) =>
			                                {
				Debug.Log ( "purchasing product " + productId + " result: " + didSucceed);
				if( !didSucceed )
				{
					Debug.Log ( "purchase error: " + error );
					
					// A failure whose text contains this response code is handled like a success,
					// so an item the store reports as already owned is still recorded locally.
					if (error.Contains("response: 7:")) 
					{ // for lack of better error handling... 7: Already own Item
						setPrefProductPurchased(productId);
					}
				}
				else
				{
					setPrefProductPurchased(productId);
				}	
				return;
			});
		}

		public void destroyThisPanel() {
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Doubler and ad removal go through the game globals; car and field ids store an int of 1
		/// under their own key, e.g. com.autoball.car22 sets car22. Any other id changes nothing,
		/// but the buttons are refreshed either way.
		/// </summary>
		private void setPrefProductPurchased(string productId) {
			if(productId.Equals("com.autoball.cashdoubler")) 
			{
				RensaVexGameGlobals.getInstance().setCashDoublerProductPurchased(true);
			} 
			else if(productId.Equals("com.autoball.removeads")) 
			{
				RensaVexGameGlobals.getInstance().setRemoveAddProductPurchased(true);
			}
			else if(productId.Equals("com.autoball.car22")) 
			{
				JalderenPlayerPrefs.SetInt("car22",1);
			}
			else if(productId.Equals("com.autoball.car25")) 
			{
				JalderenPlayerPrefs.SetInt("car25",1);
			}
			else if(productId.Equals("com.autoball.car26")) 
			{
				JalderenPlayerPrefs.SetInt("car26",1);
			}
			else if(productId.Equals("com.autoball.field13")) 
			{
				JalderenPlayerPrefs.SetInt("field13",1);
			}
			else if(productId.Equals("com.autoball.field14")) 
			{
				JalderenPlayerPrefs.SetInt("field14",1);
			}
			setButtonAndImagesVisibility();
		}

		/// <summary>
		/// Maps each cash id to its coin amount, e.g. the 400000 id adds 400000 coins; any other id
		/// adds nothing but still raises the event.
		/// </summary>
		private void addCashProductPurchased(string productId) {
			if(productId.Equals("com.autoball.100000")) 
			{
				RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(100000);
			} 
			else if(productId.Equals("com.autoball.200000")) 
			{
				RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(200000);
			}
			else if(productId.Equals("com.autoball.400000")) 
			{
				RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(400000);
			}
			else if(productId.Equals("com.autoball.800000")) 
			{
				RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(800000);
			}

			if(OnBuyProductSuccesful!=null) 
			{
				OnBuyProductSuccesful();
			}
		}

		/// <summary>
		/// Signature for OnBuyProductSuccesful: no arguments and no result.
		/// </summary>
		public delegate void BuyProductSuccesfulAction ();

	}
}
