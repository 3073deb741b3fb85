/*
 * Runs a single-player 32-team championship: eight groups of four play three group days, then a
 * round of 16, quarter finals, semi finals, a third-place match and a final, tracked by gGameDay
 * from 1 to 8. A lazily created shared instance loads the football team catalogue, then either
 * draws a fresh bracket with createNewChampionShipData or restores one with
 * loadPreviousChampionshipData. State is persisted through JalderenPlayerPrefs as 0/1 flag ints
 * and pipe-separated match strings. After each of the player's matches, matchFinished records the
 * player's goals, gives every other pending match of that day random goals, builds the next round
 * from the winners, decides elimination and bonuses, advances the day and saves. Per-match score,
 * cash and leaderboard reporting are computed separately in calcutateScoresAndEarnedCash.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

namespace RensaVex{
    /// <summary>
    /// Holds all championship state in public fields that other code reaches through getInstance;
    /// most methods read gGameDay to decide which stage list they touch.
    /// </summary>
    public class RensaVexChampionShipManager{
		
		/// <summary>
		/// Shared instance, created on the first getInstance call and null until then.
		/// </summary>
		public static RensaVexChampionShipManager championShipManager;
		
		/// <summary>
		/// Catalogue read from the teams/teams resource and then sorted; after sorting, each
		/// entry's id equals its index, which the saved slot assignment and the exclusion list used
		/// in team selection both depend on.
		/// </summary>
		public FootballTeam[] gFootballTeamList;
		/// <summary>
		/// Thirty-two championship slots whose id equals their index and whose group is fixed at 1
		/// to 8, four slots per group; each slot carries its assigned football team and its group
		/// standings (goals for f, against a, pts, won, draw, lost).
		/// </summary>
		public ChampionShipTeam[] gTeamList;
		/// <summary>
		/// Forty-eight group matches, six per group, with whichDay 1 to 3; status changes from 0 to
		/// 1 once a result is recorded.
		/// </summary>
		public ChampionShipMatch[] gGroupMatchList;
		/// <summary>
		/// Knockout lists hold 8, 4, 2, 1 and 1 matches in the order of these fields; each stays
		/// null until the previous round has been played and the next one built.
		/// </summary>
		public ChampionShipMatch[] gRound16MatchList;
		public ChampionShipMatch[] gQuarterFinalsMatchList;
		public ChampionShipMatch[] gSemiFinalsMatchList;
		public ChampionShipMatch[] g3rdFinalsMatchList;
		public ChampionShipMatch[] gFinalsMatchList;	
		/// <summary>
		/// Stage counter: 1 to 3 are group days, 4 is the round of 16, 5 the quarter finals, 6 the
		/// semi finals, 7 the third-place match and 8 the final.
		/// </summary>
		public int gGameDay = 1;
		/// <summary>
		/// This class only stores it as 0 or 1, loads it and clears it on a new championship.
		/// </summary>
		public bool isGameDayToIncreased;
        /// <summary>
        /// Set after the semi finals when the player's slot reached the final; matchFinished uses
        /// it to jump gGameDay straight to 8, skipping the third-place day.
        /// </summary>
        public bool isIamInFinals;		
		public bool isGoldenGoalPlaying;
		/// <summary>
		/// True while a championship is in progress; cleared on elimination and after the day 7 or
		/// day 8 match, and saved as 0 or 1.
		/// </summary>
		public bool gChampGameContinue;
		
		/// <summary>
		/// Index into gTeamList of the player's slot; since slot ids equal indices,
		/// gTeamList[gMyTeamId].id is the same number.
		/// </summary>
		public int gMyTeamId;
		public int gMyGroupId;
		public int gMyFieldId;

		/// <summary>
		/// Goals of the player's latest match, set by matchFinished or calcutateScoresAndEarnedCash
		/// and written into the player's fixture when the day's results are computed.
		/// </summary>
		public int myMatchGoalScore;
		public int opponentMatchGoalScore;
		
		/// <summary>
		/// Breakdown of the latest match's reward, filled by calcutateScoresAndEarnedCash.
		/// </summary>
		public int lastMatchCrashScore;
		public float lastMatchGoalDiff;
		public float lastMatchOpponentRankMultiplier;
		public int lastMatchTotalScore;
		public int lastMatchEarnedCash;
		public int lastMatchVictoryMultiplier;
		public float lastFieldCashMultiplier;
		/// <summary>
		/// End-of-championship bonus, set by matchFinished on day 7 or 8, with the string copies
		/// refreshed after every match; on earlier days the numbers keep whatever they last held.
		/// </summary>
		public int lastChampShipBonusScore;
		public int lastChampShipBonusCash;
		public string strLastChampShipBonusScore;
		public string strLastChampShipBonusCash;		
		public bool isAmIEliminated;		
		public bool isToContinueChampionShip;
		
		/// <summary>
		/// Final placing from 1 to 4, assigned only when the day 7 or day 8 match finishes.
		/// </summary>
		public int myRankAfterAllMatches;
		/// <summary>
		/// Running sum of lastMatchTotalScore over the championship; it is reset on a new
		/// championship and reported to the leaderboard after each match.
		/// </summary>
		public int gTotalChampshipGameScore;	
		
		/// <summary>
		/// Initialization reads only the continue flag and loads the football catalogue, not any
		/// bracket data, so callers still choose between createNewChampionShipData and
		/// loadPreviousChampionshipData.
		/// </summary>
		public static RensaVexChampionShipManager getInstance(){
			if(championShipManager == null){
				championShipManager = new RensaVexChampionShipManager();
				championShipManager.initializeChampionShipData();
			}
			return championShipManager; 
		}		
		
		private void initializeChampionShipData(){
			// Flags are stored as ints with 0 meaning false; a missing key reads as 0.
			if (JalderenPlayerPrefs.GetInt("gChampGameContinue", 0) == 0){
				gChampGameContinue = false;
			}else{
				gChampGameContinue = true;
			}				
			setFootballTeamLists();
		}		
		
		/// <summary>
		/// Restores a saved championship. The slots must be rebuilt first, because match strings
		/// store slot ids that the parser resolves through gTeamList.
		/// </summary>
		public void loadPreviousChampionshipData(){
			setChampionShipTeamLists();
			
			if (JalderenPlayerPrefs.GetInt("isGameDayToIncreased", 0) == 0){
				isGameDayToIncreased = false;
			}else{
				isGameDayToIncreased = true;
			}				
			if (JalderenPlayerPrefs.GetInt("isIamInFinals", 0) == 0){
				isIamInFinals = false;
			}else{
				isIamInFinals = true;
			}	
			
			gMyTeamId = JalderenPlayerPrefs.GetInt("gMyTeamId", 0);
			gMyGroupId = JalderenPlayerPrefs.GetInt("gMyGroupId", 1);
			gMyFieldId = JalderenPlayerPrefs.GetInt("gMyFieldId", 0);
			// A missing day key yields 0, which the day-name helpers treat like a group day.
			gGameDay = JalderenPlayerPrefs.GetInt("gGameDay", 0);	
			gTotalChampshipGameScore = JalderenPlayerPrefs.GetInt("gTotalChampshipGameScore", 0);
			
			// Keys saved as empty strings come back as null lists, matching stages that had not
			// been built yet.
			gGroupMatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("gGroupMatchList", string.Empty));
			gRound16MatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("gRound16MatchList", string.Empty));
			gQuarterFinalsMatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("gQuarterFinalsMatchList", string.Empty));
			gSemiFinalsMatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("gSemiFinalsMatchList", string.Empty));
			g3rdFinalsMatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("g3rdFinalsMatchList", string.Empty));
			gFinalsMatchList = createChampionShipMatchArrayFromString(JalderenPlayerPrefs.GetString("gFinalsMatchList", string.Empty));
			
			// Standings are not stored, so while the group stage is still running they are
			// recomputed from the played group matches.
			if(gGameDay <= 3){
				calculateGroupMatchListScoresFromPlayerPrefs();
			}
		}	
		
		/// <summary>
		/// Writes the whole state: each bool becomes 1 or 0, and each null stage list is stored as
		/// an empty string so that a later load restores it as null.
		/// </summary>
		public void saveCurrentChampionshipData(){
			if(gChampGameContinue){
				JalderenPlayerPrefs.SetInt("gChampGameContinue", 1);
			}else{
				JalderenPlayerPrefs.SetInt("gChampGameContinue", 0);
			}				
			if(isGameDayToIncreased){
				JalderenPlayerPrefs.SetInt("isGameDayToIncreased", 1);
			}else{
				JalderenPlayerPrefs.SetInt("isGameDayToIncreased", 0);
			}		
			if(isIamInFinals){
				JalderenPlayerPrefs.SetInt("isIamInFinals", 1);
			}else{
				JalderenPlayerPrefs.SetInt("isIamInFinals", 0);
			}			
			JalderenPlayerPrefs.SetInt("gMyTeamId", gMyTeamId);
			JalderenPlayerPrefs.SetInt("gMyGroupId", gMyGroupId);
			JalderenPlayerPrefs.SetInt("gMyFieldId", gMyFieldId);
			JalderenPlayerPrefs.SetInt("gGameDay", gGameDay);	
			JalderenPlayerPrefs.SetInt("gTotalChampshipGameScore", gTotalChampshipGameScore);
			
			if(gGroupMatchList != null){
				JalderenPlayerPrefs.SetString("gGroupMatchList", createStringVersionOfChampionShipMatchArray(gGroupMatchList));
			}else{
				JalderenPlayerPrefs.SetString("gGroupMatchList", string.Empty);
			}
			if(gRound16MatchList != null){
				JalderenPlayerPrefs.SetString("gRound16MatchList", createStringVersionOfChampionShipMatchArray(gRound16MatchList));
			}else{
				JalderenPlayerPrefs.SetString("gRound16MatchList", string.Empty);
			}
			if(gQuarterFinalsMatchList != null){
				JalderenPlayerPrefs.SetString("gQuarterFinalsMatchList", createStringVersionOfChampionShipMatchArray(gQuarterFinalsMatchList));
			}else{
				JalderenPlayerPrefs.SetString("gQuarterFinalsMatchList", string.Empty);
			}
			if(gSemiFinalsMatchList != null){
				JalderenPlayerPrefs.SetString("gSemiFinalsMatchList", createStringVersionOfChampionShipMatchArray(gSemiFinalsMatchList));
			}else{
				JalderenPlayerPrefs.SetString("gSemiFinalsMatchList", string.Empty);
			}
			if(g3rdFinalsMatchList != null){
				JalderenPlayerPrefs.SetString("g3rdFinalsMatchList", createStringVersionOfChampionShipMatchArray(g3rdFinalsMatchList));
			}else{
				JalderenPlayerPrefs.SetString("g3rdFinalsMatchList", string.Empty);
			}
			if(gFinalsMatchList != null){
				JalderenPlayerPrefs.SetString("gFinalsMatchList", createStringVersionOfChampionShipMatchArray(gFinalsMatchList));
			}else{
				JalderenPlayerPrefs.SetString("gFinalsMatchList", string.Empty);
			}
		}
		
		/// <summary>
		/// Encodes matches as team1Id-team1Score-team2Id-team2Score-whichDay-whichGroup-status
		/// joined by '|'; for example, two played day-1 group 1 matches give
		/// "27-2-18-1-1-1-1|30-0-9-0-1-1-1". An empty array yields an empty string.
		/// </summary>
		private string createStringVersionOfChampionShipMatchArray(ChampionShipMatch[] array){
			string result = string.Empty;
			for(int i = 0; i < array.Length; i++){
				result = result + array[i].team1.id + "-" + array[i].team1Score + "-" + array[i].team2.id + "-" + array[i].team2Score + "-" + array[i].whichDay + "-" + array[i].whichGroup + "-" + array[i].status;
				if(i < array.Length - 1){
					result = result + "|";
				}
			}
			return result;
		}
		/// <summary>
		/// Reverses createStringVersionOfChampionShipMatchArray: each '|' piece becomes one match,
		/// and its '-' fields are read by position. Pieces with more than seven fields ignore the
		/// extras, and shorter ones leave the later fields at their defaults. Team ids are looked
		/// up in gTeamList, which must already be built.
		/// </summary>
		private ChampionShipMatch[] createChampionShipMatchArrayFromString(string data){
			// Null, empty or whitespace-only data means no list was saved and yields null.
			if(data == null || data.Trim() == string.Empty){
				return null;
			}
			string[] allData = data.Split(char.Parse("|"));
			ChampionShipMatch[] result = new ChampionShipMatch[allData.Length];
			for(int i = 0; i < allData.Length; i++){
				string[] matchData = allData[i].Split(char.Parse("-"));
				for(int k = 0; k < matchData.Length; k++){
					if(k == 0){
						result[i].team1 = gTeamList[int.Parse(matchData[k])];
					}
					if(k == 1){
						result[i].team1Score = int.Parse(matchData[k]);
					}
					if(k == 2){
						result[i].team2 = gTeamList[int.Parse(matchData[k])];
					}
					if(k == 3){
						result[i].team2Score = int.Parse(matchData[k]);
					}
					if(k == 4){
						result[i].whichDay = int.Parse(matchData[k]);
					}
					if(k == 5){
						result[i].whichGroup = int.Parse(matchData[k]);
					}
					if(k == 6){
						result[i].status = int.Parse(matchData[k]);
					}					
				}
			}
			return result;
		}	
		
		/// <summary>
		/// Maps gGameDay to a stage label: below 4 gives "Day" (paired with the number from
		/// getGameDayNameNumber), 4 gives "Round of", then quarter finals, semi finals, third place
		/// and finals; above 8 gives an empty string.
		/// </summary>
		public string getGameDayName(){
			if(gGameDay < 4){
				return "Day";
			}else if(gGameDay == 4){
				return "Round of";
			}else if(gGameDay == 5){
				return "Quarter Finals";			
			}else if(gGameDay == 6){
				return "Semi Finals";	
			}else if(gGameDay == 7){
				return "Third place";	
			}else if(gGameDay == 8){
				return "Finals";	
			}
			return string.Empty;
		}	
		/// <summary>
		/// Same labels for the day before gGameDay; for example, gGameDay 5 returns "Round of".
		/// </summary>
		public string getGameDayNameMinusOne(){
			int day = gGameDay - 1;
			if(day < 4){
				return "Day";
			}else if(day == 4){
				return "Round of";
			}else if(day == 5){
				return "Quarter Finals";			
			}else if(day == 6){
				return "Semi Finals";	
			}else if(day == 7){
				return "Third place";	
			}else if(day == 8){
				return "Finals";	
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Number part of the label: the day itself on group days, and 16 padded with six spaces
		/// for the round of 16; later stages need no number and get an empty string.
		/// </summary>
		public string getGameDayNameNumber(){
			if(gGameDay < 4){
				return string.Empty + gGameDay;
			}else if(gGameDay == 4){
				return "      " + 16;
			}
			return string.Empty;
		}
		/// <summary>
		/// Previous-day version; gGameDay 4 gives "3", and gGameDay 5 gives the padded 16.
		/// </summary>
		public string getGameDayNameNumberMinusOne(){
			int day = gGameDay - 1;
			if(day < 4){
				return string.Empty + day;
			}else if(day == 4){
				return "      " + 16;
			}
			return string.Empty;
		}
		/// <summary>
		/// Same as getGameDayNameNumber, but with a single space before 16.
		/// </summary>
		public string getGameDayNameNumberForGUI(){
			if(gGameDay < 4){
				return string.Empty + gGameDay;
			}else if(gGameDay == 4){
				return " " + 16;
			}
			return string.Empty;
		}
		/// <summary>
		/// Lower-case variant of getGameDayName.
		/// </summary>
		public string getGameDayNameForGUI(){
			if(gGameDay < 4){
				return "day";
			}else if(gGameDay == 4){
				return "round of";
			}else if(gGameDay == 5){
				return "quarter finals";			
			}else if(gGameDay == 6){
				return "semi finals";	
			}else if(gGameDay == 7){
				return "third place";	
			}else if(gGameDay == 8){
				return "finals";	
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Builds the placing text from the caller's elimination flag. Before day 7 only
		/// elimination is reported. On day 7 a played third-place match gives "3" or the
		/// elimination message, and on day 8 a played final gives "1" or "2"; an unplayed or
		/// missing match gives an empty string.
		/// </summary>
		public string myTeamRankAsString(bool tempAmIEliminated){
			if(gGameDay < 7){
				if(tempAmIEliminated){
					return "You are eliminated";
				}
			}else if(gGameDay == 7){
				if(g3rdFinalsMatchList != null){
					if(g3rdFinalsMatchList[0].status == 1){
						if(tempAmIEliminated){
							return "You are eliminated";
						}else{
							return "3";
						}
					}
				}
				return string.Empty;
			}else if(gGameDay == 8){
				if(gFinalsMatchList != null){
					if(gFinalsMatchList[0].status == 1){
						if(tempAmIEliminated){
							return "2";
						}else{
							return "1";
						}
					}
				}
				return string.Empty;
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Starts a championship. Slots and football teams are assigned and saved first, because
		/// the fixed group fixtures take their teams from gTeamList. Every knockout stage is then
		/// cleared and the day reset to 1; nothing else is persisted here.
		/// </summary>
		public void createNewChampionShipData(){
			determineAllChampionshipTeamsAnsSave();
			setupGroupMatches();
			gRound16MatchList = null;
			gQuarterFinalsMatchList = null;
			gSemiFinalsMatchList = null;
			g3rdFinalsMatchList = null;
			gFinalsMatchList = null;
			isGameDayToIncreased = false;
			isIamInFinals = false;
			gGameDay = 1;
			gChampGameContinue = true;
			gTotalChampshipGameScore = 0;
		}		
		
		/// <summary>
		/// Finds the player's match in the list for the current stage and returns the other side's
		/// slot id. On group days the match's group and day must also equal the player's, while
		/// knockout lists are searched by membership alone. Falls back to 0 when no match is found
		/// or gGameDay is outside 1 to 8.
		/// </summary>
		public int findMyOpponentId(){
			if(gGameDay <= 3){
				for(int i = 0; i < gGroupMatchList.Length; i++){
					if(gGroupMatchList[i].whichGroup == gTeamList[gMyTeamId].group){
						if(gGroupMatchList[i].whichDay == gGameDay){
							if(gGroupMatchList[i].team1.id == gTeamList[gMyTeamId].id || gGroupMatchList[i].team2.id == gTeamList[gMyTeamId].id){
								if(gGroupMatchList[i].team1.id != gTeamList[gMyTeamId].id){
									return gGroupMatchList[i].team1.id;
								}else if(gGroupMatchList[i].team2.id != gTeamList[gMyTeamId].id){
									return gGroupMatchList[i].team2.id;
								}
							}
						}
					}
				}
			}else if(gGameDay == 4){
				for(int i = 0; i < gRound16MatchList.Length; i++){
					if(gRound16MatchList[i].team1.id == gTeamList[gMyTeamId].id || gRound16MatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gRound16MatchList[i].team1.id != gTeamList[gMyTeamId].id){
							return gRound16MatchList[i].team1.id;
						}else if(gRound16MatchList[i].team2.id != gTeamList[gMyTeamId].id){
							return gRound16MatchList[i].team2.id;
						}		
					}
				}
			}else if(gGameDay == 5){
				for(int i = 0; i < gQuarterFinalsMatchList.Length; i++){
					if(gQuarterFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gQuarterFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gQuarterFinalsMatchList[i].team1.id != gTeamList[gMyTeamId].id){
							return gQuarterFinalsMatchList[i].team1.id;
						}else if(gQuarterFinalsMatchList[i].team2.id != gTeamList[gMyTeamId].id){
							return gQuarterFinalsMatchList[i].team2.id;
						}		
					}
				}
			}else if(gGameDay == 6){
				for(int i = 0; i < gSemiFinalsMatchList.Length; i++){
					if(gSemiFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gSemiFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gSemiFinalsMatchList[i].team1.id != gTeamList[gMyTeamId].id){
							return gSemiFinalsMatchList[i].team1.id;
						}else if(gSemiFinalsMatchList[i].team2.id != gTeamList[gMyTeamId].id){
							return gSemiFinalsMatchList[i].team2.id;
						}		
					}
				}
			}else if(gGameDay == 7){
				for(int i = 0; i < g3rdFinalsMatchList.Length; i++){
					if(g3rdFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || g3rdFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(g3rdFinalsMatchList[i].team1.id != gTeamList[gMyTeamId].id){
							return g3rdFinalsMatchList[i].team1.id;
						}else if(g3rdFinalsMatchList[i].team2.id != gTeamList[gMyTeamId].id){
							return g3rdFinalsMatchList[i].team2.id;
						}		
					}
				}
			}else if(gGameDay == 8){
				for(int i = 0; i < gFinalsMatchList.Length; i++){
					if(gFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gFinalsMatchList[i].team1.id != gTeamList[gMyTeamId].id){
							return gFinalsMatchList[i].team1.id;
						}else if(gFinalsMatchList[i].team2.id != gTeamList[gMyTeamId].id){
							return gFinalsMatchList[i].team2.id;
						}		
					}
				}
			}
			return 0;
		}
		
	    /// <summary>
	    /// True when the player's slot is on either side of a final match; false while the final
	    /// has not been built.
	    /// </summary>
	    public bool getIfInFinals(){
			if(gFinalsMatchList == null){
				return false;
			}
			for(int i = 0; i < gFinalsMatchList.Length; i++){
				if(gFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
					return true;
				}		
			}
			return false;
		}			

		/// <summary>
		/// Runs right after calculateALLMatchScores and before matchFinished moves gGameDay on, so
		/// each day checks the list just built from that day's results: day 3 the round of 16, day
		/// 4 the quarter finals, day 5 the semi finals, day 6 the third-place and final matches.
		/// Being absent from that list means eliminated, while a list that is still null counts as
		/// not eliminated.
		/// </summary>
		public bool amIEliminated(){
			if(gGameDay < 3){
				return false;
			}else if(gGameDay == 3){
				if(gRound16MatchList == null){
					return false;
				}
				for(int i = 0; i < gRound16MatchList.Length; i++){
					if(gRound16MatchList[i].team1.id == gTeamList[gMyTeamId].id || gRound16MatchList[i].team2.id == gTeamList[gMyTeamId].id){
						return false;
					}
				}				
			}else if(gGameDay == 4){
				if(gQuarterFinalsMatchList == null){
					return false;
				}
				for(int i = 0; i < gQuarterFinalsMatchList.Length; i++){
					if(gQuarterFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gQuarterFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						return false;
					}
				}		
			}else if(gGameDay == 5){
				if(gSemiFinalsMatchList == null){
					return false;
				}
				for(int i = 0; i < gSemiFinalsMatchList.Length; i++){
					if(gSemiFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gSemiFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						return false;
					}
				}		
			}else if(gGameDay == 6){
				if(g3rdFinalsMatchList == null){
					return false;
				}
				for(int i = 0; i < g3rdFinalsMatchList.Length; i++){
					if(g3rdFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || g3rdFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						return false;
					}
				}
				if(gFinalsMatchList == null){
					return false;
				}
				for(int i = 0; i < gFinalsMatchList.Length; i++){
					if(gFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						return false;
					}
				}
			}else if(gGameDay == 7 || gGameDay == 8){
				if(myMatchGoalScore > opponentMatchGoalScore){
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Records the current day's results, then builds the next stage from them. Day 3 finishes
		/// the group stage and draws the round of 16. Days 4 to 6 each score one knockout round and
		/// set up the next. Days 7 and 8 score both the third-place match and the final, since the
		/// player takes part in only one of them.
		/// </summary>
		public void calculateALLMatchScores(){
			if(gGameDay <= 3){
				calculateGroupMatchListScores();
			}
			if(gGameDay == 3){
				setupRound16Matches();
			}else if(gGameDay == 4){
				calculateRound16MatchListScores();
				setupQuarterFinalsMatches();
			}else if(gGameDay == 5){
				calculateQuarterFinalsMatchListScores();
				setupSemiFinalsMatches();
			}else if(gGameDay == 6){
				calculateSemiFinalsMatchListScores();
				setupFinalsMatchesAnd3rdFinalsMatches();
                // Reset before the check so the flag reflects only the newly built final.
                isIamInFinals = false;
				if(getIfInFinals()){
					isIamInFinals = true;
				}
			}else if(gGameDay == 7){
				calculate3rdFinalsMatchListScores();
				calculateFinalsMatchListScores();
			}else if(gGameDay == 8){
				calculate3rdFinalsMatchListScores();
				calculateFinalsMatchListScores();
			}
		}	
		/// <summary>
		/// Scores every pending match of gGameDay. The player's fixture takes the supplied goals,
		/// placed according to which side the player is on; every other match gets 0 to 4 goals per
		/// side, since Random.Range's int upper bound is exclusive. Each result is added to both
		/// teams' standings, with 3 points for a win and 1 each for a draw. Setting status to 1
		/// keeps a second call on the same day from counting a match twice.
		/// </summary>
		private void calculateGroupMatchListScores(){
			for(int i = 0; i < gGroupMatchList.Length; i++){
				if(gGroupMatchList[i].whichDay == gGameDay && gGroupMatchList[i].status == 0){
					
					
					if(gGroupMatchList[i].team1.id == gTeamList[gMyTeamId].id || gGroupMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gGroupMatchList[i].team1.id == gTeamList[gMyTeamId].id){
							gGroupMatchList[i].team1Score = myMatchGoalScore;
							gGroupMatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							gGroupMatchList[i].team1Score = opponentMatchGoalScore;
							gGroupMatchList[i].team2Score = myMatchGoalScore;
						}	
						gGroupMatchList[i].status = 1;
					}else{
						gGroupMatchList[i].team1Score = Random.Range(0, 5);
						gGroupMatchList[i].team2Score = Random.Range(0, 5);
						gGroupMatchList[i].status = 1;
					}
					gTeamList[gGroupMatchList[i].team1.id].f += gGroupMatchList[i].team1Score;
					gTeamList[gGroupMatchList[i].team1.id].a += gGroupMatchList[i].team2Score;
					gTeamList[gGroupMatchList[i].team2.id].f += gGroupMatchList[i].team2Score;
					gTeamList[gGroupMatchList[i].team2.id].a += gGroupMatchList[i].team1Score;
					if(gGroupMatchList[i].team1Score > gGroupMatchList[i].team2Score){
						gTeamList[gGroupMatchList[i].team1.id].pts += 3;
						gTeamList[gGroupMatchList[i].team1.id].won += 1;
 						gTeamList[gGroupMatchList[i].team2.id].lost += 1;
					}else if(gGroupMatchList[i].team1Score < gGroupMatchList[i].team2Score){
						gTeamList[gGroupMatchList[i].team2.id].pts += 3;
						gTeamList[gGroupMatchList[i].team2.id].won += 1;
 						gTeamList[gGroupMatchList[i].team1.id].lost += 1;	
					}else if(gGroupMatchList[i].team1Score == gGroupMatchList[i].team2Score){
						gTeamList[gGroupMatchList[i].team1.id].pts += 1;
						gTeamList[gGroupMatchList[i].team2.id].pts += 1;
						gTeamList[gGroupMatchList[i].team1.id].draw += 1;
 						gTeamList[gGroupMatchList[i].team2.id].draw += 1;	
					}
				}
			}
		}		
		/// <summary>
		/// Rebuilds group standings after a load. The first pass zeroes the counters of every team
		/// that appears in a played match, and the second adds each played result back in day
		/// order, so teams end with the same totals that calculateGroupMatchListScores would have
		/// produced.
		/// </summary>
		private void calculateGroupMatchListScoresFromPlayerPrefs(){
			for(int i = 1; i <= 3; i++){
				for(int qq = 0; qq < gGroupMatchList.Length; qq++){
					if(gGroupMatchList[qq].whichDay == i && gGroupMatchList[qq].status == 1){
						gTeamList[gGroupMatchList[qq].team1.id].f = 0;
						gTeamList[gGroupMatchList[qq].team1.id].a = 0;
						gTeamList[gGroupMatchList[qq].team2.id].f = 0;
						gTeamList[gGroupMatchList[qq].team2.id].a = 0;
						gTeamList[gGroupMatchList[qq].team1.id].pts = 0;
						gTeamList[gGroupMatchList[qq].team1.id].won = 0;
 						gTeamList[gGroupMatchList[qq].team1.id].lost = 0;
						gTeamList[gGroupMatchList[qq].team2.id].pts = 0;
						gTeamList[gGroupMatchList[qq].team2.id].won = 0;
 						gTeamList[gGroupMatchList[qq].team2.id].lost = 0;
						gTeamList[gGroupMatchList[qq].team1.id].draw = 0;
 						gTeamList[gGroupMatchList[qq].team2.id].draw = 0;
					}
				}
			}
			for(int i = 1; i <= 3; i++){
				for(int q = 0; q < gGroupMatchList.Length; q++){
					if(gGroupMatchList[q].whichDay == i && gGroupMatchList[q].status == 1){
						gTeamList[gGroupMatchList[q].team1.id].f += gGroupMatchList[q].team1Score;
						gTeamList[gGroupMatchList[q].team1.id].a += gGroupMatchList[q].team2Score;
						gTeamList[gGroupMatchList[q].team2.id].f += gGroupMatchList[q].team2Score;
						gTeamList[gGroupMatchList[q].team2.id].a += gGroupMatchList[q].team1Score;
						if(gGroupMatchList[q].team1Score > gGroupMatchList[q].team2Score){
							gTeamList[gGroupMatchList[q].team1.id].pts += 3;
							gTeamList[gGroupMatchList[q].team1.id].won += 1;
							gTeamList[gGroupMatchList[q].team2.id].lost += 1;
						}else if(gGroupMatchList[q].team1Score < gGroupMatchList[q].team2Score){
							gTeamList[gGroupMatchList[q].team2.id].pts += 3;
							gTeamList[gGroupMatchList[q].team2.id].won += 1;					
							gTeamList[gGroupMatchList[q].team1.id].lost += 1;	
						}else if(gGroupMatchList[q].team1Score == gGroupMatchList[q].team2Score){
							gTeamList[gGroupMatchList[q].team1.id].pts += 1;
							gTeamList[gGroupMatchList[q].team2.id].pts += 1;
							gTeamList[gGroupMatchList[q].team1.id].draw += 1;
							gTeamList[gGroupMatchList[q].team2.id].draw += 1;	
						}
					}
				}
			}
		}	
		
		/// <summary>
		/// Takes two teams from each of the eight groups and crosses the groups: the first-slot
		/// team of group g becomes team1 of match g-1, and the second-slot team becomes team2 of
		/// match 8-g. For example, group 1 fills match 0's team1 and match 7's team2, while group 8
		/// fills match 7's team1 and match 0's team2. whichDay and whichGroup stay 0.
		/// </summary>
		private void setupRound16Matches(){
			gRound16MatchList = new ChampionShipMatch[8];
			for(int i = 0; i < gRound16MatchList.Length; i++){
				gRound16MatchList[i].status = 0;
			}
			for(int grp = 1; grp < 9; grp++){
				// The starting values -2 and -1 put the group's first team in the first slot and
				// its second team in the second slot. After that, each team challenges whichever
				// slot holds fewer points (the second slot when points are equal). It replaces
				// that slot with more points, or with equal points and an equal or better goal
				// difference. The two slots are not ordered, so either one may hold the group
				// leader.
				int firstPts = -2;
				int secondPts = -1;
				int firstTeamIndex = -1;
				int secondTeamIndex = -1;
				for(int i = 0; i < gTeamList.Length; i++){
					if(gTeamList[i].group == grp){
						if(firstPts < secondPts){
							if(gTeamList[i].pts > firstPts){
								firstTeamIndex = i;
								firstPts = gTeamList[i].pts;
							}
							else if(gTeamList[i].pts == firstPts){
								int diff = gTeamList[i].f - gTeamList[i].a;
								int diff2 = gTeamList[firstTeamIndex].f - gTeamList[firstTeamIndex].a;
								if(diff >= diff2){
									firstTeamIndex = i;
									firstPts = gTeamList[i].pts;
								}
							}
						}else{
							if(gTeamList[i].pts > secondPts){
								secondTeamIndex = i;
								secondPts = gTeamList[i].pts;
							}
							else if(gTeamList[i].pts == secondPts){
								int diff = gTeamList[i].f - gTeamList[i].a;
								int diff2 = gTeamList[secondTeamIndex].f - gTeamList[secondTeamIndex].a;
								if(diff >= diff2){
									secondTeamIndex = i;
									secondPts = gTeamList[i].pts;
								}
							}
						}
					}	
				}
				gRound16MatchList[grp - 1].team1 = gTeamList[firstTeamIndex];
				gRound16MatchList[gRound16MatchList.Length - grp].team2 = gTeamList[secondTeamIndex];		
			}
		}
		/// <summary>
		/// Scores the pending round of 16 matches with the same rule as group days but without
		/// standings; random matches can end level, which the next setup resolves.
		/// </summary>
		private void calculateRound16MatchListScores(){
			for(int i = 0; i < gRound16MatchList.Length; i++){
				if(gRound16MatchList[i].status == 0){
					if(gRound16MatchList[i].team1.id == gTeamList[gMyTeamId].id || gRound16MatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gRound16MatchList[i].team1.id == gTeamList[gMyTeamId].id){
							gRound16MatchList[i].team1Score = myMatchGoalScore;
							gRound16MatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							gRound16MatchList[i].team1Score = opponentMatchGoalScore;
							gRound16MatchList[i].team2Score = myMatchGoalScore;
						}	
						gRound16MatchList[i].status = 1;
					}else{
						gRound16MatchList[i].team1Score = Random.Range(0, 5);
						gRound16MatchList[i].team2Score = Random.Range(0, 5);
						gRound16MatchList[i].status = 1;
					}
				}
			}
		}	
		
		/// <summary>
		/// Quarter final k pairs the winners of round of 16 matches 2k and 2k+1. A side advances
		/// only with strictly more goals, so a draw sends team2 through; a 2-2 result, for
		/// instance, advances team2.
		/// </summary>
		private void setupQuarterFinalsMatches(){
			gQuarterFinalsMatchList = new ChampionShipMatch[4];
			for(int i = 0; i < gQuarterFinalsMatchList.Length; i++){
				gQuarterFinalsMatchList[i].status = 0;
			}
			for(int k = 0; k < gQuarterFinalsMatchList.Length; k++){
				if(gRound16MatchList[k*2].team1Score > gRound16MatchList[k*2].team2Score){
					gQuarterFinalsMatchList[k].team1 = gRound16MatchList[k*2].team1;
				}else{
					gQuarterFinalsMatchList[k].team1 = gRound16MatchList[k*2].team2;
				}
				if(gRound16MatchList[k*2+1].team1Score > gRound16MatchList[k*2+1].team2Score){
					gQuarterFinalsMatchList[k].team2 = gRound16MatchList[k*2+1].team1;
				}else{
					gQuarterFinalsMatchList[k].team2 = gRound16MatchList[k*2+1].team2;
				}	
			}
		}	
		/// <summary>
		/// Same scoring rule as the round of 16, applied to the four quarter finals.
		/// </summary>
		private void calculateQuarterFinalsMatchListScores(){
			for(int i = 0; i < gQuarterFinalsMatchList.Length; i++){
				if(gQuarterFinalsMatchList[i].status == 0){
					if(gQuarterFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gQuarterFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gQuarterFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id){
							gQuarterFinalsMatchList[i].team1Score = myMatchGoalScore;
							gQuarterFinalsMatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							gQuarterFinalsMatchList[i].team1Score = opponentMatchGoalScore;
							gQuarterFinalsMatchList[i].team2Score = myMatchGoalScore;
						}	
						gQuarterFinalsMatchList[i].status = 1;
					}else{
						gQuarterFinalsMatchList[i].team1Score = Random.Range(0, 5);
						gQuarterFinalsMatchList[i].team2Score = Random.Range(0, 5);
						gQuarterFinalsMatchList[i].status = 1;
					}
				}
			}
		}		
		/// <summary>
		/// Semi final k takes the winners of quarter finals 2k and 2k+1, with draws again won by
		/// team2.
		/// </summary>
		private void setupSemiFinalsMatches(){
			gSemiFinalsMatchList = new ChampionShipMatch[2];
			for(int i = 0; i < gSemiFinalsMatchList.Length; i++){
				gSemiFinalsMatchList[i].status = 0;
			}
			for(int k = 0; k < gSemiFinalsMatchList.Length; k++){
				if(gQuarterFinalsMatchList[k*2].team1Score > gQuarterFinalsMatchList[k*2].team2Score){
					gSemiFinalsMatchList[k].team1 = gQuarterFinalsMatchList[k*2].team1;
				}else{
					gSemiFinalsMatchList[k].team1 = gQuarterFinalsMatchList[k*2].team2;
				}
				if(gQuarterFinalsMatchList[k*2+1].team1Score > gQuarterFinalsMatchList[k*2+1].team2Score){
					gSemiFinalsMatchList[k].team2 = gQuarterFinalsMatchList[k*2+1].team1;
				}else{
					gSemiFinalsMatchList[k].team2 = gQuarterFinalsMatchList[k*2+1].team2;
				}	
			}
		}		
		/// <summary>
		/// Same scoring rule, applied to both semi finals, whose results decide both the final and
		/// the third-place match.
		/// </summary>
		private void calculateSemiFinalsMatchListScores(){
			for(int i = 0; i < gSemiFinalsMatchList.Length; i++){
				if(gSemiFinalsMatchList[i].status == 0){
					if(gSemiFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gSemiFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gSemiFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id){
							gSemiFinalsMatchList[i].team1Score = myMatchGoalScore;
							gSemiFinalsMatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							gSemiFinalsMatchList[i].team1Score = opponentMatchGoalScore;
							gSemiFinalsMatchList[i].team2Score = myMatchGoalScore;
						}	
						gSemiFinalsMatchList[i].status = 1;
					}else{
						gSemiFinalsMatchList[i].team1Score = Random.Range(0, 5);
						gSemiFinalsMatchList[i].team2Score = Random.Range(0, 5);
						gSemiFinalsMatchList[i].status = 1;
					}
				}
			}
		}	
		/// <summary>
		/// Scores the final; on day 7 the player is not in it, so both goals are random.
		/// </summary>
		private void calculateFinalsMatchListScores(){
			for(int i = 0; i < gFinalsMatchList.Length; i++){
				if(gFinalsMatchList[i].status == 0){
					if(gFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || gFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(gFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id){
							gFinalsMatchList[i].team1Score = myMatchGoalScore;
							gFinalsMatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							gFinalsMatchList[i].team1Score = opponentMatchGoalScore;
							gFinalsMatchList[i].team2Score = myMatchGoalScore;
						}	
						gFinalsMatchList[i].status = 1;
					}else{
						gFinalsMatchList[i].team1Score = Random.Range(0, 5);
						gFinalsMatchList[i].team2Score = Random.Range(0, 5);
						gFinalsMatchList[i].status = 1;
					}
				}
			}
		}		
		/// <summary>
		/// Scores the third-place match; on day 8 the player is not in it, so both goals are
		/// random.
		/// </summary>
		private void calculate3rdFinalsMatchListScores(){
			for(int i = 0; i < g3rdFinalsMatchList.Length; i++){
				if(g3rdFinalsMatchList[i].status == 0){
					if(g3rdFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id || g3rdFinalsMatchList[i].team2.id == gTeamList[gMyTeamId].id){
						if(g3rdFinalsMatchList[i].team1.id == gTeamList[gMyTeamId].id){
							g3rdFinalsMatchList[i].team1Score = myMatchGoalScore;
							g3rdFinalsMatchList[i].team2Score = opponentMatchGoalScore;
						}else{
							g3rdFinalsMatchList[i].team1Score = opponentMatchGoalScore;
							g3rdFinalsMatchList[i].team2Score = myMatchGoalScore;
						}	
						g3rdFinalsMatchList[i].status = 1;
					}else{
						g3rdFinalsMatchList[i].team1Score = Random.Range(0, 5);
						g3rdFinalsMatchList[i].team2Score = Random.Range(0, 5);
						g3rdFinalsMatchList[i].status = 1;
					}
				}
			}
		}		
		
		/// <summary>
		/// Both matches are built from semi finals 0 and 1: each semi's winner goes to the final
		/// and its loser to the third-place match on the same side, so team1 of both matches comes
		/// from semi 0 and team2 from semi 1. A drawn semi sends team2 to the final and team1 to
		/// the third-place match.
		/// </summary>
		private void setupFinalsMatchesAnd3rdFinalsMatches(){
			gFinalsMatchList = new ChampionShipMatch[1];
			g3rdFinalsMatchList = new ChampionShipMatch[1];
			for(int i = 0; i < gFinalsMatchList.Length; i++){
				gFinalsMatchList[i].status = 0;
				g3rdFinalsMatchList[i].status = 0;
			}			
			for(int k = 0; k < gFinalsMatchList.Length; k++){
				if(gSemiFinalsMatchList[k*2].team1Score > gSemiFinalsMatchList[k*2].team2Score){
					gFinalsMatchList[k].team1 = gSemiFinalsMatchList[k*2].team1;
					g3rdFinalsMatchList[k].team1 = gSemiFinalsMatchList[k*2].team2;
				}else{
					gFinalsMatchList[k].team1 = gSemiFinalsMatchList[k*2].team2;
					g3rdFinalsMatchList[k].team1 = gSemiFinalsMatchList[k*2].team1;
				}
				if(gSemiFinalsMatchList[k*2+1].team1Score > gSemiFinalsMatchList[k*2+1].team2Score){
					gFinalsMatchList[k].team2 = gSemiFinalsMatchList[k*2+1].team1;
					g3rdFinalsMatchList[k].team2 = gSemiFinalsMatchList[k*2+1].team2;
				}else{
					gFinalsMatchList[k].team2 = gSemiFinalsMatchList[k*2+1].team2;
					g3rdFinalsMatchList[k].team2 = gSemiFinalsMatchList[k*2+1].team1;
				}	
			}
		}			
		
		/// <summary>
		/// Turns group numbers 1 to 8 into "GROUP A" to "GROUP H"; any other value gives an empty
		/// string.
		/// </summary>
		public string getGroupName(int groupId){
			string result = string.Empty;
			if(groupId == 1){
				result = "GROUP A";
			}else if(groupId == 2){
				result = "GROUP B";
			}else if(groupId == 3){
				result = "GROUP C";
			}else if(groupId == 4){
				result = "GROUP D";
			}else if(groupId == 5){
				result = "GROUP E";
			}else if(groupId == 6){
				result = "GROUP F";
			}else if(groupId == 7){
				result = "GROUP G";
			}else if(groupId == 8){
				result = "GROUP H";			
			}
			return result;
		}
		/// <summary>
		/// Orders a group's four teams by standings. Each team's rank is the number of rivals ahead
		/// of it: those with more points, or equal points and a larger goal difference, or a full
		/// tie and an earlier position in gTeamList. Ties never share a rank, so ranks 0 to 3 each
		/// fill one slot; for example, points 7, 4, 4, 1 with differences +3, +2, 0, -5 give ranks
		/// 0, 1, 2, 3. The group is expected to hold exactly four teams.
		/// </summary>
		public ChampionShipTeam[] getGroupTeamsSorted(int groupId){
			ChampionShipTeam[] rankList = new ChampionShipTeam[4];
			int qq = 0;
			for(int i = 0; i < gTeamList.Length; i++){
				if(gTeamList[i].group == groupId){
					rankList[qq] = gTeamList[i];
					qq++;
				}
			}
			ChampionShipTeam[] result = new ChampionShipTeam[4];
			for(int i = 0; i < rankList.Length; i++){
				int number = 0;
				for(int k = 0; k < rankList.Length; k++){
					if(i != k){
						if(rankList[i].pts < rankList[k].pts){
							number++;
						}else if(rankList[i].pts == rankList[k].pts){
							if(rankList[i].f - rankList[i].a < rankList[k].f - rankList[k].a){
								number++;
							}else if(rankList[i].f - rankList[i].a == rankList[k].f - rankList[k].a){
								if(i > k){
									number++;
								}
							}
						}
					}
				}
				// The rank is written to the collected entry before that entry is placed at its
				// position.
				rankList[i].groupRank = number;
				result[number] = rankList[i];
			}
			return result;
		}
		/// <summary>
		/// Collects up to six matches of the given group in stored order; slots without a match
		/// keep default values.
		/// </summary>
		public ChampionShipMatch[] getGroupMatchList(int groupId){
			ChampionShipMatch[] result = new ChampionShipMatch[6];
			int qq = 0;
			foreach(ChampionShipMatch cs in gGroupMatchList){
				if(cs.whichGroup == groupId){
					if(qq > result.Length - 1){
						break;
					}
					result[qq] = cs;
					qq++;
				}
			}
			return result;
		}		
		/// <summary>
		/// Draws the field. The player's group is 1 + (int)((Random.value * 30) % 8), which is
		/// always 1 to 8; for example, 0.5 gives 15 % 8 = 7, so group 8. Slots are visited in
		/// gTeamList order, and in each group the first, second, third and fourth slots visited
		/// receive the unused football team with power nearest 20, 15, 10 and 5. The first slot of
		/// the player's group gets the player's team instead. The result is then saved.
		/// </summary>
		public void determineAllChampionshipTeamsAnsSave(){
			setChampionShipTeamLists();
			
			int myGroup = 1 + (int)((Random.value * 30) % 8);
			gMyGroupId = myGroup;
			
			List<int> addedFootballTeamList = new  List<int>();
			int[] addedTeamCountList = new int[8];
			// The player's team is excluded up front so that no other slot can pick it.
			addedFootballTeamList.Add(RensaVexGameGlobals.getInstance().selectedMyFootballTeam.id);
			int[] assumedPowers = new int[]{20, 15, 10, 5};
			for(int i = 0; i < gTeamList.Length; i++){
				for(int k = 1; k < 9; k++){
					if(gTeamList[i].group == k){
						if(k == myGroup && addedTeamCountList[k - 1] == 0){
							gTeamList[i].footballTeam = RensaVexGameGlobals.getInstance().selectedMyFootballTeam;
							gMyTeamId = gTeamList[i].id;
						}else{
							// The number of teams already placed in the group picks the target
							// power, so the player's group fills its other three slots with
							// targets 15, 10 and 5.
							int addedWhich = selectNearestPowerTeamForGroup(assumedPowers[addedTeamCountList[k - 1]], addedFootballTeamList);
							gTeamList[i].footballTeam = gFootballTeamList[addedWhich];
						}
						// Football team ids equal their catalogue index, so recording the id here
						// excludes that index from later picks.
						addedFootballTeamList.Add(gTeamList[i].footballTeam.id);
						addedTeamCountList[k - 1]++;
						break;
					}
				}
			}		
			saveChampShipTeamListFootballTeams();
		}
		
		/// <summary>
		/// Entry point after the player's match. It stores the goals, updates every list through
		/// calculateALLMatchScores, then decides elimination, which ends the run. Days 7 and 8
		/// close the championship with a placing and a bonus, with the cash doubled while the cash
		/// doubler purchase is active. Other days advance gGameDay, jumping to 8 for a finalist;
		/// winning the day 6 semi, for example, moves straight to the final. Everything is saved at
		/// the end.
		/// </summary>
		public void matchFinished(int myMatchGoalScore, int opponentMatchGoalScore){
			this.myMatchGoalScore = myMatchGoalScore;
			this.opponentMatchGoalScore = opponentMatchGoalScore;
            calculateALLMatchScores();
            isAmIEliminated = false;
			isAmIEliminated = amIEliminated();
			if(isAmIEliminated){
				gChampGameContinue = false;
			}
			
			if(gGameDay == 8){
				if(!isAmIEliminated){
					// Final: a win gives 1st place with a bonus of 20,000,000 score and 20,000
					// cash; a loss or draw gives 2nd with half of each.
					myRankAfterAllMatches = 1;
					lastChampShipBonusScore = 20000000;
					lastChampShipBonusCash = 20000;
				}else{
					myRankAfterAllMatches = 2;
					lastChampShipBonusScore = 10000000;
					lastChampShipBonusCash = 10000;
				}
				if(RensaVexGameGlobals.getInstance().getCashDoublerProductPurchased()){
					lastChampShipBonusCash *= 2;
				}
				gChampGameContinue = false;
			}else if(gGameDay == 7){
				if(!isAmIEliminated){
					// Third-place match: a win gives 3rd place with 5,000,000 score and 5,000
					// cash; anything else gives 4th and no bonus.
					myRankAfterAllMatches = 3;
					lastChampShipBonusScore = 5000000;
					lastChampShipBonusCash = 5000;
				}else{				
					myRankAfterAllMatches = 4;
					lastChampShipBonusScore = 0;
					lastChampShipBonusCash = 0;
				}
				if(RensaVexGameGlobals.getInstance().getCashDoublerProductPurchased()){
					lastChampShipBonusCash *= 2;
				}
				gChampGameContinue = false;
			}else{
				// Days 1 to 5 simply advance by one; on day 6 a finalist skips day 7.
				gGameDay++;
				if(isIamInFinals){
					gGameDay = 8;
				}
			}
			strLastChampShipBonusScore = string.Empty + lastChampShipBonusScore;
			strLastChampShipBonusCash = string.Empty + lastChampShipBonusCash;
			saveCurrentChampionshipData();
		}		
		
		/// <summary>
		/// Computes the reward for one match and pays it out. The victory multiplier is 3, 2 or 1
		/// for a win, draw or loss. The goal factor is (1 + margin) / 3 and the opponent factor is
		/// oppTeamPower / 6, each floored at 1. Example: crash score 10000 and a 4-1 win against
		/// power 15 give 10000 × 1.333 × 2.5 × 3 ≈ 100000 points. With a field multiplier of 1 that
		/// pays 100 + 100000 / 1000 = 200 coins, or 400 with the cash doubler.
		/// </summary>
		public void calcutateScoresAndEarnedCash(int crashScore, int myMatchGoalScore, int opponentMatchGoalScore, int myTeamPower, int oppTeamPower){
			this.myMatchGoalScore = myMatchGoalScore;
			this.opponentMatchGoalScore = opponentMatchGoalScore;
			this.lastMatchCrashScore = crashScore;
			lastFieldCashMultiplier = RensaVexGameGlobals.getInstance().selectedField.scoreMultiplier;
			if(myMatchGoalScore > opponentMatchGoalScore){
				lastMatchVictoryMultiplier = 3;
			}else if(myMatchGoalScore == opponentMatchGoalScore){
				lastMatchVictoryMultiplier = 2;
			}else{
				lastMatchVictoryMultiplier = 1;
			}

			// Float division keeps fractions: 2-1 gives 2/3, which the floor lifts to 1, while 5-0
			// gives 2.
			lastMatchGoalDiff = Mathf.Max(1, ((1 + myMatchGoalScore - opponentMatchGoalScore) / 3f));
			lastMatchOpponentRankMultiplier = Mathf.Max(1, oppTeamPower / 6.0f);
			
			// The float product is truncated toward zero when cast to int.
			lastMatchTotalScore = (int)(lastMatchCrashScore * lastMatchGoalDiff * lastMatchOpponentRankMultiplier * lastMatchVictoryMultiplier);
			
			// A base of 100 coins plus the score scaled by the selected field's multiplier,
			// divided by 1000 and truncated.
			lastMatchEarnedCash = 100 + (int)(lastMatchTotalScore * lastFieldCashMultiplier / 1000);
			if(RensaVexGameGlobals.getInstance().getCashDoublerProductPurchased()){
				lastMatchEarnedCash *= 2;
			}
			RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(lastMatchEarnedCash);	
			
			// The running total is saved immediately rather than on the next full save, and is
			// reported to the leaderboard named by the selected field.
			gTotalChampshipGameScore += lastMatchTotalScore;
			JalderenPlayerPrefs.SetInt("gTotalChampshipGameScore", gTotalChampshipGameScore);
			JalderenUtils.JalderenSocialUtil.getInstance().reportScore(gTotalChampshipGameScore, RensaVexGameGlobals.getInstance().selectedField.androidScoreBoardName);
		} 		
		
		/// <summary>
		/// Recreates the 32 slots with fixed ids and groups, which also clears every standing. If a
		/// saved football team assignment exists, each slot gets its team back by catalogue index;
		/// ids at or beyond the current catalogue size are skipped, leaving that slot's default.
		/// </summary>
		private void setChampionShipTeamLists(){
            gTeamList = new ChampionShipTeam[32];
            gTeamList[ 0].group = 3; gTeamList[0].id = 0;
            gTeamList[ 1].group = 2; gTeamList[1].id = 1;
            gTeamList[ 2].group = 4; gTeamList[2].id = 2;
            gTeamList[ 3].group = 7; gTeamList[3].id = 3;
            gTeamList[ 4].group = 5; gTeamList[4].id = 4;
            gTeamList[ 5].group = 8; gTeamList[5].id = 5;
            gTeamList[ 6].group = 7; gTeamList[6].id = 6;
            gTeamList[ 7].group = 5; gTeamList[7].id = 7;
            gTeamList[ 8].group = 3; gTeamList[8].id = 8;
            gTeamList[ 9].group = 1; gTeamList[9].id = 9;
            gTeamList[10].group = 4; gTeamList[10].id = 10;
            gTeamList[11].group = 4; gTeamList[11].id = 11;
            gTeamList[12].group = 2; gTeamList[12].id = 12;
            gTeamList[13].group = 8; gTeamList[13].id = 13;
            gTeamList[14].group = 6; gTeamList[14].id = 14;
            gTeamList[15].group = 5; gTeamList[15].id = 15;
            gTeamList[16].group = 7; gTeamList[16].id = 16;
            gTeamList[17].group = 2; gTeamList[17].id = 17;
            gTeamList[18].group = 1; gTeamList[18].id = 18;
            gTeamList[19].group = 5; gTeamList[19].id = 19;
            gTeamList[20].group = 6; gTeamList[20].id = 20;
            gTeamList[21].group = 2; gTeamList[21].id = 21;
            gTeamList[22].group = 6; gTeamList[22].id = 22;
            gTeamList[23].group = 7; gTeamList[23].id = 23;
            gTeamList[24].group = 4; gTeamList[24].id = 24;
            gTeamList[25].group = 6; gTeamList[25].id = 25;
            gTeamList[26].group = 3; gTeamList[26].id = 26;
            gTeamList[27].group = 1; gTeamList[27].id = 27;
            gTeamList[28].group = 8; gTeamList[28].id = 28;
            gTeamList[29].group = 8; gTeamList[29].id = 29;
            gTeamList[30].group = 1; gTeamList[30].id = 30;
            gTeamList[31].group = 3; gTeamList[31].id = 31;
			
			int[] footballTeamIdList = getFootballTeamIdsOfChampTeamList();
			if(footballTeamIdList != null){
				for(int i = 0; i < gTeamList.Length; i++){
					if(footballTeamIdList[i] < gFootballTeamList.Length){//it should come from a previous version with smaller number of football teams
						gTeamList[i].footballTeam = gFootballTeamList[footballTeamIdList[i]];
					}
				}
			}
		}	
		
		/// <summary>
		/// Stores each slot's football team id in slot order, joined by '-', so the draw can be
		/// restored by setChampionShipTeamLists.
		/// </summary>
		private void saveChampShipTeamListFootballTeams(){
			string toBeSaved = string.Empty;
			for(int i = 0; i < gTeamList.Length; i++){
				toBeSaved += gTeamList[i].footballTeam.id;
				if(i < gTeamList.Length - 1){
					toBeSaved += "-";
				}
			}
			JalderenPlayerPrefs.SetString("gTeamListFootballTeams", toBeSaved);
		}
		/// <summary>
		/// Parses the string written by saveChampShipTeamListFootballTeams into one id per slot, or
		/// returns null when nothing was saved.
		/// </summary>
		private int[] getFootballTeamIdsOfChampTeamList(){
			string data = JalderenPlayerPrefs.GetString("gTeamListFootballTeams", string.Empty);
			if(data == string.Empty){
				return null;
			}
			string[] allData = data.Split(char.Parse("-"));
			int[] result = new int[allData.Length];
			for(int i = 0; i < allData.Length; i++){
				result[i] = int.Parse(allData[i]);
			}
			return result;
		}	
		
		/// <summary>
		/// Fixed fixtures: group g occupies indices 6(g-1) to 6g-1. Within each group every pair of
		/// its four slots meets once, two matches per day, so each team plays exactly once on each
		/// of days 1 to 3.
		/// </summary>
		private void setupGroupMatches(){
		    gGroupMatchList = new ChampionShipMatch[48];
			for(int i = 0; i < gGroupMatchList.Length; i++){
				gGroupMatchList[i].status = 0;
			}
            gGroupMatchList[0].team1 = gTeamList[27];
            gGroupMatchList[0].team2 = gTeamList[18];
 			gGroupMatchList[0].whichGroup = 1; gGroupMatchList[0].whichDay = 1;

            gGroupMatchList[1].team1 = gTeamList[30];
            gGroupMatchList[1].team2 = gTeamList[9];
 			gGroupMatchList[1].whichGroup = 1; gGroupMatchList[1].whichDay = 1;

            gGroupMatchList[2].team1 = gTeamList[27];
            gGroupMatchList[2].team2 = gTeamList[30];
 			gGroupMatchList[2].whichGroup = 1; gGroupMatchList[2].whichDay = 2;

            gGroupMatchList[3].team1 = gTeamList[9];
            gGroupMatchList[3].team2 = gTeamList[18];
 			gGroupMatchList[3].whichGroup = 1; gGroupMatchList[3].whichDay = 2;

            gGroupMatchList[4].team1 = gTeamList[18];
            gGroupMatchList[4].team2 = gTeamList[30];
 			gGroupMatchList[4].whichGroup = 1; gGroupMatchList[4].whichDay = 3;

            gGroupMatchList[5].team1 = gTeamList[9];
            gGroupMatchList[5].team2 = gTeamList[27];
 			gGroupMatchList[5].whichGroup = 1; gGroupMatchList[5].whichDay = 3;
			//=================1
            gGroupMatchList[6].team1 = gTeamList[1];
            gGroupMatchList[6].team2 = gTeamList[21];
 			gGroupMatchList[6].whichGroup = 2; gGroupMatchList[6].whichDay = 1;

            gGroupMatchList[7].team1 = gTeamList[17];
            gGroupMatchList[7].team2 = gTeamList[12];
 			gGroupMatchList[7].whichGroup = 2; gGroupMatchList[7].whichDay = 1;

            gGroupMatchList[8].team1 = gTeamList[12];
            gGroupMatchList[8].team2 = gTeamList[21];
 			gGroupMatchList[8].whichGroup = 2; gGroupMatchList[8].whichDay = 2;

            gGroupMatchList[9].team1 = gTeamList[1];
            gGroupMatchList[9].team2 = gTeamList[17];
 			gGroupMatchList[9].whichGroup = 2; gGroupMatchList[9].whichDay = 2;

            gGroupMatchList[10].team1 = gTeamList[21];
            gGroupMatchList[10].team2 = gTeamList[17];
 			gGroupMatchList[10].whichGroup = 2; gGroupMatchList[10].whichDay = 3;

            gGroupMatchList[11].team1 = gTeamList[12];
            gGroupMatchList[11].team2 = gTeamList[1];
 			gGroupMatchList[11].whichGroup = 2; gGroupMatchList[11].whichDay = 3;
			//=================2
            gGroupMatchList[12].team1 = gTeamList[8];
            gGroupMatchList[12].team2 = gTeamList[31];
 			gGroupMatchList[12].whichGroup = 3; gGroupMatchList[12].whichDay = 1;

            gGroupMatchList[13].team1 = gTeamList[0];
            gGroupMatchList[13].team2 = gTeamList[26];
 			gGroupMatchList[13].whichGroup = 3; gGroupMatchList[13].whichDay = 1;

            gGroupMatchList[14].team1 = gTeamList[26];
            gGroupMatchList[14].team2 = gTeamList[31];
 			gGroupMatchList[14].whichGroup = 3; gGroupMatchList[14].whichDay = 2;

            gGroupMatchList[15].team1 = gTeamList[8];
            gGroupMatchList[15].team2 = gTeamList[0];
            gGroupMatchList[15].whichGroup = 3; gGroupMatchList[15].whichDay = 2;

            gGroupMatchList[16].team1 = gTeamList[26];
            gGroupMatchList[16].team2 = gTeamList[8];
 			gGroupMatchList[16].whichGroup = 3; gGroupMatchList[16].whichDay = 3;

            gGroupMatchList[17].team1 = gTeamList[31];
            gGroupMatchList[17].team2 = gTeamList[0];
 			gGroupMatchList[17].whichGroup = 3; gGroupMatchList[17].whichDay = 3;
			//=================3
            gGroupMatchList[18].team1 = gTeamList[10];
            gGroupMatchList[18].team2 = gTeamList[2];
 			gGroupMatchList[18].whichGroup = 4; gGroupMatchList[18].whichDay = 1;

            gGroupMatchList[19].team1 = gTeamList[24];
            gGroupMatchList[19].team2 = gTeamList[11];
 			gGroupMatchList[19].whichGroup = 4; gGroupMatchList[19].whichDay = 1;

            gGroupMatchList[20].team1 = gTeamList[10];
            gGroupMatchList[20].team2 = gTeamList[24];
 			gGroupMatchList[20].whichGroup = 4; gGroupMatchList[20].whichDay = 2;

            gGroupMatchList[21].team1 = gTeamList[11];
            gGroupMatchList[21].team2 = gTeamList[2];
 			gGroupMatchList[21].whichGroup = 4; gGroupMatchList[21].whichDay = 2;

            gGroupMatchList[22].team1 = gTeamList[11];
            gGroupMatchList[22].team2 = gTeamList[10];
 			gGroupMatchList[22].whichGroup = 4; gGroupMatchList[22].whichDay = 3;

            gGroupMatchList[23].team1 = gTeamList[2];
            gGroupMatchList[23].team2 = gTeamList[24];
 			gGroupMatchList[23].whichGroup = 4; gGroupMatchList[23].whichDay = 3;
			//=================4
            gGroupMatchList[24].team1 = gTeamList[19];
            gGroupMatchList[24].team2 = gTeamList[7];
 			gGroupMatchList[24].whichGroup = 5; gGroupMatchList[24].whichDay = 1;

            gGroupMatchList[25].team1 = gTeamList[15];
            gGroupMatchList[25].team2 = gTeamList[4];
 			gGroupMatchList[25].whichGroup = 5; gGroupMatchList[25].whichDay = 1;

            gGroupMatchList[26].team1 = gTeamList[19];
            gGroupMatchList[26].team2 = gTeamList[15];
 			gGroupMatchList[26].whichGroup = 5; gGroupMatchList[26].whichDay = 2;

            gGroupMatchList[27].team1 = gTeamList[4];
            gGroupMatchList[27].team2 = gTeamList[7];
 			gGroupMatchList[27].whichGroup = 5; gGroupMatchList[27].whichDay = 2;

            gGroupMatchList[28].team1 = gTeamList[7];
            gGroupMatchList[28].team2 = gTeamList[15];
 			gGroupMatchList[28].whichGroup = 5; gGroupMatchList[28].whichDay = 3;

            gGroupMatchList[29].team1 = gTeamList[4];
            gGroupMatchList[29].team2 = gTeamList[19];
 			gGroupMatchList[29].whichGroup = 5; gGroupMatchList[29].whichDay = 3;
			//=================5
            gGroupMatchList[30].team1 = gTeamList[14];
            gGroupMatchList[30].team2 = gTeamList[22];
 			gGroupMatchList[30].whichGroup = 6; gGroupMatchList[30].whichDay = 1;

            gGroupMatchList[31].team1 = gTeamList[20];
            gGroupMatchList[31].team2 = gTeamList[25];
 			gGroupMatchList[31].whichGroup = 6; gGroupMatchList[31].whichDay = 1;

            gGroupMatchList[32].team1 = gTeamList[25];
            gGroupMatchList[32].team2 = gTeamList[22];
 			gGroupMatchList[32].whichGroup = 6; gGroupMatchList[32].whichDay = 2;

            gGroupMatchList[33].team1 = gTeamList[14];
            gGroupMatchList[33].team2 = gTeamList[20];
 			gGroupMatchList[33].whichGroup = 6; gGroupMatchList[33].whichDay = 2;

            gGroupMatchList[34].team1 = gTeamList[25];
            gGroupMatchList[34].team2 = gTeamList[14];
 			gGroupMatchList[34].whichGroup = 6; gGroupMatchList[34].whichDay = 3;

            gGroupMatchList[35].team1 = gTeamList[22];
            gGroupMatchList[35].team2 = gTeamList[20];
 			gGroupMatchList[35].whichGroup = 6; gGroupMatchList[35].whichDay = 3;
			//=================6
            gGroupMatchList[36].team1 = gTeamList[6];
            gGroupMatchList[36].team2 = gTeamList[23];
 			gGroupMatchList[36].whichGroup = 7; gGroupMatchList[36].whichDay = 1;

            gGroupMatchList[37].team1 = gTeamList[3];
            gGroupMatchList[37].team2 = gTeamList[16];
 			gGroupMatchList[37].whichGroup = 7; gGroupMatchList[37].whichDay = 1;

            gGroupMatchList[38].team1 = gTeamList[3];
            gGroupMatchList[38].team2 = gTeamList[6];
 			gGroupMatchList[38].whichGroup = 7; gGroupMatchList[38].whichDay = 2;

            gGroupMatchList[39].team1 = gTeamList[23];
            gGroupMatchList[39].team2 = gTeamList[16];
 			gGroupMatchList[39].whichGroup = 7; gGroupMatchList[39].whichDay = 2;

            gGroupMatchList[40].team1 = gTeamList[23];
            gGroupMatchList[40].team2 = gTeamList[3];
 			gGroupMatchList[40].whichGroup = 7; gGroupMatchList[40].whichDay = 3;

            gGroupMatchList[41].team1 = gTeamList[16];
            gGroupMatchList[41].team2 = gTeamList[6];
			gGroupMatchList[41].whichGroup = 7; gGroupMatchList[41].whichDay = 3;
			//=================7
            gGroupMatchList[42].team1 = gTeamList[13];
            gGroupMatchList[42].team2 = gTeamList[5];
 			gGroupMatchList[42].whichGroup = 8; gGroupMatchList[42].whichDay = 1;

            gGroupMatchList[43].team1 = gTeamList[28];
            gGroupMatchList[43].team2 = gTeamList[29];
 			gGroupMatchList[43].whichGroup = 8; gGroupMatchList[43].whichDay = 1;

            gGroupMatchList[44].team1 = gTeamList[5];
            gGroupMatchList[44].team2 = gTeamList[29];
 			gGroupMatchList[44].whichGroup = 8; gGroupMatchList[44].whichDay = 2;

            gGroupMatchList[45].team1 = gTeamList[28];
            gGroupMatchList[45].team2 = gTeamList[13];
 			gGroupMatchList[45].whichGroup = 8; gGroupMatchList[45].whichDay = 2;

            gGroupMatchList[46].team1 = gTeamList[5];
            gGroupMatchList[46].team2 = gTeamList[28];
 			gGroupMatchList[46].whichGroup = 8; gGroupMatchList[46].whichDay = 3;

            gGroupMatchList[47].team1 = gTeamList[29];
            gGroupMatchList[47].team2 = gTeamList[13];
 			gGroupMatchList[47].whichGroup = 8; gGroupMatchList[47].whichDay = 3;
			//=================8			
        }		
		
		/// <summary>
		/// Returns the first unused team with the power nearest to assumedPower, and index 0 when
		/// every team is excluded.
		/// </summary>
		private int selectNearestPowerTeamForGroup(int assumedPower, List<int> excludeIndexes){			
			// Strict less-than keeps the earliest catalogue index among equally near teams.
			int diff = int.MaxValue;
			int foundIndex = 0;
			for(int i = 0; i < gFootballTeamList.Length; i++){
				if(excludeIndexes.Contains(i)){
					continue;
				}
				if(Mathf.Abs(assumedPower - gFootballTeamList[i].power) < diff){
					diff = Mathf.Abs(assumedPower - gFootballTeamList[i].power);
					foundIndex = i;
				}
			}
			return foundIndex;
		}		
		
		/// <summary>
		/// Reads one team per line of the teams/teams text resource as name,power; a power that
		/// does not parse as an int becomes 5. flagId and worldRank come from the line position
		/// before sorting with FootballTeamComparor, while id comes from the position after it, so
		/// flags and ranks stay tied to file order.
		/// </summary>
		private void setFootballTeamLists(){
			TextAsset textAsset = (TextAsset )Resources.Load("teams/teams", typeof(TextAsset));
			string[] lines = textAsset.text.Split(char.Parse("\n"));
			
			
            gFootballTeamList = new FootballTeam[lines.Length];
            for (int i = 0; i < lines.Length; i++ )
            {
                string[] data = lines[i].Split(char.Parse(","));
				gFootballTeamList[i].longName = data[0];
				gFootballTeamList[i].flagId = i;
                int assumedPower = 5;
                if(int.TryParse(data[1], out assumedPower)){
					gFootballTeamList[i].power = assumedPower;
                }
                else{
					gFootballTeamList[i].power = 5;
                }
				gFootballTeamList[i].worldRank = i+1;
			}
			System.Array.Sort(gFootballTeamList, new FootballTeamComparor());
			
            for (int i = 0; i < gFootballTeamList.Length; i++)
            {
				gFootballTeamList[i].id = i;
			}
		}
		
		/// <summary>
		/// Returns a default FootballTeam when no slots exist yet.
		/// </summary>
		public FootballTeam getMyFootballTeam(){
 			if(gTeamList != null){
				return gTeamList[gMyTeamId].footballTeam;
			}
			return new FootballTeam(); 
		}
		/// <summary>
		/// Gives the opponent for the current stage through findMyOpponentId, or a default team
		/// when no slots exist.
		/// </summary>
		public FootballTeam getOppFootballTeam(){
			if(gTeamList != null){
				return gTeamList[findMyOpponentId()].footballTeam;
			}
			return new FootballTeam(); 
		}
    }
}
