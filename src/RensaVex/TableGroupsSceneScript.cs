/*
 * Shows one championship group at a time: its name, its teams in the order getGroupTeamsSorted
 * returns, and its match list, each row created from a prefab under a layout panel. Start opens on
 * the player's own group, and the next and previous methods step through groups 1 to 8, destroying
 * the old rows before building new ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class TableGroupsSceneScript : MonoBehaviour
	{
		
		public Transform groupTeamItem;
		public Transform groupMatchItem;
		
		public Transform parentPanel;
		public Transform parentPanelMatchs;
		
		private int groupId;
		
		/// <summary>
		/// Created on the first fill, sized for that group, and reused for every later group;
		/// deletePreviousObjects reads them to find the rows to destroy.
		/// </summary>
		private Transform [] groupTeamItems;
		private Transform [] groupMatchItems;
		
		public Text textGroupName;
		
		// Use this for initialization
		void Start () 
		{
			groupId = RensaVexChampionShipManager.getInstance().gMyGroupId;
			
			fillTeamGroupTeamsPanel();
			fillGroupMatchListPanel();
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
		
		public void nextGroup() 
		{
			// This upper bound of 8 and the lower bound of 1 in previousGroup keep groupId within
			// 1 to 8.
			if(groupId<8) 
			{
				groupId++;
				deletePreviousObjects();
				fillTeamGroupTeamsPanel();
				fillGroupMatchListPanel();
			}
		}
		
		public void previousGroup()
		{
			if(groupId>1) 
			{
				groupId--;
				deletePreviousObjects();
				fillTeamGroupTeamsPanel();
				fillGroupMatchListPanel();
			}
		}
		
		public void goToPreviousScene() 
		{
			Application.LoadLevel(RensaVexGameGlobals.getInstance().previousScene);
		}
		
		private void fillTeamGroupTeamsPanel() 
		{
			textGroupName.text = RensaVexChampionShipManager.getInstance().getGroupName(groupId);
			
			ChampionShipTeam [] groupTeams = RensaVexChampionShipManager.getInstance().getGroupTeamsSorted(groupId);
			
			if(groupTeamItems == null) 
			{
				groupTeamItems = new Transform[groupTeams.Length];
			}
			
			for(int i=0;i<groupTeams.Length;i++) 
			{
				Transform currentTransform = Instantiate(groupTeamItem);
				currentTransform.GetComponent<GroupsTableTeamItem>().team = groupTeams[i];
				// Setting parent keeps the world scale, so localScale is reset to 1 afterwards to
				// keep the prefab's size inside the panel.
				currentTransform.parent = parentPanel;
				currentTransform.transform.localScale = new Vector3(1f,1f,1f);
				
				groupTeamItems[i] = currentTransform;
			}
		}
		
		private void fillGroupMatchListPanel() 
		{
			ChampionShipMatch [] groupMatches = RensaVexChampionShipManager.getInstance().getGroupMatchList(groupId);
			
			if(groupMatchItems == null) 
			{
				groupMatchItems = new Transform[groupMatches.Length];
			}
			
			for(int i=0;i<groupMatches.Length;i++) 
			{
				Debug.Log ( "sss:" + i);
				Transform currentTransform = Instantiate(groupMatchItem);
				currentTransform.GetComponent<GroupsTableMatchItem>().match = groupMatches[i];
				currentTransform.parent = parentPanelMatchs;
				currentTransform.transform.localScale = new Vector3(1f,1f,1f);
				
				groupMatchItems[i] = currentTransform;
			}
		}
		
		private void deletePreviousObjects() 
		{
			if(groupTeamItems != null) 
			{
				for(int i=0;i<groupTeamItems.Length;i++) 
				{
					Destroy(groupTeamItems[i].gameObject);
				}
			}
			
			if(groupMatchItems != null) 
			{
				for(int i=0;i<groupMatchItems.Length;i++) 
				{
					Destroy(groupMatchItems[i].gameObject);
				}
			}
		}
	}
}
