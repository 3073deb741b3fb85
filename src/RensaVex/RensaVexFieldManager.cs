/*
 * Holds a lazily built table of ten cup fields with their scene, timing, size, scoring and
 * leaderboard settings, and tracks which fields are unlocked. getInstance creates the one shared
 * manager on first use and fills the table through setFieldLists, which reads JalderenPlayerPrefs
 * to set the lock state of the last three entries. fieldBought stores a purchase flag under the
 * entry's productName and unlocks it in memory, so the same key unlocks it again the next time the
 * table is built.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex {
	public class RensaVexFieldManager {
		/// <summary>
		/// Shared instance returned by getInstance; because it is public, a value stored here from
		/// outside is handed back as is, without setFieldLists running on it.
		/// </summary>
		public static RensaVexFieldManager fieldManager;
		/// <summary>
		/// Indexed by field position 0 to 9, and each entry's id equals its index, so callers can
		/// use either one.
		/// </summary>
		public Field[] gFieldList;

		/// <summary>
		/// Leaves gFieldList null; only getInstance fills it, so an instance built directly with
		/// this constructor fails in fieldBought.
		/// </summary>
		public RensaVexFieldManager() {

		}

		/// <summary>
		/// The first call builds and fills the table and later calls return the same object, so the
		/// prefs are read only once per run and later changes reach the table only through
		/// fieldBought.
		/// </summary>
		public static RensaVexFieldManager getInstance() {
			if(fieldManager == null) {
				fieldManager = new RensaVexFieldManager();
				fieldManager.setFieldLists();
			}
			return fieldManager;
		}

		/// <summary>
		/// fieldIndex must be 0 to 9 or the array access throws. The stored 1 is what setFieldLists
		/// compares against 0 for entries 7 to 9; for entries 0 to 6 the key is written but
		/// setFieldLists does not read it, and those entries stay unlocked anyway.
		/// </summary>
		public void fieldBought(int fieldIndex) {
			JalderenPlayerPrefs.SetInt(gFieldList[fieldIndex].productName, 1);
			gFieldList[fieldIndex].isLocked = false;
		}
		private void setFieldLists() {
			// Fixed size of ten; adding a field means growing this array and giving the new entry
			// its own productName and leaderboard ids.
			gFieldList = new Field[10];

			int listIndex = 0;
			// Entries 0 to 2 are beginner cups with the same scene, size and player count as
			// entries 3 to 5, but hardness 1 instead of 2 and a score multiplier one tenth as
			// large, for example 0.1 against 1 for the 1x1 cup.
			gFieldList[listIndex].name = "Beginner 1x1 CUP";
			// listIndex 0 gives "field0" + 1 = "field01"; the zero is part of the prefix, which
			// yields two digits only for indices 0 to 8.
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 0;
			// Camera size follows player count: 1 for one player, 2 for two or three players, 3
			// for four or more.
			gFieldList[listIndex].fieldSizeForCamera = 1;
			gFieldList[listIndex].playerCount = 1;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field1";
			gFieldList[listIndex].halfTime = 120;
			gFieldList[listIndex].sizeText = "14mx25m";
			gFieldList[listIndex].size = 1;
			gFieldList[listIndex].hardness = 1;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 0.1f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_01";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_01_QUICK";

			listIndex = 1;
			gFieldList[listIndex].name = "Beginner 2x2 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 1;
			gFieldList[listIndex].fieldSizeForCamera = 2;
			gFieldList[listIndex].playerCount = 2;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field2";
			gFieldList[listIndex].halfTime = 150;
			gFieldList[listIndex].sizeText = "19mx31m";
			gFieldList[listIndex].size = 1.3f;
			gFieldList[listIndex].hardness = 1;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 0.125f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_02";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_02_QUICK";

			listIndex = 2;
			gFieldList[listIndex].name = "Beginner 3x3 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 2;
			gFieldList[listIndex].fieldSizeForCamera = 2;
			gFieldList[listIndex].playerCount = 3;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field3";
			gFieldList[listIndex].halfTime = 150;
			gFieldList[listIndex].sizeText = "23mx43m";
			gFieldList[listIndex].size = 1.8f;
			gFieldList[listIndex].hardness = 1;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 0.15f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_03";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_03_QUICK";

			listIndex = 3;
			gFieldList[listIndex].name = "1x1 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 3;
			gFieldList[listIndex].fieldSizeForCamera = 1;
			gFieldList[listIndex].playerCount = 1;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field1";
			gFieldList[listIndex].halfTime = 120;
			gFieldList[listIndex].sizeText = "14mx25m";
			gFieldList[listIndex].size = 1;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			// Regular cups start at a multiplier of 1 and rise by 0.25 per entry, reaching 2.5 for
			// the 11x11 cup at index 9.
			gFieldList[listIndex].scoreMultiplier = 1f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_04";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_04_QUICK";

			listIndex = 4;
			gFieldList[listIndex].name = "2x2 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 4;
			gFieldList[listIndex].fieldSizeForCamera = 2;
			gFieldList[listIndex].playerCount = 2;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field2";
			gFieldList[listIndex].halfTime = 150;
			gFieldList[listIndex].sizeText = "19mx31m";
			gFieldList[listIndex].size = 1.3f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 1.25f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_05";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_05_QUICK";

			listIndex = 5;
			gFieldList[listIndex].name = "3x3 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 5;
			gFieldList[listIndex].fieldSizeForCamera = 2;
			gFieldList[listIndex].playerCount = 3;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field3";
			gFieldList[listIndex].halfTime = 150;
			gFieldList[listIndex].sizeText = "23mx43m";
			gFieldList[listIndex].size = 1.8f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 1.5f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_06";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_06_QUICK";

			listIndex = 6;
			gFieldList[listIndex].name = "4x4 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 6;
			gFieldList[listIndex].fieldSizeForCamera = 3;
			gFieldList[listIndex].playerCount = 4;
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field4";
			gFieldList[listIndex].halfTime = 180;
			gFieldList[listIndex].sizeText = "31mx54m";
			gFieldList[listIndex].size = 2.2f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 1.75f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_07";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_07_QUICK";

			listIndex = 7;
			gFieldList[listIndex].name = "6x6 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 7;
			gFieldList[listIndex].fieldSizeForCamera = 3;
			gFieldList[listIndex].playerCount = 6;
			// This starting lock is replaced by the prefs check below, as are the starting locks
			// of entries 8 and 9.
			gFieldList[listIndex].isLocked = true;
			gFieldList[listIndex].isInCoins = true;
			// isInCoins and coinPrice are set only on entries 7 to 9; the other entries keep the
			// element's default values.
			gFieldList[listIndex].coinPrice = 100000;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field6";
			gFieldList[listIndex].halfTime = 180;
			gFieldList[listIndex].sizeText = "38mx69m";
			gFieldList[listIndex].size = 2.5f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 2;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_08";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_08_QUICK";
			// A missing key reads as the default 0, so the field stays locked until fieldBought
			// has stored a nonzero value under "field08".
			if(JalderenPlayerPrefs.GetInt(gFieldList[listIndex].productName, 0) == 0) {
				gFieldList[listIndex].isLocked = true;
			} else {
				gFieldList[listIndex].isLocked = false;
			}
			listIndex = 8;
			gFieldList[listIndex].name = "9x9 CUP";
			gFieldList[listIndex].productName = "field0" + (listIndex + 1);
			gFieldList[listIndex].id = 8;
			gFieldList[listIndex].fieldSizeForCamera = 3;
			gFieldList[listIndex].playerCount = 9;
			gFieldList[listIndex].isLocked = true;
			gFieldList[listIndex].isInCoins = true;
			gFieldList[listIndex].coinPrice = 150000;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field9";
			gFieldList[listIndex].halfTime = 210;
			gFieldList[listIndex].sizeText = "48mx86m";
			gFieldList[listIndex].size = 3.1f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 2.25f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_09";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_09_QUICK";
			// Same rule as entry 7, checked under "field09"; the 150000 coin price above is not
			// consulted here.
			if(JalderenPlayerPrefs.GetInt(gFieldList[listIndex].productName, 0) == 0) {
				gFieldList[listIndex].isLocked = true;
			} else {
				gFieldList[listIndex].isLocked = false;
			}
			listIndex = 9;
			gFieldList[listIndex].name = "11x11 CUP";
			// The prefix drops the zero here, so index 9 gives "field" + 10 = "field10" instead of
			// "field010".
			gFieldList[listIndex].productName = "field" + (listIndex + 1);
			gFieldList[listIndex].id = 9;
			gFieldList[listIndex].fieldSizeForCamera = 3;
			gFieldList[listIndex].playerCount = 11;
			// Overwritten by the prefs check below, so this entry also starts locked until a value
			// is stored under "field10".
			gFieldList[listIndex].isLocked = false;
			gFieldList[listIndex].isInCoins = true;
			gFieldList[listIndex].coinPrice = 200000;
			gFieldList[listIndex].isMagnetAvailable = true;
			gFieldList[listIndex].fieldScene = "field11";
			gFieldList[listIndex].halfTime = 210;
			gFieldList[listIndex].sizeText = "55mx98m";
			gFieldList[listIndex].size = 4f;
			gFieldList[listIndex].hardness = 2;
			gFieldList[listIndex].physicsMaterial = 2;
			gFieldList[listIndex].isFlatField = true;
			gFieldList[listIndex].scoreMultiplier = 2.5f;
			gFieldList[listIndex].androidScoreBoardName = "LEADERBOARD_ID_10";
			gFieldList[listIndex].androidScoreBoardNameQuickMatch = "LEADERBOARD_ID_10_QUICK";
			// Reads the same "field10" key that fieldBought(9) writes, so a purchase made in an
			// earlier run unlocks the 11x11 cup here.
			if(JalderenPlayerPrefs.GetInt(gFieldList[listIndex].productName, 0) == 0) {
				gFieldList[listIndex].isLocked = true;
			} else {
				gFieldList[listIndex].isLocked = false;
			}
		}
	}
}
