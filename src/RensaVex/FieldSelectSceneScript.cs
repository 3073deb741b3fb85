/*
 * Drives a field selection screen with a scrollable strip of field cards, a detail area for the
 * chosen field, a rotating 3D preview and buy flows for locked fields. Start builds one card per
 * entry of the field manager's list, restores the last chosen field and sets the strip's scroll
 * limits. Every selection refreshes the text, swaps the lock and buy buttons and additively loads
 * that field's preview scene; Update then drags and eases the strip and positions or orbits the
 * preview camera. Coin purchases go through alert panels whose static events call back here, and
 * OnDisable detaches those handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RensaVex{
	public class FieldSelectSceneScript : MonoBehaviour {
		
		public Canvas mainCanvas;
		
		public Transform fieldSelectItem;
		
		public Transform parentPanel;
		
		public Text textgTotalCash;
		
		public Transform parentStorePanel;
		public Transform storeGUIPanel;
		
		/// <summary>
		/// Current strip x position, eased every frame toward newPanelXPos, which is the target set
		/// by selection and dragging.
		/// </summary>
		private float panelXPos;
		private float newPanelXPos;
		/// <summary>
		/// Last seen screen position per touch, indexed by fingerId; only fingers 0 to 2 fit in the
		/// three slots Start allocates, and other fingers are ignored.
		/// </summary>
		private Vector2[] previousTouchPositions;
		
		public Transform notEnoughCoinsPanel;
		public Transform buyItemCoinsPanel;
		
		/// <summary>
		/// Holds the card being bought between buyField and the confirm panel's success event.
		/// </summary>
		FieldSelectItem fieldSelectItemForBuy;
		
		public Text textSelectedFieldName;
		
		public Image imageSelectedField;
		
		public Text textFieldName;
		public Text textFieldPlayerCount;
		public Text textFieldSize;
		public Text textFieldHalfTime;
		public Text textFieldMagnet;
		public Text textFieldHardness;
		
		public Text textFieldNameBack;
		public Text textFieldPlayerCountBack;
		public Text textFieldSizeBack;
		public Text textFieldHalfTimeBack;
		public Text textFieldMagnetBack;
		public Text textFieldHardnessBack;
		
		public Image lockImage;
		
		public Button buttonCash;
		public Button buttonInApp;
		
		public Text textButtonCash;
		public Text textButtonInApp;
		
		public Camera fieldCamera;
		
		/// <summary>
		/// Set when a preview scene finishes loading, so the next Update places the camera once
		/// before orbiting resumes.
		/// </summary>
		private bool newSceneLoaded=false;
		
		private Transform ortaNokta;
		
		private Field currentSelectedField;
		
		private FieldSelectItem[] fieldSelectItems;
		
		private float minPanelXPos;
		private float maxPanelXPos;
		
		public Image imageBallWithMagnet;
		public Image imageBallWithoutMagnet;
		
		/// <summary>
		/// While true, every selection method returns at once, so the field cannot change during a
		/// preview scene load.
		/// </summary>
		public bool isLoadingScene=false;
		private float panelWidth;
		
		/// <summary>
		/// Time.time at Start, used to ignore the briefing button for the first half second.
		/// </summary>
		private float sceneLoadedTime;
		
		// Use this for initialization
		void Start () {
			
			textgTotalCash.text=""+RensaVexGameGlobals.getInstance().getTotalCoins();
			
			fillFieldSelectPanel();
			previousTouchPositions=new Vector2[3];
			
			UnityEngine.UI.GridLayoutGroup grid= parentPanel.GetComponent<GridLayoutGroup>();
			
			panelWidth=grid.cellSize.x*RensaVexFieldManager.getInstance().gFieldList.Length;
			
			
			
			// Limits keep the strip partly on screen. Example: cell width 200 with 6 fields gives
			// panelWidth 1200; a parent width of 800 gives max 600-200=400 and min -400.
			maxPanelXPos=(panelWidth/2)-parentPanel.GetComponent<RectTransform>().rect.width/4;
			minPanelXPos=-maxPanelXPos;
			
			
			// The saved index is clamped, so a stale value from a longer list still points at a
			// valid field.
			int currentSelectedIndex= Mathf.Clamp(JalderenPlayerPrefs.GetInt("prevFieldId",0),0,RensaVexFieldManager.getInstance().gFieldList.Length-1);
			// firstLoad is true here because currentSelectedField is still null and the same-field
			// check would read its id.
			selectField(RensaVexFieldManager.getInstance().gFieldList[currentSelectedIndex],true);
			// Target offset steps 100 units per index from minus half the canvas width; e.g.
			// canvas width 1000 at index 3 gives -800, clamped to -400 with the limits above.
			newPanelXPos=-mainCanvas.GetComponent<RectTransform>().rect.width/2-100*currentSelectedIndex;
			newPanelXPos=Mathf.Clamp(newPanelXPos,minPanelXPos,maxPanelXPos);
			
			Prime31.IAP.init(RensaVexGameGlobals.androidKey);
			
			sceneLoadedTime=Time.time;
		}
		
		public void goToBriefingScene(){
			
			// Taps within 0.5 seconds of scene start are ignored.
			if((Time.time-sceneLoadedTime)<0.5f){
				return;
			}
			
			if(RensaVexGameGlobals.getInstance().selectedGameType==EGameType.CHAMPIONSHIP){
				// Uses globals.selectedField, which selectField only sets for unlocked fields, so
				// a locked field on screen does not replace the last unlocked choice.
				RensaVexChampionShipManager.getInstance().gMyFieldId=RensaVexGameGlobals.getInstance().selectedField.id;
				
				// Championship data is created and saved before the scene change so the briefing
				// scene finds it.
				RensaVexChampionShipManager.getInstance().createNewChampionShipData();
				RensaVexChampionShipManager.getInstance().saveCurrentChampionshipData();			
			}
			SceneManager.LoadScene("briefingScene");
		}
		
		public void goToTeamSelectScene(){
			SceneManager.LoadScene("teamSelectScene");
		}
		
		public void selectNextField(){
			
			if(isLoadingScene){
				return;
			}
			
			// Treats a field's id as its position in gFieldList; stepping past either end does
			// nothing.
			int currentSelectedIndex=this.currentSelectedField.id+1;
			if(currentSelectedIndex>=RensaVexFieldManager.getInstance().gFieldList.Length){
				return;
			}
			
			selectField(RensaVexFieldManager.getInstance().gFieldList[currentSelectedIndex],false);
			newPanelXPos=-mainCanvas.GetComponent<RectTransform>().rect.width/2-100*currentSelectedIndex;
			newPanelXPos=Mathf.Clamp(newPanelXPos,minPanelXPos,maxPanelXPos);
		}
		
		public void selectPreviousField(){
			
			if(isLoadingScene){
				return;
			}
			
			int currentSelectedIndex=currentSelectedField.id-1;
			if(currentSelectedIndex<0){
				return;
			}			
			
			selectField(RensaVexFieldManager.getInstance().gFieldList[currentSelectedIndex],false);
			newPanelXPos=-mainCanvas.GetComponent<RectTransform>().rect.width/2-100*currentSelectedIndex;
			newPanelXPos=Mathf.Clamp(newPanelXPos,minPanelXPos,maxPanelXPos);
			
		}
		
		/// <summary>
		/// Marks exactly the card whose field id matches and deselects every other card.
		/// </summary>
		private void setSelectedField(Field field){
			
			for(int i=0;i<fieldSelectItems.Length;i++){
				if(fieldSelectItems[i].field.id==field.id){
				   fieldSelectItems[i].setSelectField();	
				}
				else{
					 fieldSelectItems[i].setDeselectField();	
				}
				
			}
			
		}
		
		public void selectField(Field field,bool firstLoad){
			
			if(isLoadingScene){
				return;
			}
			
			if(!firstLoad){
				// Re-selecting the shown field is skipped to avoid reloading its preview scene;
				// firstLoad bypasses this to force a refresh, for example after a purchase.
				if(currentSelectedField.id==field.id){
					return;
				}
			}
			
			setSelectedField(field);
			textFieldName.text=field.name;
			textFieldNameBack.text=field.name;
			textFieldPlayerCount.text=""+field.playerCount+(field.playerCount==1 ? " player" : " players");
			textFieldPlayerCountBack.text=textFieldPlayerCount.text;
			textFieldSize.text=field.sizeText;
			textFieldSizeBack.text=textFieldSize.text;
			
			// Rounds up to whole seconds and formats as m:ss; e.g. 125.3 becomes 126, giving "2:06
			// mins".
			float halfTimeSeconds = Mathf.Ceil(field.halfTime);
			float halfTimeMinsFirstPart = Mathf.Floor(halfTimeSeconds/60);
			float halfTimeMinsSecPart = halfTimeSeconds%60;	
			string halfTimeMinsSecPartStr=string.Empty;
			if(halfTimeMinsSecPart<10){
				halfTimeMinsSecPartStr=""+halfTimeMinsFirstPart+":0"+halfTimeMinsSecPart;	
			}
			else{
				halfTimeMinsSecPartStr=""+halfTimeMinsFirstPart+":"+halfTimeMinsSecPart;
			} 			
			
			textFieldHalfTime.text=""+halfTimeMinsSecPartStr+" mins";
			textFieldHalfTimeBack.text=textFieldHalfTime.text;
			textFieldMagnet.text=(field.isMagnetAvailable ? "magnet\nexits" : "no\nmagnet");
			textFieldMagnetBack.text=textFieldMagnet.text;
			
			if(field.isMagnetAvailable){
				this.imageBallWithMagnet.gameObject.SetActive(true);
				this.imageBallWithoutMagnet.gameObject.SetActive(false);
			}
			else{
				this.imageBallWithMagnet.gameObject.SetActive(false);
				this.imageBallWithoutMagnet.gameObject.SetActive(true);	
			}
			
			// Only hardness 1 gets a label; any other value shows a single space.
			textFieldHardness.text= (field.hardness==1 ? " beginner" : " ");
			textFieldHardnessBack.text=textFieldHardness.text;
			
			currentSelectedField=field;
			
			// The preview scene loads for locked fields too, so they can be viewed before buying.
			loadFieldScene(field);
			
			if(field.isLocked){
				
				lockImage.gameObject.SetActive(true);
				
				if(field.isInCoins){
					
					buttonCash.gameObject.SetActive(true);
					buttonInApp.gameObject.SetActive(false);	
					textButtonCash.text=""+field.coinPrice;
					
				}
				else{
					buttonCash.gameObject.SetActive(false);
					buttonInApp.gameObject.SetActive(true);
					// Placeholder until the store answers; the callback writes the price of the
					// product whose id matches this field's key.
					textButtonInApp.text="...";
					
					string[] productList = new string[]{field.inAppKey};
			
					Prime31.IAP.requestProductData( productList, productList, delegate( List<Prime31.IAPProduct> productList2 )
					{
						Debug.Log( " count "+productList2.Count );
						foreach( var prod in productList2 )
						{						
							if(prod.productId.Equals(field.inAppKey)){
								textButtonInApp.text=prod.price;
							}
						}
					});
					
				}
			}
			else{
				lockImage.gameObject.SetActive(false);
				buttonCash.gameObject.SetActive(false);
				buttonInApp.gameObject.SetActive(false);	
			}
			
			// Only unlocked fields become the playable selection and are saved as prevFieldId for
			// the next visit.
			if(!field.isLocked){
				RensaVexGameGlobals.getInstance().selectedField=field;
				
				textSelectedFieldName.text=field.name;
				
				// Loads the field image from Resources under fields/ by productName and wraps the
				// full texture in a centred sprite.
				Texture2D imageTexture=(Texture2D)Resources.Load("fields/"+field.productName, typeof(Texture2D));
				
				
				Sprite sprite=Sprite.Create(imageTexture,new Rect(0,0,imageTexture.width,imageTexture.height),new Vector2(0.5f,0.5f));			
			
				imageSelectedField.sprite=sprite;
				JalderenPlayerPrefs.SetInt("prevFieldId",field.id);
			}
		}
		
		public void purchaseNonConsumableProduct(Field field){
			Prime31.IAP.purchaseNonconsumableProduct(field.inAppKey, delegate( bool didSucceed, string error )
			{
				Debug.Log("purchasing product "+field.inAppKey+" result: "+didSucceed);
				if(didSucceed==false){
					Debug.Log("purchase error: "+error);
					
					// One specific store error text is also treated as owning the field, so it is
					// recorded as bought, but the screen is not refreshed in that case.
					if(error.Contains("response: 7:")){
						RensaVexFieldManager.getInstance().fieldBought(field.id);
					}
				}else{
					
					RensaVexFieldManager.getInstance().fieldBought(field.id);
					
					// firstLoad true forces a refresh so the lock and buy buttons disappear.
					selectField(field,true);
				}
			} );
		}
		
		/***  Field scene stuff***/
		
		private void loadFieldScene(Field field){
			
			// Objects from earlier preview scenes carry this tag and are removed before the next
			// one is added.
			GameObject[] objsToDestroy=GameObject.FindGameObjectsWithTag("fieldSelectObjs");
			foreach(GameObject obj in objsToDestroy){
				Destroy(obj);
			}
			
			isLoadingScene=true;
			
			StartCoroutine(Start(field));
			
		}
		
		/// <summary>
		/// Coroutine overload of Start that loads the "_ffs" variant of the field's scene
		/// additively, then clears the loading flag.
		/// </summary>
		private IEnumerator Start(Field field){
			
			yield return SceneManager.LoadSceneAsync(field.fieldScene+"_ffs",LoadSceneMode.Additive);
			
			newSceneLoaded=true;
			
			isLoadingScene=false;
		}
		
		private void controlLoadingAndCameraPos(){
			
			if(newSceneLoaded){
				// Needs the loaded scene to contain objects named ortaNokta and cameraNokta; the
				// camera is moved to the second and aimed at the first.
				ortaNokta=GameObject.Find("ortaNokta").transform;
				
				fieldCamera.transform.position=GameObject.Find("cameraNokta").transform.position;
				fieldCamera.transform.LookAt(ortaNokta.position);
				
				newSceneLoaded=false;
			}
			else{
				if(fieldCamera!=null && ortaNokta!=null){
					// Orbits the camera 3 degrees per second around the vertical axis through
					// ortaNokta.
					fieldCamera.transform.RotateAround(ortaNokta.position,Vector3.up, 3.0f*Time.deltaTime);
				}
			}
			
		}
		
		private void fillFieldSelectPanel(){
			fieldSelectItems=new FieldSelectItem[RensaVexFieldManager.getInstance().gFieldList.Length];
			for(int i=0;i<RensaVexFieldManager.getInstance().gFieldList.Length;i++){
				Transform item=Instantiate(fieldSelectItem);
				item.GetComponent<FieldSelectItem>().fieldSelectSceneScript=this;
				item.GetComponent<FieldSelectItem>().init(RensaVexFieldManager.getInstance().gFieldList[i]);
				
				item.SetParent(parentPanel);
				// Scale is reset because SetParent keeps world scale by default, which would
				// otherwise shrink or grow the card under a scaled canvas.
				item.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
				
				fieldSelectItems[i]=item.GetComponent<FieldSelectItem>();
				
			}
		}
		
		public void openStoreGUIPanel(){
			Transform panel=Instantiate(storeGUIPanel);
			panel.SetParent(parentStorePanel);
			panel.localPosition=new Vector3(0,0,0);
			panel.localScale=new Vector3(1.0f,1.0f,1.0f);
			
			// Subscribes to a static event so coin totals refresh after a store purchase;
			// OnDisable removes it.
			StorePanelScript.OnBuyProductSuccesful +=OnBuyProductSuccesful;			
		}
		
		
		public void OnBuyProductSuccesful(){
			textgTotalCash.text=""+RensaVexGameGlobals.getInstance().getTotalCoins();
		}
		
		
		
		
		void FixedUpdate(){
			
			controlInputMobile();
		}
		
		
		
		
		// Update is called once per frame
		void Update () {
			
			// Drag deltas are applied before mobileInputAdjuster records positions of touches that
			// began this frame.
			controlInputMobile();
			
			mobileInputAdjuster();
			
			movePanel();
			
			controlLoadingAndCameraPos();
		}
		
		private void movePanel(){
			
			// Moves a fraction of the remaining gap each frame (about 6.7% at 60 fps), giving an
			// ease-out slide.
			panelXPos=Mathf.Lerp(panelXPos,newPanelXPos,Time.deltaTime*4);
		
		Vector3 pos=parentPanel.GetComponent<RectTransform>().localPosition;
		pos.x=panelXPos;
		
		parentPanel.GetComponent<RectTransform>().localPosition=pos;
	}
	
	private void mobileInputAdjuster(){
		
		if (Input.touchCount > 0) 
		{
			foreach (Touch touch in Input.touches) 
			{
				if (touch.phase == TouchPhase.Began) {
					if(previousTouchPositions.Length>touch.fingerId){
						previousTouchPositions[touch.fingerId]=touch.position;
					}
				}
			}
		}
	}
	
	
	private void controlInputMobile(){
		
		if (Input.touchCount > 0) 
		{
			foreach (Touch touch in Input.touches) 
			{			
				// Fingers without a slot are skipped before indexing the array.
				if(previousTouchPositions.Length<=touch.fingerId){
					continue;
				}
				
				// Delta since the last stored position; the stored value is updated straight away,
				// so a second call on the same input sees no further movement.
				Vector2 dif=touch.position-previousTouchPositions[touch.fingerId];
				
				if(previousTouchPositions.Length>touch.fingerId){
					previousTouchPositions[touch.fingerId]=touch.position;
				}
				
				if (touch.phase == TouchPhase.Moved) {
					
					// Only moved touches scroll the strip, horizontally, one screen unit per unit,
					// clamped to the strip limits.
					newPanelXPos+=dif.x;
					newPanelXPos=Mathf.Clamp(newPanelXPos,minPanelXPos,maxPanelXPos);
				
				}
			}
		}
	}
	
	public void buyFieldButton(){
		// Indexes the card array by field id, relying on cards being built in list order.
		buyField(fieldSelectItems[currentSelectedField.id]);
		
	}
	
	public void buyField(FieldSelectItem fieldSelectItem){
		fieldSelectItemForBuy=fieldSelectItem;
		
		if(fieldSelectItem.field.isInCoins){
			
			if(RensaVexGameGlobals.getInstance().getTotalCoins() >= fieldSelectItem.field.coinPrice){
				
				Transform panel=Object.Instantiate(buyItemCoinsPanel);
				panel.parent=parentStorePanel;
				panel.localPosition=new Vector3(0,0,0);
				panel.localScale=new Vector3(1.0f,1.0f,1.0f);
				// Fills the confirm panel with price and name; the panel is expected to deduct the
				// coins and raise its static success event.
				panel.GetComponent<BuyItemCoinsAlertPanelScript>().textCoins.text=""+fieldSelectItem.field.coinPrice;
				panel.GetComponent<BuyItemCoinsAlertPanelScript>().textProductName.text=fieldSelectItem.field.name;
				panel.GetComponent<BuyItemCoinsAlertPanelScript>().coins=fieldSelectItem.field.coinPrice;
				panel.GetComponent<BuyItemCoinsAlertPanelScript>().productName=fieldSelectItem.field.productName;
				
				
				BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful +=OnBuyFieldSuccesful;				
				
			}
			else{
				Transform panel=Instantiate(notEnoughCoinsPanel);
				panel.parent=parentStorePanel;
				panel.localPosition=new Vector3(0,0,0);
				panel.localScale=new Vector3(1.0f,1.0f,1.0f);
				
				// Shows the shortfall, e.g. price 500 with 320 coins shows 180; the panel's
				// buy-more event opens the store.
				panel.GetComponent<NotEnoughCoinsAlertPanelScript>().textCoins.text=""+(fieldSelectItem.field.coinPrice-RensaVexGameGlobals.getInstance().getTotalCoins());				
				
				NotEnoughCoinsAlertPanelScript.OnBuyMoreCoin +=openStoreGUIPanel;				
			}
			
			
		}
		else{
			purchaseNonConsumableProduct(fieldSelectItem.field);
		}
		
		
	}
	
	
	public void OnBuyFieldSuccesful(){
		// Unsubscribes first so one confirmation runs this only once, even if the panel raises the
		// event again.
		BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful -=OnBuyFieldSuccesful;
		
		// Updates the card, the field manager and the detail view, then the coin label, which now
		// reflects the spent coins.
		fieldSelectItemForBuy.fieldBought();
		RensaVexFieldManager.getInstance().fieldBought(fieldSelectItemForBuy.field.id);
		selectField(fieldSelectItemForBuy.field,true);
		
		textgTotalCash.text=""+RensaVexGameGlobals.getInstance().getTotalCoins();
	}
	
	
	
	void OnDisable(){
		// Detaches all three static event handlers so the events no longer hold this component
		// after it is disabled.
		NotEnoughCoinsAlertPanelScript.OnBuyMoreCoin -=openStoreGUIPanel;
		BuyItemCoinsAlertPanelScript.OnBuyProductSuccesful -=OnBuyFieldSuccesful;
		StorePanelScript.OnBuyProductSuccesful -=OnBuyProductSuccesful;
	}
}
}
