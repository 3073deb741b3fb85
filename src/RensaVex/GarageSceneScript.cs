/*
 * Runs the garage screen. It spawns one display item under parentCylinder, fills it with the car
 * model for the current index, and shows that car's stat bars, upgrade buttons and lock state.
 * Browsing, color changes and purchases all work on the shared garagePlayerItem.index and the
 * PlayerCapabilityDataManager entry at that index. A coin purchase goes through buyItem, which
 * stores the kind of purchase in buyItemType and opens either a confirmation panel or a
 * not-enough-coins panel. Those panels report back through static events, and OnBuyFieldSuccesful
 * then applies the stored purchase and redraws the screen. Cars sold through in-app billing are
 * bought with the IAP calls, whose callbacks unlock the car and redraw.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RensaVex
{
	public class GarageSceneScript : MonoBehaviour {
		/// <summary>
		/// The spawned display item. Its GaragePlayerItem holds the current car index and the car
		/// model instantiated under it.
		/// </summary>
		private Transform playerTransform;
		/// <summary>
		/// Car prefabs are indexed by the int value of EPlayerType, so the array needs an entry for
		/// every value from 0 up to RCC_CAR26.
		/// </summary>
		public Transform[] playerPrefabs;
		public Transform playerItemPrebab;
		private GaragePlayerItem garagePlayerItem;
		
		public Transform parentCylinder;
		
		public Texture2D flagTexture;
		
		public Text textCarPosition;
		public Text textCarWeight;
		
		public GameObject buttonUpgradeSpeed;
		public GameObject buttonUpgradeBallMagnet;
		public GameObject buttonUpgradeShootKick;
		public GameObject buttonUpgradeNitroJump;
		
		public Text textButtonUpgradeSpeed;
		public Text textButtonUpgradeBallMagnet;
		public Text textButtonUpgradeShootKick;
		public Text textButtonUpgradeNitroJump;
		
		public Text textgTotalCash;
		
		public Transform parentPanel;
		public Transform storeGUIPanel;
		
		public Transform notEnoughCoinsPanel;
		public Transform buyItemCoinsPanel;
		
		public Image imageLocker;
		
		public Button buttonBuyItemWithCoins;
		public Button buttonBuyItemWithInApp;
		public Text buttonBuyItemWithCoinsText;
		public Text buttonBuyItemWithInAppText;
		
		/// <summary>
		/// Kind of the pending coin purchase. buyItem sets it, and OnBuyFieldSuccesful reads it
		/// later when the confirmation panel reports success.
		/// </summary>
		public BUY_ITEM buyItemType;
		
		public PlayerParameterProgressBar speedProgressBar;
		public PlayerParameterProgressBar magnetProgressBar;
		public PlayerParameterProgressBar shootProgressBar;
		public PlayerParameterProgressBar nitroProgressBar;

		// Use this for initialization
		void Start () {
			initPlayerItem();
			
			// The cash label shows the global coin total, and both success handlers rewrite it
			// after purchases.
			textgTotalCash.text = ""+RensaVexGameGlobals.getInstance().getTotalCoins();

			Prime31.IAP.init(RensaVexGameGlobals.androidKey);
		}

		// Update is called once per frame
		void Update () {
			
		}
		
		public void loadNextPlayer (){
			// Stops at RCC_CAR26 so the index never runs past the last prefab and data entry.
			// loadPreviousPlayer stops at 0 in the same way.
			if (garagePlayerItem.index == (int)EPlayerType.RCC_CAR26){
				return;
			}
			garagePlayerItem.index++;
			
			// The model is rebuilt first, which also redraws the stat bars and upgrade buttons.
			// setLockerObjectsAndButtons runs afterwards so that a locked car's padlock and buy
			// button override those upgrade buttons.
			fillPlayerItemWithModel(playerTransform.GetComponent<GaragePlayerItem>(),(EPlayerType)garagePlayerItem.index);
			setLockerObjectsAndButtons((EPlayerType)garagePlayerItem.index);
		}
		
		public void loadPreviousPlayer (){
			if (garagePlayerItem.index ==  0){
				return;
			}
			
			garagePlayerItem.index--;
			fillPlayerItemWithModel(playerTransform.GetComponent<GaragePlayerItem>(),(EPlayerType)garagePlayerItem.index);
			setLockerObjectsAndButtons((EPlayerType)garagePlayerItem.index);
		}
		
		public void goToPreviousScene (){
			
			// Returns to whichever scene name was last stored in previousScene. Nothing in this
			// class sets it, so the scene that opens the garage must.
			UnityEngine.SceneManagement.SceneManager.LoadScene(RensaVexGameGlobals.getInstance().previousScene);
		}
		
		
		//private methods
		void initPlayerItem (){
			// The item is spawned at the origin and then parented to parentCylinder. Setting
			// Transform.parent keeps the world position, so the item stays at the world origin.
			playerTransform = Instantiate(playerItemPrebab, new Vector3(0,0,0),Quaternion.identity);
			playerTransform.parent = parentCylinder;
			
			garagePlayerItem = playerTransform.GetComponent<GaragePlayerItem>();
			// Index 0 is paired with RCC_CAR01 here. Later navigation casts the index straight to
			// EPlayerType, so the two are expected to share the same int value.
			garagePlayerItem.index = 0;
			
			fillPlayerItemWithModel(playerTransform.GetComponent<GaragePlayerItem>(),EPlayerType.RCC_CAR01);
			setLockerObjectsAndButtons(EPlayerType.RCC_CAR01);
		}
		
		private void fillPlayerItemWithModel (GaragePlayerItem playerItem, EPlayerType type){
			// Removes the previous model so only one car sits under the item at a time. On the
			// first call there is none to remove.
			if (playerItem.player != null){
				Destroy (playerItem.player.gameObject);
			}
			
			Transform playerObject = Instantiate(playerPrefabs[(int)type],playerItem.transform.position,playerItem.transform.rotation);
			playerObject.parent = playerItem.transform;
			playerItem.player = playerObject;
			
			// Every new model is painted blue with flagTexture, regardless of the color
			// changeColor chose earlier.
			playerObject.GetComponent<IPlayerTextureSetter>().coverPlayerFlagAndColoredTexture(flagTexture, EPlayerColor.BLUE);
			
			setCarParameters(type);
		}
		
		private void setCarParameters(EPlayerType type){
			// Each bar is drawn from the stat's value, MIN and MAX. The matching upgrade button is
			// shown only while the value is below MAX, so a maxed stat hides its button.
			PlayerCapabilityData playerCapabilityData = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[(int)type];
			
			//speed
			speedProgressBar.updatePositionsAndScales(playerCapabilityData.speed,playerCapabilityData.speedMIN,playerCapabilityData.speedMAX);
			if (playerCapabilityData.speed < playerCapabilityData.speedMAX){
				buttonUpgradeSpeed.SetActive(true);
			} else {
				buttonUpgradeSpeed.SetActive(false);
			}
			
			//magnet
			magnetProgressBar.updatePositionsAndScales(playerCapabilityData.ballMagnetForceAndEndurance,playerCapabilityData.ballMagnetForceAndEnduranceMIN,playerCapabilityData.ballMagnetForceAndEnduranceMAX);
			if (playerCapabilityData.ballMagnetForceAndEndurance < playerCapabilityData.ballMagnetForceAndEnduranceMAX){
				buttonUpgradeBallMagnet.SetActive(true);
			} else {
				buttonUpgradeBallMagnet.SetActive(false);
			}
			
			//shootKick
			shootProgressBar.updatePositionsAndScales(playerCapabilityData.shootKickPowerAndAccuraccy,playerCapabilityData.shootKickPowerAndAccuraccyMIN,playerCapabilityData.shootKickPowerAndAccuraccyMAX);
			if (playerCapabilityData.shootKickPowerAndAccuraccy < playerCapabilityData.shootKickPowerAndAccuraccyMAX){
				buttonUpgradeShootKick.SetActive(true);
			} else {
				buttonUpgradeShootKick.SetActive(false);
			}
			
			//nitroJump
			nitroProgressBar.updatePositionsAndScales(playerCapabilityData.nitroJumpSpeedAndRecharger,playerCapabilityData.nitroJumpSpeedAndRechargerMIN,playerCapabilityData.nitroJumpSpeedAndRechargerMAX);
			if (playerCapabilityData.nitroJumpSpeedAndRecharger < playerCapabilityData.nitroJumpSpeedAndRechargerMAX){
				buttonUpgradeNitroJump.SetActive(true);
			} else {
				buttonUpgradeNitroJump.SetActive(false);
			}
			
			textCarPosition.text = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[(int)type].playerPosition;
			textCarWeight.text = ""+PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[(int)type].weight;
		}
		
		/// <summary>
		/// playerColor is an int from the UI, cast to EPlayerColor. The model is recolored only if
		/// one exists, but the choice is always stored in the selected team and persisted under the
		/// key selPlyCol.
		/// </summary>
		public void changeColor (int playerColor){
			if (playerTransform.GetComponent<GaragePlayerItem>().player != null){
				playerTransform.GetComponent<GaragePlayerItem>().player.GetComponent<IPlayerTextureSetter>().coverPlayerFlagAndColoredTexture(flagTexture, (EPlayerColor)playerColor);
			}
			
			RensaVexGameGlobals.getInstance().selectedMyFootballTeam.selectedPlayerColor = (EPlayerColor)playerColor;
			JalderenPlayerPrefs.SetInt("selPlyCol", playerColor);
		}
		
		//button clicks
		public void updateGradeSpeed(){
			// The price is read back from the button label written by setLockerObjectsAndButtons,
			// so that text must be a whole number for int.Parse to succeed. The +5 string is only
			// the name shown on the panel, and no product name is passed.
			buyItem(BUY_ITEM.SPEED,"+5 SPEED", "", int.Parse(textButtonUpgradeSpeed.text));
		}
		
		public void updateGradeBallMagnet(){
			buyItem(BUY_ITEM.MAGNET,"+5 MAGNET","", int.Parse(textButtonUpgradeBallMagnet.text));
		}
		
		public void updateGradeShootKickAccuracy(){
			buyItem(BUY_ITEM.SHOOT,"+5 SHOOT","", int.Parse(textButtonUpgradeShootKick.text));
		}
		
		public void updateGradeNitroJump(){
			buyItem(BUY_ITEM.NITRO,"+5 NITRO","", int.Parse(textButtonUpgradeNitroJump.text));
		}
		
		public void openStoreGUIPanel (){
			
			// The store panel goes under parentPanel. Resetting its local position and scale after
			// SetParent centers it at unit size inside the panel.
			Transform storeGUITransform = Instantiate(storeGUIPanel);
			storeGUITransform.SetParent(parentPanel);
			
			storeGUITransform.localPosition = new Vector3(0,0,0);
			storeGUITransform.localScale = new Vector3(1,1,1);

			// Lets the store's static success event refresh the cash label. OnDisable removes this
			// handler.
			StorePanelScript.OnBuyProductSuccesful += new StorePanelScript.BuyProductSuccesfulAction(OnBuyProductSuccesful);
		}
		
		private void setLockerObjectsAndButtons (EPlayerType type){
			PlayerCapabilityData playerData = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[(int)type];
			// A locked car hides all four upgrade buttons and shows the padlock. It then offers
			// exactly one buy button, coins or in-app, chosen by isInCoins.
			if (playerData.isLocked){
				buttonUpgradeSpeed.gameObject.SetActive(false);
				buttonUpgradeBallMagnet.gameObject.SetActive(false);
				buttonUpgradeShootKick.gameObject.SetActive(false);
				buttonUpgradeNitroJump.gameObject.SetActive(false);
				
				imageLocker.gameObject.SetActive(true);
				if (playerData.isInCoins){
					
					buttonBuyItemWithCoinsText.text = ""+playerData.coinPrice;
					buttonBuyItemWithCoins.gameObject.SetActive(true);
					buttonBuyItemWithInApp.gameObject.SetActive(false);
				} else {
					buttonBuyItemWithCoins.gameObject.SetActive(false);
					buttonBuyItemWithInApp.gameObject.SetActive(true);
					
					// Placeholder price until the asynchronous product request returns. If no
					// returned product matches inAppKey, the placeholder stays.
					buttonBuyItemWithInAppText.text = "...";
					
					string[] productIds = new string[] {playerData.inAppKey};
					Prime31.IAP.requestProductData(productIds,productIds,productList => {
						Debug.Log(" count " + productList.Count);
						foreach( Prime31.IAPProduct item in productList )
						{
							if (item.productId.Equals(playerData.inAppKey)){
								buttonBuyItemWithInAppText.text = item.price;
							}
						}
					});
					
				}
			} else {
				// For an unlocked car, all upgrade buttons are hidden first. Each is then shown
				// with a price only while its stat is below MAX.
				buttonUpgradeSpeed.gameObject.SetActive(false);
				buttonUpgradeBallMagnet.gameObject.SetActive(false);
				buttonUpgradeShootKick.gameObject.SetActive(false);
				buttonUpgradeNitroJump.gameObject.SetActive(false);
				
				if (playerData.speed < playerData.speedMAX){
					buttonUpgradeSpeed.gameObject.SetActive(true);
					// The price is 2^((5 + stat - MIN) / 5) * 1000, so each 5 points above MIN
					// doubles it. For example, stat = MIN gives 2^1 * 1000 = 2000, MIN + 5 gives
					// 4000, and MIN + 10 gives 8000.
					textButtonUpgradeSpeed.text = ""+Mathf.Pow(2,(5+playerData.speed-playerData.speedMIN)/5f)*1000;
				}
				
				if (playerData.ballMagnetForceAndEndurance < playerData.ballMagnetForceAndEnduranceMAX){
					buttonUpgradeBallMagnet.gameObject.SetActive(true);
					textButtonUpgradeBallMagnet.text = ""+Mathf.Pow(2,(5+playerData.ballMagnetForceAndEndurance-playerData.ballMagnetForceAndEnduranceMIN)/5f)*1000;
				}
				
				if (playerData.shootKickPowerAndAccuraccy < playerData.shootKickPowerAndAccuraccyMAX){
					buttonUpgradeShootKick.gameObject.SetActive(true);
					textButtonUpgradeShootKick.text = ""+Mathf.Pow(2,(5+playerData.shootKickPowerAndAccuraccy - playerData.shootKickPowerAndAccuraccyMIN)/5f)*1000;
				}
				
				if (playerData.nitroJumpSpeedAndRecharger < playerData.nitroJumpSpeedAndRechargerMAX){
					buttonUpgradeNitroJump.gameObject.SetActive(true);
					textButtonUpgradeNitroJump.text = ""+Mathf.Pow(2,(5+playerData.nitroJumpSpeedAndRecharger - playerData.nitroJumpSpeedAndRechargerMIN)/5f)*1000;
				}
				
				imageLocker.gameObject.SetActive(false);
				buttonBuyItemWithCoins.gameObject.SetActive(false);
				buttonBuyItemWithInApp.gameObject.SetActive(false);
			}
		}
		
		public void buyPlayer (){
			
			// Uses the browsed car's index. Coin cars go through the shared buyItem confirmation
			// flow with their name and productName; the others go through in-app purchase.
			PlayerCapabilityData playerData = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[garagePlayerItem.index];
			
			if (playerData.isInCoins){
				buyItem(BUY_ITEM.PLAYER,playerData.name, playerData.productName, playerData.coinPrice);
				
			} else {

				purchaseNonConsumableProduct(playerData);
			}
		}
		
		public void purchaseNonConsumableProduct (PlayerCapabilityData playerData){
			// The result arrives in a callback. On success the car is marked owned in
			// JalderenPlayerPrefs under its productName, unlocked in the shared data, and its
			// buttons are redrawn.
			Prime31.IAP.purchaseNonconsumableProduct(playerData.inAppKey, (bool didSucceed, string error) => {
				
				Debug.Log("purchasing product " + playerData.inAppKey + " result: " + didSucceed);
				if( !didSucceed )
				{
					Debug.Log( "purchase error: " + error );
					// A failure whose error text contains "response: 7:" gets the same three steps
					// as a success. Any other failure is only logged.
					if (error.Contains("response: 7:")){
						JalderenPlayerPrefs.SetInt(playerData.productName,1);
						// Indexes by playerData.id rather than the browsed index, so the entry for
						// the purchased car is the one updated.
						PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[playerData.id].isLocked = false;
						setLockerObjectsAndButtons((EPlayerType)playerData.id);
					}
				} else {
					JalderenPlayerPrefs.SetInt(playerData.productName,1);
					PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[playerData.id].isLocked = false;
					setLockerObjectsAndButtons((EPlayerType)playerData.id);
				}
			});
			
		}
		
		public void OnBuyProductSuccesful (){
			textgTotalCash.text = ""+RensaVexGameGlobals.getInstance().getTotalCoins();
		}
		
		public void OnBuyFieldSuccesful (){
			// Unsubscribes first, since buyItem subscribes this handler anew for each confirmation
			// panel it opens.
			BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful -= new BuyItemCoinsAlertPanelScript.BuyProductSuccesfulAction(OnBuyFieldSuccesful);
			
			// Applies the purchase recorded in buyItemType to the browsed car. PLAYER unlocks it;
			// the other kinds call the matching upgrade on the manager.
			if (buyItemType == BUY_ITEM.PLAYER){
				PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[garagePlayerItem.index].isLocked = false;
			} else if (buyItemType == BUY_ITEM.SPEED){
				PlayerCapabilityDataManager.getInstance().upgradeSpeedOfPlayer((EPlayerType)garagePlayerItem.index);
			} else if (buyItemType == BUY_ITEM.MAGNET){
				PlayerCapabilityDataManager.getInstance().upgradeBallMagnetForceOfPlayer((EPlayerType)garagePlayerItem.index);
			} else if (buyItemType == BUY_ITEM.SHOOT){
				PlayerCapabilityDataManager.getInstance().upgradeShootKickPowerAndAccuraccyOfPlayer((EPlayerType)garagePlayerItem.index);
			} else if (buyItemType == BUY_ITEM.NITRO){
				PlayerCapabilityDataManager.getInstance().upgradeNitroJumpSpeedAndRechargerOfPlayer((EPlayerType)garagePlayerItem.index);
			}
			
			// The buttons are redrawn from the updated data, then the stat bars are refreshed, and
			// the cash label shows the new coin total.
			setLockerObjectsAndButtons((EPlayerType)garagePlayerItem.index);
			setCarParameters((EPlayerType)garagePlayerItem.index);
			
			textgTotalCash.text = ""+RensaVexGameGlobals.getInstance().getTotalCoins();
		}
		
		void OnDisable (){
			// The three events are static, so the handlers added by buyItem and openStoreGUIPanel
			// are removed here when this object is disabled.
			NotEnoughCoinsAlertPanelScript.OnBuyMoreCoin -= openStoreGUIPanel;
			BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful -= new BuyItemCoinsAlertPanelScript.BuyProductSuccesfulAction(OnBuyFieldSuccesful);
			StorePanelScript.OnBuyProductSuccesful -= new StorePanelScript.BuyProductSuccesfulAction(OnBuyProductSuccesful);
		}
		
		
		public enum BUY_ITEM{
			PLAYER,
			SPEED,
			MAGNET,
			SHOOT,
			NITRO
		}
		
		public void buyItem (BUY_ITEM buyItemType, string name, string productName, int coins){
			// Stored before any panel opens so the success handler knows what was bought.
			this.buyItemType = buyItemType;
			// Having enough coins, including an exact match, opens the confirmation panel.
			// Otherwise the shortfall panel opens.
			if (RensaVexGameGlobals.getInstance().getTotalCoins() >= coins){
				Transform buyItemCoinsPanelTransform = Instantiate(buyItemCoinsPanel);
				buyItemCoinsPanelTransform.parent = parentPanel;
				buyItemCoinsPanelTransform.localPosition = new Vector3(0,0,0);
				buyItemCoinsPanelTransform.localScale = new Vector3(1,1,1);
				
				// The panel receives the display price and name, plus the coins and productName it
				// needs to complete the purchase.
				buyItemCoinsPanelTransform.GetComponent<BuyItemCoinsAlertPanelScript>().textCoins.text = ""+coins;
				buyItemCoinsPanelTransform.GetComponent<BuyItemCoinsAlertPanelScript>().textProductName.text = name;
				buyItemCoinsPanelTransform.GetComponent<BuyItemCoinsAlertPanelScript>().coins = coins;
				buyItemCoinsPanelTransform.GetComponent<BuyItemCoinsAlertPanelScript>().productName = productName;
				
				BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful += new BuyItemCoinsAlertPanelScript.BuyProductSuccesfulAction(OnBuyFieldSuccesful);
			} else {
				Transform notEnoughCoinsPanelTransform = Instantiate(notEnoughCoinsPanel);
				notEnoughCoinsPanelTransform.parent = parentPanel;
				notEnoughCoinsPanelTransform.localPosition = new Vector3(0,0,0);
				notEnoughCoinsPanelTransform.localScale = new Vector3(1,1,1);

				// Shows how many coins are missing. For example, a 4000 price with 2500 in the
				// bank shows 1500.
				notEnoughCoinsPanelTransform.GetComponent<NotEnoughCoinsAlertPanelScript>().textCoins.text = ""+(coins - RensaVexGameGlobals.getInstance().getTotalCoins());
				NotEnoughCoinsAlertPanelScript.OnBuyMoreCoin += new NotEnoughCoinsAlertPanelScript.BuyMoreCoinAction(openStoreGUIPanel);
			}
		}
	}
}
