/*
 * Sets up the pre-match briefing screen. On Start it reads the game type, both teams and the field
 * from the shared globals singleton, fills the labels and flag sprites, and picks team colours. It
 * then gives both teams player types and spawns one item per player of my team at formation
 * positions. Each frame, a touch swipe is raycast onto a spawned item: the swipe steps that item's
 * type through the unlocked types, swaps its model, and writes the type back into the global team
 * by the item's index. Start's order matters: setTeamColors must set selectedPlayerColor and
 * initializeMyTeamPlayerTypes must fill playerTypes before initializeCarModels reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class BriefingSceneScript : MonoBehaviour
	{
		public Text textMyTeamName;
		public Text textOppTeamName;
		public Text textGameType;
		public Text textGameDay;
		public Text textFieldName;
		// bottom buttons
		public Button tableButton;
		public Transform[] playerPrefabs;
		/// <summary>
		/// One spawned item per player of my team, filled by initializeCarModels and walked by
		/// changeColor.
		/// </summary>
		Transform[] playerItemTransforms;
		public Transform playerItemPrebab;
		public Transform myKalePos;
		public Transform oppKalePos;
		public Transform leftPos;
		public Transform rightPos;
		public Transform middlePos;
		public Texture2D flagTexture;
		public Texture2D[] coloredBodyTextures;
		public UnityEngine.UI.Image flagMyTeamChampMatch;
		public UnityEngine.UI.Image flagOppTeamChampMatch;

		int playerCount;

		public Image imageTooltip;

		float sceneLoadedTime;

		/// <summary>
		/// Shared by the mobile and desktop input handlers so that one gesture changes at most one
		/// car until the touch ends or the button is released.
		/// </summary>
		bool carChangeInputLocker;

		// Use this for initialization
		void Start()
		{
			RensaVexGameGlobals.getInstance().previousScene = "briefingScene";
			
			// In a championship, the opponent and field are taken from the championship manager
			// and overwrite the globals. In the other modes, the opponent and field already in the
			// globals are kept. If the type matches none of the three branches, the type and day
			// labels and the table button are left as they were.
			if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.CHAMPIONSHIP)
			{
				tableButton.gameObject.SetActive(true);
				RensaVexGameGlobals.getInstance().selectedOppFootballTeam = RensaVexChampionShipManager.getInstance().getOppFootballTeam();
				RensaVexGameGlobals.getInstance().selectedField = RensaVexFieldManager.getInstance().gFieldList[RensaVexChampionShipManager.getInstance().gMyFieldId];
				
				textGameType.text = "CHAMPIONSHIP";
				textGameDay.text = RensaVexChampionShipManager.getInstance().getGameDayNameForGUI() + RensaVexChampionShipManager.getInstance().getGameDayNameNumberForGUI();
			}
			else if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.QUICKMATCH)
			{
				tableButton.gameObject.SetActive(false);
				textGameType.text = "QUICK MATCH";
				textGameDay.text = string.Empty;
				
			}
			else if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.MULTIPLAYER)
			{
				tableButton.gameObject.SetActive(false);
				textGameType.text = "MULTIPLAYER";
				textGameDay.text = string.Empty;
			}
			
			textMyTeamName.text = RensaVexGameGlobals.getInstance().selectedMyFootballTeam.longName;
			textOppTeamName.text = RensaVexGameGlobals.getInstance().selectedOppFootballTeam.longName;
			textFieldName.text = RensaVexGameGlobals.getInstance().selectedField.name;
			
			// Flags load from Resources under a one-based name, so flagId 0 loads "teams/flags/1".
			// The asset must exist, because its width is read on the next line.
			Texture2D myTeamFlagTexture = (Texture2D)Resources.Load("teams/flags/" + (RensaVexGameGlobals.getInstance().selectedMyFootballTeam.flagId + 1), typeof(Texture2D));
			// The sprite covers the whole texture and has a centred pivot.
			Sprite myTeamSprite = Sprite.Create (myTeamFlagTexture, new Rect(0, 0, myTeamFlagTexture.width, myTeamFlagTexture.height), new Vector2(0.5f, 0.5f));
			flagMyTeamChampMatch.sprite = myTeamSprite;
			
			Texture2D oppTeamFlagTexture = (Texture2D)Resources.Load("teams/flags/" + (RensaVexGameGlobals.getInstance().selectedOppFootballTeam.flagId + 1), typeof(Texture2D));
			Sprite oppTeamSprite = Sprite.Create (oppTeamFlagTexture, new Rect(0, 0, oppTeamFlagTexture.width, oppTeamFlagTexture.height), new Vector2(0.5f, 0.5f));
			flagOppTeamChampMatch.sprite = oppTeamSprite;

			// Restores the stored colour choice, falling back to 1 when none is saved. This must
			// run before initializeCarModels, which textures models with the team's
			// selectedPlayerColor.
			setTeamColors (JalderenPlayerPrefs.GetInt("selPlyCol",1));

			initializeMyTeamPlayerTypes();
			initializeOppTeamPlayerTypes();
			initializeCarModels(RensaVexGameGlobals.getInstance().selectedMyFootballTeam.playerTypes);
			
			// Read by goToGameScene to ignore taps in the first half second.
			sceneLoadedTime = Time.time;
		}
		
		// Update is called once per frame
		void Update()
		{
			controlInputMobile();
		}
		
		/// <summary>
		/// A call 0.3 s after Start returns without loading, and the player has to tap again; a
		/// call at 0.6 s loads the game scene.
		/// </summary>
		public void goToGameScene()
		{
			// sahneye gelistikten bir sure sonra goText'e tiklanirsa butonlara erisitirilip
			// basiliyor, sistem bunu harekete dondurup popup'lari bir saniye icinde open closed
			// yapiyor, bu da bir glich yaratiliyordu, bunu onlemek icin > 0.5f lere dokunuldugunda sahne degistiriliyor
			if(Time.time - sceneLoadedTime < 0.5f)
				return;


			Application.LoadLevel("gameScene");
		}
		
		public void goToGarageScene()
		{
			Application.LoadLevel("garageScene");
		}
		
		/// <summary>
		/// Game days up to 3 open the group table and later days open the finals table. The
		/// match-finished screen uses 4 as its cut-off instead.
		/// </summary>
		public void goToTableScene()
		{
			if (RensaVexChampionShipManager.getInstance().gGameDay <=3)
			{
				Application.LoadLevel("tableGroupsScene");
			}
			else
			{
				Application.LoadLevel("tableFinalsScene");
			}
		}
		
		/// <summary>
		/// In a championship, going back leads to the start scene, because the field there comes
		/// from the championship manager rather than from field selection.
		/// </summary>
		public void goToFieldSelectScene()
		{
			if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.CHAMPIONSHIP)
			{
				Application.LoadLevel("startScene");
			}
			else
			{
				Application.LoadLevel("fieldSelectScene");
			}
		}
		
		/// <summary>
		/// The formation must hold at least playerCount positions, because it is indexed by every i
		/// below playerCount.
		/// </summary>
		private void initializeCarModels(EPlayerType[] playerTypes)
		{
			playerCount = playerTypes.Length;
			playerItemTransforms = new Transform[playerCount];
			
			// calculate all formations for new player camera:
			Vector3[] formation = AIPositionGenerator.calculateAllPlayerPositions(playerCount, 0, Vector3.up, myKalePos.position, oppKalePos.position, leftPos.position,rightPos.position, middlePos.position, .8f, true);
			
			for (int i = 0; i < playerCount; i++)
			{
				//player item instantiate ediliyor
				playerItemTransforms[i] = Instantiate(playerItemPrebab,formation[i],Quaternion.identity);
				
				Transform playerItemTransform = playerItemTransforms[i];
				// Adds the index to the clone's name, so the third item ends in "-2".
				playerItemTransform.name = playerItemTransform.name + "-" + i;
				
				//player item'larin bir index'i var onlar alinip datalarin ona gore olusturuluyor
				playerItemTransforms[i].GetComponent<BriefingPlayerItem>().index = i;
				
				// The model is built from the type argument, so storing playerType on the next
				// line afterwards does not change which prefab is used.
				fillPlayerItemWithModel(playerItemTransforms[i].GetComponent<BriefingPlayerItem>(),playerTypes[i]);
				
				playerItemTransforms[i].GetComponent<BriefingPlayerItem>().playerType = playerTypes[i];
				
				
				// Items shrink as the team grows: 5 players give a scale of 22 - 6 = 16, and 10
				// players give 22 - 12 = 10.
				float scaleFactor = 22 - playerCount * 1.2f;
				
				playerItemTransforms[i].localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
			}
		}
		
		/// <summary>
		/// Replaces an item's child model with the prefab at the enum's integer value, so
		/// playerPrefabs must follow EPlayerType's order. On the first fill the prefab keeps its
		/// own scale and identity rotation. On a replacement, the old model's local scale and the
		/// item's rotation are carried over. Every model is textured with flagTexture and my team's
		/// selected colour.
		/// </summary>
		private void fillPlayerItemWithModel(BriefingPlayerItem playerItem, EPlayerType type)
		{
			Vector3 playerLocalScale = Vector3.zero;
			Quaternion playerRotation = Quaternion.identity;
			bool existingPlayerDestroyed = false;
			
			if(playerItem.player != null)
			{
				playerLocalScale = playerItem.player.transform.localScale;
				playerRotation = playerItem.transform.rotation;
				existingPlayerDestroyed = true;
				// Unity destroys the object at the end of the frame, so the old model still exists
				// while the new one is created.
				Destroy(playerItem.player.gameObject);
			}
			
			Transform newPlayer = Instantiate(playerPrefabs[(int)type], playerItem.transform.position, playerRotation);
			newPlayer.parent = playerItem.transform;
				
			if(existingPlayerDestroyed)
			{
				newPlayer.transform.localScale = playerLocalScale;
			}
			
			
			playerItem.player = newPlayer;

			playerItem.player.GetComponent<IPlayerTextureSetter>().coverPlayerFlagAndColoredTexture(flagTexture, RensaVexGameGlobals.getInstance().selectedMyFootballTeam.selectedPlayerColor);
		}
		
		/// <summary>
		/// The lock is set before the raycast. A swipe that hits nothing still uses up the gesture
		/// until a touch ends.
		/// </summary>
		private void controlInputMobile()
		{
			if(Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					if(touch.phase == TouchPhase.Moved)
					{
						// Only the first touch that moves while the lock is clear changes a car;
						// the lock is cleared when a touch ends.
						if(carChangeInputLocker == true)
						{
							return;
						}
						
						carChangeInputLocker = true;
						
						RaycastHit hit;
						// The ray is cast from the main camera through the touch point and tested
						// up to 500 units.
						Ray ray = Camera.main.ScreenPointToRay(touch.position);
						
						if(Physics.Raycast(ray, out hit, 500) && hit.transform.GetComponent<BriefingPlayerItem>() != null)
						{
							BriefingPlayerItem tempPlayerItem = hit.transform.GetComponent<BriefingPlayerItem>();
							
							EPlayerType playerType = tempPlayerItem.playerType;
							
							imageTooltip.gameObject.SetActive(false);
							
							// An upward swipe steps to the next unlocked type and a downward one
							// to the previous; a move with no vertical part reloads the same type.
							if(touch.deltaPosition.y > 0)
							{
								playerType = nextAvailablePlayer(tempPlayerItem.playerType);
							}
							else if(touch.deltaPosition.y < 0)
							{
								playerType = prevAvailablePlayer(tempPlayerItem.playerType);
							}
							
							tempPlayerItem.playerType = playerType;
							
							// eger bos degilse (yani bir sonraki bir oyuncuya sahipse) oyuncuyu dondur
							fillPlayerItemWithModel(hit.transform.GetComponent<BriefingPlayerItem>(), playerType);
							// Stores the new type in the shared team data at the item's own index,
							// so it matches the model now on screen.
							RensaVexGameGlobals.getInstance().selectedMyFootballTeam.playerTypes[tempPlayerItem.index] = playerType;
						}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						carChangeInputLocker = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Scans upward through the capability list for the first entry that is not locked; there
		/// is no wrap-around. For example, from type 2, with 3 locked and 4 unlocked, it returns 4.
		/// If nothing above is unlocked, it returns the input type unchanged.
		/// </summary>
		private EPlayerType nextAvailablePlayer(EPlayerType playerType)
		{
			int resultPlayerTypeInt = (int)playerType;
			
			for (int i = (int)playerType + 1; i < PlayerCapabilityDataManager.getInstance().playerCapabilityDataList.Length; i++)
			{
				if(PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[i].isLocked == false)
				{
					resultPlayerTypeInt = i;
					break;
				}
			}
			
			return (EPlayerType)resultPlayerTypeInt;
		}
		
		/// <summary>
		/// Mirrors nextAvailablePlayer downward and stops at index 0. For example, from type 0 the
		/// loop never runs and 0 is returned.
		/// </summary>
		private EPlayerType prevAvailablePlayer(EPlayerType playerType)
		{
			int resultPlayerTypeInt = (int)playerType;
			
			for (int i = (int)playerType - 1; i >= 0; i--)
			{
				if(PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[i].isLocked == false)
				{
					resultPlayerTypeInt = i;
					break;
				}
			}
			
			return (EPlayerType)resultPlayerTypeInt;
		}
		
		/// <summary>
		/// Each new press of the left button advances the clicked item by one unlocked type only.
		/// Holding the button keeps the lock set, and releasing it clears the lock.
		/// </summary>
		private void controlInputDesktop()
		{
			if(Input.GetMouseButton(0))
			{
				if(carChangeInputLocker == true)
				{
					return;
				}
				
				carChangeInputLocker = true;
				
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(ray, out hit, 500) && hit.transform.GetComponent<BriefingPlayerItem>() != null)
				{
					BriefingPlayerItem tempPlayerItem = hit.transform.GetComponent<BriefingPlayerItem>();
					
					EPlayerType playerType = nextAvailablePlayer(tempPlayerItem.playerType);
					
					tempPlayerItem.playerType = playerType;
					
					// eger bos degilse (yani bir sonraki bir oyuncuya sahipse) oyuncuyu dondur
					fillPlayerItemWithModel(tempPlayerItem, playerType);
					RensaVexGameGlobals.getInstance().selectedMyFootballTeam.playerTypes[tempPlayerItem.index] = playerType;
				}
			}
			else
			{
				carChangeInputLocker = false;
			}
		}
		
		/// <summary>
		/// Runs on every Start and replaces my team's playerTypes, so types chosen in an earlier
		/// briefing are not kept. Each slot's type comes from the team power and the z value of
		/// that slot's formation position.
		/// </summary>
		private void initializeMyTeamPlayerTypes()
		{
			int playerCount = RensaVexGameGlobals.getInstance().selectedField.playerCount;
			
			EPlayerType[] playerTypes = new EPlayerType[playerCount];
			int teamPower = RensaVexGameGlobals.getInstance().selectedMyFootballTeam.power;
			int tryCount = 0;
			
			
			// calculate all formations for new player camera:
            // data/imp/data/scripts/AIPositionGenerator.cs dan geliyor formasyon bilgisi
			Vector3[] formation = AIPositionGenerator.getFormationArray(playerCount, tryCount);
			
			for (int i = 0; i < playerTypes.Length; i++)
			{
				playerTypes[i] = PlayerCapabilityDataManager.getInstance().getSuitablePlayer(teamPower, formation[i].z, true);
			}
			
			RensaVexGameGlobals.getInstance().selectedMyFootballTeam.playerTypes = playerTypes;
		}
		
		/// <summary>
		/// Same as the routine for my team, but for the opponent's power and array, with false
		/// passed as the last argument.
		/// </summary>
		private void initializeOppTeamPlayerTypes()
		{
			int playerCount = RensaVexGameGlobals.getInstance().selectedField.playerCount;
			
			EPlayerType[] playerTypes = new EPlayerType[playerCount];
			int teamPower = RensaVexGameGlobals.getInstance().selectedOppFootballTeam.power;
			int tryCount = 0;
			
			// calculate all formations for new player camera:
			Vector3[] formation = AIPositionGenerator.getFormationArray(playerCount, tryCount);
			
			for (int i = 0; i < playerTypes.Length; i++)
			{
				playerTypes[i] = PlayerCapabilityDataManager.getInstance().getSuitablePlayer(teamPower, formation[i].z,false);
			}
			
			RensaVexGameGlobals.getInstance().selectedOppFootballTeam.playerTypes = playerTypes;
		}

		/// <summary>
		/// Re-textures every item that has a model with the new colour, then stores the colour
		/// through setTeamColors.
		/// </summary>
		public void changeColor(int playerColor)
		{
			for (int a = 0; a < playerItemTransforms.Length; a++) {
				if (playerItemTransforms [a].GetComponent<BriefingPlayerItem> ().player != null) {
						playerItemTransforms[a].GetComponent<BriefingPlayerItem>().player.GetComponent<IPlayerTextureSetter>().coverPlayerFlagAndColoredTexture(flagTexture,(EPlayerColor)playerColor);
				}
			}
			setTeamColors (playerColor);
		}
				
			
		/// <summary>
		/// Stores my colour, persists it, and derives the opponent's colour. Random.value * 5 adds
		/// an offset from 1 to 6 before modulo 7, so for colour values 0 to 6 the two teams never
		/// match. For example, with my colour 5 and a random value of 0.9, (int)10.5 = 10, and 10 %
		/// 7 gives 3.
		/// </summary>
		private void setTeamColors(int myTeamPlayerColor)
		{
			RensaVexGameGlobals.getInstance().selectedMyFootballTeam.selectedPlayerColor = (EPlayerColor)myTeamPlayerColor;
			RensaVexGameGlobals.getInstance().selectedOppFootballTeam.selectedPlayerColor = (EPlayerColor)((int)(myTeamPlayerColor + 1 + UnityEngine.Random.value*5)%7);
            JalderenPlayerPrefs.SetInt("selPlyCol", myTeamPlayerColor);

		}
	}
}
