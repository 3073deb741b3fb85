/*
 * Declares what team logic, AI and cameras ask of a car: identity and selection, starting and
 * stopping play, movement targets and formation, ball actions, and the AI's decision and pass
 * bookkeeping. Most of it comes as get/set pairs, whose storage each car class supplies.
 */
using UnityEngine;

namespace RensaVex{
	/// <summary>
	/// A car on the pitch as the team, the AI and the cameras see it. Implemented by the car,
	/// EVP and tank players.
	/// </summary>
	public interface IPlayer{
		/// <summary>
		/// PlayerCapabilityData is a struct, so the car receives a copy of its catalogue entry;
		/// later changes to the manager's slot do not reach it.
		/// </summary>
		void initialize(Team myteam, PlayerCapabilityData playerCapabilityData);
		Transform getTransform();
		Team getTeam();
		int getPlayerIndex();
		void setPlayerIndex(int playerIndex);
		bool isSelectedPlayer();
		void setSelectedPlayer(bool isSelectedPlayer);
		void showSelectedPlayerIndicator(bool isToShow);

		void startToPlay();
		void stopToPlay();
		bool getIsToPlay();
		void resetPlayerWithPosition(Vector3 position);

		void setTargetPosition(Vector3 targetPosition);
		Vector3 getTargetPosition();
		Transform getTargetChaserTargetTransform();
		Vector3 getCurrentSpeed();
		Vector3 getShootForwardDirection();
		void setFormationPosition(Vector3 formationPosition);
		Vector3 getFormationPosition();
		void setPlayerRole(EPlayerRole playerRole);
		EPlayerRole getPlayerRole();

		IPlayerBallMagnet getBallMagnet();
		bool isBallInMagnetRange();
		void shootBall(Vector3 shootDirection, float distance, float damp, float heightDamp);
		void kicked(Vector3 kickedPosition, float kickPower);
		void jump();
		void nitro();
		int getNitroRechargeIndex();
		int getJumpRechargeIndex();
		IPlayerInputController getPlayerInputController();

		void setInstantDecision(InstantDesicion desicion);
		InstantDesicion getInstantDecision();
		void setInstantDecisionTime(float desicionTime);
		float getInstantDecisionTime();
		/// <summary>
		/// setIPlayerToAssist names another car, while the AssistedToMe flags and time are kept
		/// about this car itself; real and potential assists each have their own flag.
		/// </summary>
		void setIPlayerToAssist(IPlayer playerToAssist);
		IPlayer getIPlayerToAssist();
		void setBallAssistedToMe(bool isAssisted);
		bool getBallAssistedToMe();
		void setBallAssistedTime(float assistTime);
		float getBallAssistedTime();
		void setPotentialBallAssistedToMe(bool isAssisted);
		bool getPotentialBallAssistedToMe();
		void setIsToWatchPlayerHasTheBall(bool isToWatch);
		void setTeamSelectedPlayer(IPlayer player);
		float getBallChaseDirectionSetTime();
		void setBallChaseDirectionSetTime(float time);
		int getChaseDirection();
		void setChaseDirection(float direction);
		float getRandomValueForOneSecond();
		float getLastIsToShootCheckedTime();
		void setLastIsToShootCheckedTime(float checkedTime);
		PlayerCapabilityCoefficients getCapabilites();
		void setCapabilites(PlayerCapabilityCoefficients playerCapabilityCoefficients);
	}
}
