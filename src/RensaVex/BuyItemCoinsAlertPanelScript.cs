/*
 * A coin purchase confirmation panel. Buying saves the product name as a flag with value 1,
 * subtracts the coins, raises the static success event, and then destroys the panel; declining
 * only destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class BuyItemCoinsAlertPanelScript : MonoBehaviour
	{
		public Text textProductName;
		public Text textCoins;
		public int coins;
		public string productName;

		public delegate void BuyProductSuccesfulAction();
		public static event BuyProductSuccesfulAction OnBuyProductSuccesful;

		public void destroyThisPanel()
		{
			Destroy(gameObject);
		}

		public void dontBuy()
		{
			destroyThisPanel();
		}

		public void buyPlease()
		{
			JalderenPlayerPrefs.SetInt(productName, 1);

			RensaVexGameGlobals.getInstance().subtractCoinsFromTotalCoins(coins);

			// The event is null when nothing has subscribed.
			if(OnBuyProductSuccesful != null)
			{
				OnBuyProductSuccesful();
			}

			destroyThisPanel();
		}
	}
}
