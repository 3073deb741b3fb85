/*
 * Holds the per-player state that team logic reads and writes: team, role, index, formation
 * position, play flag, instant decision, ball-assist flags, capabilities and selection. Most
 * members are plain accessors over fields. The selection methods forward to a
 * `PlayerSelectedIndicator`, so that reference must be assigned before any of them is called. A
 * random value that stays fixed for one second gives steady decisions from frame to frame.
 */
using UnityEngine;
using System;
using RensaVex;

namespace RensaVex{
public class Player : MonoBehaviour{

	protected Team	myTeam;
	protected EPlayerRole playerRole;

	protected Vector3 startPosition;
	protected Quaternion startRotation;

	public bool isSelected;
	public int ballScreenOutLeftRight;

	#region SHOOT
	protected bool isToShoot;
	protected bool isSuperShoot;
	/// <summary>
	/// Shoot-related fields are only declared here, so this class itself never reads or writes
	/// them.
	/// </summary>
	protected float setIsToShoot;
	protected float randomShootAngleDecreaser;
	protected float randomShootAngleDecreasedime;
	protected float lastKickTime;
	protected float shootDistancePercentage;
	protected float shootDistancePercentageChangeTime;
	#endregion

	protected int playerIndex;

	protected Vector3 formationPosition;
	public bool isToPlay;
	protected float startIsToPlayTime;
	bool isBallAssistedToMe;
	float ballAssistedTime;
	protected float instantDecisionTime;
	protected InstantDesicion instantDecision;
	public Transform playerShadow;
	protected float	latestNotStuckTime;
	public bool isStuck;
	protected float isStuckStartTime;
	/// <summary>
	/// This is the teammate to assist. It is stored as given, and null means none.
	/// </summary>
	IPlayer iPlayerToAssist;

	public PlayerCapabilityCoefficients playerCapabilityCoefficients;

	public PlayerSelectedIndicator playerSelectedIndicator;

	/// <summary>
	/// These two fields cache the one-second random value and the time it was drawn.
	/// </summary>
	float randomValueForOneSecondTime;
	float randomValueForOneSecond;

	float lastIsToShootCheckedTime;
	protected float resetTime;

	public bool getIsToPlay(){
		return isToPlay;
	}

	/// <summary>
	/// Draws a new value in [0,1] only when more than one second has passed since the last draw,
	/// and otherwise returns the cached value. Both fields start at 0, so a call at Time.time 0.5
	/// returns 0. A call at 1.2 draws a fresh value and stamps 1.2, and calls up to 2.2 return that
	/// same value.
	/// </summary>
	public float getRandomValueForOneSecond() {
		if(Time.time - randomValueForOneSecondTime > 1){
			randomValueForOneSecond = UnityEngine.Random.value;
			randomValueForOneSecondTime = Time.time;
		}
		return randomValueForOneSecond;
	}

	public float getLastIsToShootCheckedTime(){
		return lastIsToShootCheckedTime;
	}

	public void setLastIsToShootCheckedTime(float checkedTime){
		lastIsToShootCheckedTime = checkedTime;
	}

	public int getPlayerIndex(){
		return playerIndex;
	}

	public void setPlayerIndex(int playerIndex){
		this.playerIndex = playerIndex;
	}

	public Transform getTransform(){
		return transform;
	}

	public void setFormationPosition(Vector3 formationPosition){
		this.formationPosition = formationPosition;
	}

	public Vector3 getFormationPosition(){
		return formationPosition;
	}

	public void setPotentialBallAssistedToMe(bool isAssisted){
	}
	public bool getPotentialBallAssistedToMe(){
		return false;
	}

	public bool isSelectedPlayer(){
		return isSelected;
	}

	public void setSelectedPlayer(bool isSelectedPlayer){
		isSelected = isSelectedPlayer;
	}

	/// <summary>
	/// The target is set before the indicator is shown so that its first LateUpdate follows this
	/// player. The material reset must come after showing, because the indicator ignores material
	/// changes while it is inactive.
	/// </summary>
	public void showSelectedPlayerIndicator(bool isToShow){
		if(isToShow){
			playerSelectedIndicator.setPlayerToIndicate(GetComponent<IPlayer>());
		}
		playerSelectedIndicator.showSelectedPlayerIndicator(isToShow);
		playerSelectedIndicator.setSelectedIndicatorMaterial(false);
	}

	public void showDirectionIndicator(bool isToShow){
		playerSelectedIndicator.showDirectionIndicator(isToShow);
	}

	public void setSelectedIndicatorMaterial(bool isToCatchTheBall){
		playerSelectedIndicator.setSelectedIndicatorMaterial(isToCatchTheBall);
	}

	public void setIsToWatchPlayerHasTheBall(bool isToWatch){
	}

	public void setTeamSelectedPlayer(IPlayer player){
	}

	public float getBallChaseDirectionSetTime(){
		return 0f;
	}

	public int getChaseDirection(){
		return 0;
	}

	public void setBallChaseDirectionSetTime(float time){
	}

	public void setChaseDirection(float direction){
	}

	/// <summary>
	/// These assist flag and time fields are plain storage. The ball magnet reads the flag and
	/// clears it once an assisted ball is caught.
	/// </summary>
	public void setBallAssistedToMe(bool isAssisted){
		isBallAssistedToMe = isAssisted;
	}
	public bool getBallAssistedToMe(){
		return isBallAssistedToMe;
	}
	public void setBallAssistedTime(float assistTime){
		ballAssistedTime = assistTime;
	}

	public float getBallAssistedTime(){
		return ballAssistedTime;
	}

	public void setPlayerRole(EPlayerRole playerRole){
		this.playerRole = playerRole;
	}
	public EPlayerRole getPlayerRole(){
		return playerRole;
	}

	/// <summary>
	/// Stamps the start time of play along with the flag. `stopToPlay` clears only the flag.
	/// </summary>
	public void startToPlay(){
		isToPlay = true;
		startIsToPlayTime = Time.time;
	}

	public void stopToPlay(){
		isToPlay = false;
	}

	public Team getTeam(){
		return myTeam;
	}

	public float getInstantDecisionTime(){
		return instantDecisionTime;
	}

	public InstantDesicion getInstantDecision(){
		return instantDecision;
	}

	public void setInstantDecisionTime(float desicionTime){
		this.instantDecisionTime = desicionTime;
	}

	public void setInstantDecision(InstantDesicion instantDesicion){
		this.instantDecision = instantDesicion;
	}

	/// <summary>
	/// Shots and passes go along the body's facing.
	/// </summary>
	public Vector3 getShootForwardDirection(){
		return transform.forward;
	}

	public IPlayer getIPlayerToAssist(){
		return iPlayerToAssist;
	}

	public void setIPlayerToAssist(IPlayer playerToAssist){
		this.iPlayerToAssist = playerToAssist;
	}

	public PlayerCapabilityCoefficients getCapabilites(){
		return playerCapabilityCoefficients;
	}

	public void setCapabilites(PlayerCapabilityCoefficients playerCapabilityCoefficients){
		this.playerCapabilityCoefficients =  playerCapabilityCoefficients;
	}
}
}
