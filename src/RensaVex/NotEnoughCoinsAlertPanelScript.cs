/*
 * Shortfall alert panel. dontBuy just destroys it, while buyPlease first raises the static
 * OnBuyMoreCoin event, if anyone subscribed, and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class NotEnoughCoinsAlertPanelScript : MonoBehaviour{
		
		public Text textCoins;
		public int coins;

		public delegate void BuyMoreCoinAction();
		public static event BuyMoreCoinAction OnBuyMoreCoin;
		
		public void destroyThisPanel (){
			Destroy (gameObject);
		}
		
		public void dontBuy (){
			destroyThisPanel();
		}
		
		public void buyPlease (){
			if (OnBuyMoreCoin != null)
				OnBuyMoreCoin();
			
			destroyThisPanel();
		}
	}
}
