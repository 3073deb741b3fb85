/*
 * Holds the current match choices (teams, field, game type, round) together with coin and setting
 * values that are kept in JalderenPlayerPrefs. The first call to getInstance builds the instance
 * and reads every saved value. Each later change through a setter or a switch method writes the
 * new value straight back. Flags are saved as 1 for true and 0 for false.
 */
using UnityEngine;

namespace RensaVex
{
	/// <summary>
	/// Lazily created process-wide singleton holding match selections and settings persisted
	/// through JalderenPlayerPrefs.
	/// </summary>
	public class RensaVexGameGlobals {

	/// <summary>
	/// This field is public, so assigning it directly skips the initPrefs load that getInstance
	/// performs.
	/// </summary>
	public static RensaVexGameGlobals gameGlobals;

    public bool levelLoaded;
	public bool isRearViewEnabled;
	public bool isAutoChangeCarEnabled = false;

	public FootballTeam selectedMyFootballTeam;
	public FootballTeam selectedOppFootballTeam;
	public Field selectedField;
	public EGameType selectedGameType;
	public int gameRound = 1;

	public static string androidKey = "YOUR_ANDROID_LICENSE_KEY";

	private int gTotalCoins;
	private bool cashDoublerProductPurchased;
	private bool removeAddProductPurchased;
	private bool restoredPreviousTransactions;

	public bool isReplayEnabled = true;
	public bool isAnimatedCrowdEnabled = true;

	public string previousScene;

	/// <summary>
	/// Creates the instance and loads prefs only while gameGlobals is null; every later call
	/// returns the same object.
	/// </summary>
	public static RensaVexGameGlobals getInstance()
	{
		if(gameGlobals == null)
		{
			gameGlobals = new RensaVexGameGlobals();
			gameGlobals.initPrefs();
		}

		return gameGlobals;
	}

	public int getTotalCoins()
	{
		return gTotalCoins;
	}

	/// <summary>
	/// These values replace the field initializers above. A stored flag counts as true only when it
	/// equals 1. When a key is missing, the default is used: "isReplayEnabled" then reads 1 and
	/// comes back true.
	/// </summary>
	void initPrefs()
	{
		// When no coin total has been saved yet, the player starts with 20000.
		gTotalCoins = JalderenPlayerPrefs.GetInt("gTotalCoins", 20000);
		cashDoublerProductPurchased = JalderenPlayerPrefs.GetInt("cashDoubler",0) == 1? true : false;
		removeAddProductPurchased = JalderenPlayerPrefs.GetInt("removeAdd",0) == 1? true : false;
		restoredPreviousTransactions = JalderenPlayerPrefs.GetInt("restoredPrevious",0) == 1? true : false;
		isReplayEnabled = JalderenPlayerPrefs.GetInt("isReplayEnabled",1) == 1? true : false;
		isAnimatedCrowdEnabled = JalderenPlayerPrefs.GetInt("isAnimatedCrowdEnabled",1) == 1? true : false;
		isRearViewEnabled = JalderenPlayerPrefs.GetInt("isRearViewEnabled",0) == 1? true : false;
		isAutoChangeCarEnabled = JalderenPlayerPrefs.GetInt("isAutoChangeCarEnabled",0) == 1? true : false;
	}

	/// <summary>
	/// No range check is made: subtracting 500 from 300 stores -200.
	/// </summary>
	public void subtractCoinsFromTotalCoins(int coins)
	{
		gTotalCoins -= coins;
		JalderenPlayerPrefs.SetInt("gTotalCoins",gTotalCoins);
	}

	public void addCoinsToTotalCoins(int coins)
	{
		gTotalCoins += coins;
		JalderenPlayerPrefs.SetInt("gTotalCoins",gTotalCoins);
	}

	/// <summary>
	/// Each purchase setter updates memory and saves 1 or 0 right away.
	/// </summary>
	public void setCashDoublerProductPurchased(bool val)
	{
		cashDoublerProductPurchased = val;
		if(val)
			JalderenPlayerPrefs.SetInt("cashDoubler",1);
		else
			JalderenPlayerPrefs.SetInt("cashDoubler",0);
	}

	public void setRemoveAddProductPurchased(bool val)
	{
		removeAddProductPurchased = val;
		if(val)
			JalderenPlayerPrefs.SetInt("removeAdd",1);
		else
			JalderenPlayerPrefs.SetInt("removeAdd",0);

	}

	public void setRestoredPreviousTransactions(bool val)
	{
		restoredPreviousTransactions = val;
		if(val)
			JalderenPlayerPrefs.SetInt("restoredPrevious",1);
		else
			JalderenPlayerPrefs.SetInt("restoredPrevious",0);
	}

	public bool getCashDoublerProductPurchased()
	{
		return cashDoublerProductPurchased;
	}
	
	public bool getRemoveAddProductPurchased()
	{
		return removeAddProductPurchased;
	}

	public bool getRestoredPreviousTransactions()
	{
		return restoredPreviousTransactions;
	}

	/// <summary>
	/// Each switch method flips its flag and saves the new value. Writing the public field directly
	/// changes only the value in memory.
	/// </summary>
	public void switchIsReplayEnabled()
	{
		isReplayEnabled = !isReplayEnabled;
		if(isReplayEnabled)
			JalderenPlayerPrefs.SetInt("isReplayEnabled",1);
		else
			JalderenPlayerPrefs.SetInt("isReplayEnabled",0);
	}

	public void switchIsAnimatedCrowdEnabled()
	{
		isAnimatedCrowdEnabled = !isAnimatedCrowdEnabled;
		if(isAnimatedCrowdEnabled)
			JalderenPlayerPrefs.SetInt("isAnimatedCrowdEnabled",1);
		else
			JalderenPlayerPrefs.SetInt("isAnimatedCrowdEnabled",0);
	}

    public void switchIsRearViewEnabled()
    {
        isRearViewEnabled = !isRearViewEnabled;
        if (isRearViewEnabled)
            JalderenPlayerPrefs.SetInt("isRearViewEnabled", 1);
        else
            JalderenPlayerPrefs.SetInt("isRearViewEnabled", 0);
    }

	public void switchIsAutoChangeCarEnabled()
    {
        isAutoChangeCarEnabled = !isAutoChangeCarEnabled;
        if (isAutoChangeCarEnabled)
            JalderenPlayerPrefs.SetInt("isAutoChangeCarEnabled", 1);
        else
            JalderenPlayerPrefs.SetInt("isAutoChangeCarEnabled", 0);
    }
}
}
