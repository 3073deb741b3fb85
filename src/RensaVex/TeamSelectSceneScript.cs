/*
 * Runs the team selection screen. fillTeamSelectPanel builds a grid of TeamSelectItem tiles from
 * the championship manager's team list, and each tile calls back selectTeam, which stores my team
 * or the opponent in RensaVexGameGlobals and shows its flag, name and world rank. chooseStatus
 * decides which slot a tap fills, and only quick match uses the opponent slot. Horizontal touch
 * drags move a target x position, and each frame the grid eases toward it within limits computed
 * when the grid is built. goToFieldSelectScene loads the field selection scene once the needed
 * teams are chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace RensaVex
{
	public class TeamSelectSceneScript : MonoBehaviour 
	{

		public Transform teamSelectItem;
		
		public Transform parentPanel;
		
		public Canvas mainCanvas;
		/// <summary>
		/// 0 while picking my team, 1 while picking the opponent.
		/// </summary>
		private int chooseStatus;
		private bool isOppTeamSelected;
		private bool isMyTeamSelected;
		
		public Text whichTeamAlert;

		/// <summary>
		/// panelXPos is the shown x of the grid and newPanelXPos the drag target it eases toward;
		/// both are kept between minPanelXPos and maxPanelXPos.
		/// </summary>
		private float panelXPos;
		private float newPanelXPos;

		public GameObject panelChampMatch;
		public GameObject panelQuickMatch;

		public Image flagMyTeamQuickMatch;
		public Image flagOppTeamQuickMatch;
		public Text textMyTeamNameQuickMatch;
		public Text textOppTeamNameQuickMatch;
		public Text textMyTeamWorldRankQuickMatch;
		public Text textOppTeamWorldRankQuickMatch;

		public Image flagMyTeamChampMatch;
		public Text textMyTeamNameChampMatch;
		public Text textMyTeamWorldRankChampMatch;
		
		/// <summary>
		/// Last seen position per finger id; only ids 0 to 2 fit, and touches with higher ids are
		/// ignored.
		/// </summary>
		private Vector2 [] previousTouchPositions;

		public Button playButton;

		private bool isTop45TeamsSelected;
		
		private float minPanelXPos;
		private float maxPanelXPos;

		public Image imageQuickMatchMyTeamBackGround;
		public Image imageQuickMatchOppTeamBackGround;

		// Use this for initialization
		void Start () 
		{
			chooseStatus = 0;

			panelXPos = 0f;
			newPanelXPos = 0f;

			whichTeamAlert.text = "select your team";
			isOppTeamSelected = false;
			isMyTeamSelected = false;

			// Starting false lets the call with true below pass its early-return check and build
			// the top 45 grid.
			isTop45TeamsSelected = false;
			fillTeamSelectPanel(true);

			setMatchTypePanels();

			previousTouchPositions = new Vector2[3];
			playButton.gameObject.SetActive(false);
		}

		private void setMatchTypePanels() 
		{
			if(RensaVexGameGlobals.getInstance().selectedGameType != EGameType.QUICKMATCH) 
			{
				panelChampMatch.SetActive(true);
				panelQuickMatch.SetActive(false);
			} 
			else 
			{
				panelChampMatch.SetActive(false);
				panelQuickMatch.SetActive(true);
				imageQuickMatchMyTeamBackGround.gameObject.SetActive(true);
				imageQuickMatchOppTeamBackGround.gameObject.SetActive(false);
			}
		}
		
		void FixedUpdate () 
		{
			controlInputMobile();
		}

		// Update is called once per frame
		void Update() 
		{
			controlInputMobile();
			mobileInputAdjuster();
			moveFlagsPanel();
		}

		private void moveFlagsPanelOld() {
			Vector3 newPos = parentPanel.GetComponent<RectTransform>().localPosition;
			newPos.x = Mathf.Clamp(panelXPos, minPanelXPos, maxPanelXPos);
			parentPanel.GetComponent<RectTransform>().localPosition = newPos;
		}

		private void moveFlagsPanel() {
			// Lerp by four times the frame time closes a share of the remaining gap each frame,
			// e.g. at 60 fps about 6.7 percent, so the grid slows as it nears the target.
			panelXPos = Mathf.Lerp(panelXPos,newPanelXPos,((Time.deltaTime)*4f));
			Vector3 newPos = parentPanel.GetComponent<RectTransform>().localPosition;
			newPos.x = Mathf.Clamp(panelXPos, minPanelXPos, maxPanelXPos);
			parentPanel.GetComponent<RectTransform>().localPosition = newPos;
		}

		private void mobileInputAdjuster() {
			if (Input.touchCount > 0)
			{
				foreach(Touch t in Input.touches) 
				{
					if(t.phase == TouchPhase.Began) 
					{
						// Resetting the stored position when a finger lands makes the next delta
						// start where it touched, not where an earlier touch with that id ended.
						if(previousTouchPositions.Length > t.fingerId) 
						{
							previousTouchPositions[t.fingerId] = t.position;
						}
					}
				}
			}
		}

		private void controlInputMobile() {
			if(Input.touchCount > 0) 
			{
				foreach(Touch t in Input.touches) 
				{
					if(previousTouchPositions.Length <= t.fingerId) 
					{
						continue;
					}
					// The delta is taken from the stored position before it is overwritten, so
					// each call measures movement since the previous call for that finger.
					var delta = t.position - previousTouchPositions[t.fingerId];
					if(previousTouchPositions.Length > t.fingerId) 
					{
						previousTouchPositions[t.fingerId] = t.position;
					}
					
					// Only moving touches shift the target; e.g. a 30 pixel drag to the right
					// raises newPanelXPos by 30, then clamps it to the limits.
					if(t.phase == TouchPhase.Moved) 
					{
						newPanelXPos += delta.x;
						newPanelXPos = Mathf.Clamp(newPanelXPos, minPanelXPos, maxPanelXPos);
					}
				}
			}
		}

		public void goToFieldSelectScene() 
		{
			// Any mode but quick match needs only my team; quick match needs both.
			if(isMyTeamSelected && RensaVexGameGlobals.getInstance().selectedGameType != EGameType.QUICKMATCH) 
			{
				Application.LoadLevel("fieldSelectScene");
			} 
			else if(isMyTeamSelected && isOppTeamSelected) 
			{
				Application.LoadLevel("fieldSelectScene");
			}
		}
		
		public void setChooseMyTeamStatus() 
		{
			chooseStatus = 0;
			whichTeamAlert.text = "select your team";
			imageQuickMatchMyTeamBackGround.gameObject.SetActive(true);
			imageQuickMatchOppTeamBackGround.gameObject.SetActive(false);
		}
		
		public void setChooseOppTeamStatus()
		{
			chooseStatus = 1;
			whichTeamAlert.text = "select opp team";
			imageQuickMatchMyTeamBackGround.gameObject.SetActive(false);
			imageQuickMatchOppTeamBackGround.gameObject.SetActive(true);
		}
		
		public void goToStartScene() 
		{
			Application.LoadLevel("startScene");
		}
		
		public void selectTeam(FootballTeam footballTeam) 
		{
			if(chooseStatus == 0) 
			{
				if(RensaVexGameGlobals.getInstance().selectedGameType == EGameType.CHAMPIONSHIP) 
				{
					RensaVexGameGlobals.getInstance().selectedMyFootballTeam = footballTeam;
					// Flag textures are named by flagId plus one, e.g. flagId 0 loads
					// teams/flags/1.
					Texture2D texture = (Texture2D)Resources.Load("teams/flags/" + (footballTeam.flagId+1), typeof(Texture2D));
					Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
					flagMyTeamChampMatch.sprite = sprite;
					textMyTeamNameChampMatch.text = footballTeam.longName;
					textMyTeamWorldRankChampMatch.text = "worldrank:" + footballTeam.worldRank;
					isMyTeamSelected = true;
					playButton.gameObject.SetActive(true);

					whichTeamAlert.text = String.Empty;
				} 
				else if(RensaVexGameGlobals.getInstance().selectedGameType == EGameType.QUICKMATCH) 
				{
					// The first pick in quick match switches the screen to choosing the opponent
					// but still stores the tapped team as mine below.
					if (!isOppTeamSelected) 
					{
						chooseStatus = 1;
						whichTeamAlert.text = "select opponent team";
						imageQuickMatchMyTeamBackGround.gameObject.SetActive(false);
						imageQuickMatchOppTeamBackGround.gameObject.SetActive(true);
					}

					// A team already taken as the opponent can't also be mine; the tap is ignored.
					if(isOppTeamSelected && footballTeam.id == RensaVexGameGlobals.getInstance().selectedOppFootballTeam.id) 
					{
						return;
					}

					RensaVexGameGlobals.getInstance().selectedMyFootballTeam = footballTeam;
					Texture2D texture = (Texture2D)Resources.Load("teams/flags/" + (footballTeam.flagId+1), typeof(Texture2D));
					Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
					flagMyTeamQuickMatch.sprite = sprite;
					textMyTeamNameQuickMatch.text = footballTeam.longName;
					textMyTeamWorldRankQuickMatch.text = "worldrank:" + footballTeam.worldRank;
					isMyTeamSelected = true;

				} 
				else if(RensaVexGameGlobals.getInstance().selectedGameType == EGameType.MULTIPLAYER) 
				{
					RensaVexGameGlobals.getInstance().selectedMyFootballTeam = footballTeam;
					Texture2D texture = (Texture2D)Resources.Load("teams/flags/" + (footballTeam.flagId+1), typeof(Texture2D));
					Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
					flagMyTeamChampMatch.sprite = sprite;
					textMyTeamNameChampMatch.text = footballTeam.longName;
					textMyTeamWorldRankChampMatch.text = "worldrank:" + footballTeam.worldRank;
					isMyTeamSelected = true;
					playButton.gameObject.SetActive(true);
				}
			} 
			else if(chooseStatus == 1) 
			{
				// Likewise the opponent can't be the team already chosen as mine; this branch is
				// the only place play is enabled in quick match.
				if(isMyTeamSelected && footballTeam.id == RensaVexGameGlobals.getInstance().selectedMyFootballTeam.id) 
				{
					return;
				}
				
				RensaVexGameGlobals.getInstance().selectedOppFootballTeam = footballTeam;
				Texture2D texture = (Texture2D)Resources.Load("teams/flags/" + (footballTeam.flagId+1), typeof(Texture2D));
				Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
				flagOppTeamQuickMatch.sprite = sprite;
				textOppTeamNameQuickMatch.text = footballTeam.longName;
				textOppTeamWorldRankQuickMatch.text = "worldrank:" + footballTeam.worldRank;
				isOppTeamSelected = true;
				playButton.gameObject.SetActive(true);
			}
		}

		public void fillTeamSelectPanel(bool isTop45Teams) {
			// The grid is rebuilt only when the flag changes, so repeated calls with the same flag
			// keep the tiles and the scroll position.
			if(isTop45TeamsSelected == isTop45Teams) 
			{
				return;
			}

			isTop45TeamsSelected = isTop45Teams;

			// Destroy takes effect after the current frame, so childCount stays the same while
			// this loop runs and every old tile is removed.
			for(int i=0;i<parentPanel.transform.childCount;i++) 
			{
				Destroy (parentPanel.transform.GetChild(i).gameObject);
			}

			int teamSelectCounter = 0;
			for(int i=0;i<RensaVexChampionShipManager.getInstance().gFootballTeamList.Length;i++) 
			{
				// In top 45 mode, teams with power below 11 are skipped and the 46th qualifying
				// team stops the loop, so at most 45 tiles are made.
				if(isTop45Teams && RensaVexChampionShipManager.getInstance().gFootballTeamList[i].power < 11) {
					continue;
				}

				teamSelectCounter++;
				if(isTop45Teams && teamSelectCounter > 45) {
					break;
				}

				Transform currentTransform = Instantiate(teamSelectItem);
				currentTransform.GetComponent<TeamSelectItem>().teamSelectSceneScript = this;
				currentTransform.GetComponent<TeamSelectItem>().setFootballTeam(RensaVexChampionShipManager.getInstance().gFootballTeamList[i]);
				currentTransform.SetParent(parentPanel);
				currentTransform.transform.localScale = new Vector3(1f,1f,1f);

			}

			GridLayoutGroup gridLayoutGroup = parentPanel.GetComponent<GridLayoutGroup>();
			float panelWidth = 0f;

			// Width is counted in columns of five tiles: 45 tiles give 9 columns, and the full
			// list uses its length divided by 5 with integer division, e.g. 48 teams give 9
			// columns.
			if(isTop45Teams) {
				panelWidth = gridLayoutGroup.cellSize.x * 9f;
			} else {
				panelWidth = gridLayoutGroup.cellSize.x * (RensaVexChampionShipManager.getInstance().gFootballTeamList.Length/ 5);
			}

			// The grid may scroll by half its width minus a third of the canvas width either way;
			// e.g. 9 cells of 100 on a 1200 wide canvas give 450 - 400 = 50, so x stays within -50
			// to 50.
			maxPanelXPos = ((panelWidth/2f) - (mainCanvas.GetComponent<RectTransform>().rect.width/3f));
			minPanelXPos = -maxPanelXPos;
			// The start position is then clamped into that range, and the target is set equal to
			// it so the grid doesn't ease away on the next frame.
			panelXPos = ((mainCanvas.GetComponent<RectTransform>().rect.width/2f) - (parentPanel.GetComponent<RectTransform>().rect.width/2f));

			newPanelXPos = panelXPos;

			Vector3 newPos = parentPanel.GetComponent<RectTransform>().localPosition;
			newPos.x = Mathf.Clamp(panelXPos, minPanelXPos, maxPanelXPos);
			parentPanel.GetComponent<RectTransform>().localPosition = newPos;
		}
	}
}
