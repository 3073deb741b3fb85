/*
 * Holds a player's tuning values for speed, shot and kick strength, ball control, nitro and jump,
 * and builds them from capability data. Both factories multiply ratings by 0.01 and interpolate
 * between this class's static bounds. The team-power factory first picks each rating between the
 * data's MIN and MAX in proportion to team power over FootballTeam.MAX_TEAM_POWER, then scales
 * speed by the selected field's size and weakens many values when hardness is 1. The player-ref
 * factory uses the data's single ratings directly and turns on every ability. The bounds are
 * public and writable, so changing them shifts every later result.
 */
using UnityEngine;

namespace RensaVex {

	public class PlayerCapabilityCoefficients {
		
		//MIN-MAX DEGERLERI
		////////////////////////////////
		public static float SPEED_MIN = 10f;
		/// <summary>
		/// A fraction of 0 yields MIN and 1 yields MAX. Recharge times are the exception: they run
		/// from MAX down to MIN as the fraction rises.
		/// </summary>
		public static float SPEED_MAX = 110f;

		public static float BALL_FORCE_MIN = 900f;
		public static float BALL_FORCE_MAX = 1600f;

		public static float ENDURANCE_MIN = 0.1f;
		public static float ENDURANCE_MAX = 1f;

		public static float SHOOT_FORCE_MIN = 0.1f;
		public static float SHOOT_FORCE_MAX = 1f;

		public static float KICK_FORCE_MIN = 0.1f;
		public static float KICK_FORCE_MAX = 1f;

		public static float SHOOT_PASS_ACCURACY_MIN = 0.1f;
		public static float SHOOT_PASS_ACCURACY_MAX = 0.95f;
		
		public static float NITRO_SPEED_MIN = 20f;
		public static float NITRO_SPEED_MAX = 40f;
		
		public static float JUMP_SPEED_MIN = 20f;
		public static float JUMP_SPEED_MAX = 40f;

		public static float NITRO_RECHARGE_MIN = 5f;
		public static float NITRO_RECHARGE_MAX = 35f;

		public static float JUMP_RECHARGE_MIN = 5f;
		public static float JUMP_RECHARGE_MAX = 35f;

		public static float MAX_SHOOT_PASS_ANGLE = 45;
		public static float MAX_PASS_ANGLE = 30;


		//Degerler
		/////////////////////////////////////////////////

		//Kendi yetenekleri

		public float shootAccuraccy = 0.1f;
		/// <summary>
		/// Both factories overwrite every instance field except onumdekiNoktaDistance, which keeps
		/// its 4.3 default.
		/// </summary>
		public float shootPassAccuracyAngle = 4;
		public float shootPower = 0.8f;
		public float kickPower = 0.3f;
		public float kickDistance = 2.5f;
		public float maxPlayerSpeed = 40f;

		////////////////////////////////////////////////////////

		//Top kapacitesi
		public bool isBallMagnetAvailable = true;
		public float ballMagnetDistance = 2.5f;
		public float ballForce = 1500f;
		public float endurance = 0.5f;


		//////////////////////////////////////////////////////

		//Diğerleri

		public float nitroSpeed = 40f;
		public float jumpSpeed = 20f;
		public float nitroFillTimeDelta = 15f;
		public float jumpFillTimeDelta = 15f;

		public float kickReactionTimeDelta;
		public float onumdekiNoktaDistance = 4.3f;
		public bool canTurnTheBallAround;
		public bool ballIsFixableToOnumdekiNokta;
		public bool isNitroAvailable;
		public bool isJumpAvailable;
		public bool isKickLighterForBeginnersCup;


		//TAKIM SEVIYESINE GORE OZELLIKLER
		public static PlayerCapabilityCoefficients initializePlayerCapabilityCoefficientsWithTeamPower(int intTeamPower, PlayerCapabilityData playerCapabilityData, Field field) {
			
			//IKINCI HATAYI ESIT ZORLUKTA DUSURUYORUM
			if(field.hardness == 1) {
				// Hardness 1 divides power by 5 with a floor of 1. Examples: 40 becomes 8, and 3
				// becomes 1 because 0.6 is raised to the floor.
				intTeamPower = (int) Mathf.Max(1, intTeamPower/5f); 
			}
				
			
			// Caps power at MAX_TEAM_POWER. There is no lower clamp, so a negative power gives a
			// negative coefficient.
			float teamPower = Mathf.Min(intTeamPower, FootballTeam.MAX_TEAM_POWER);
			
			// Half of MAX_TEAM_POWER gives 0.5, which picks each rating halfway between its data
			// MIN and MAX.
			float difficultyCoefficient = Mathf.Min(1, teamPower/FootballTeam.MAX_TEAM_POWER);
			
			PlayerCapabilityCoefficients ans = new PlayerCapabilityCoefficients();
			//Stad
			ans.isBallMagnetAvailable = field.isMagnetAvailable;
			
			//Ortak parametreler
			ans.canTurnTheBallAround = false;
			ans.ballIsFixableToOnumdekiNokta = false;
			// Hardness 1 turns nitro and jump off and sets isKickLighterForBeginnersCup.
			ans.isNitroAvailable = field.hardness == 1 ? false : true;
			ans.isJumpAvailable = field.hardness == 1 ? false : true;
			ans.isKickLighterForBeginnersCup = field.hardness == 1 ? true : false;
			

			//Hız parametresi
			float hiz = 0.01f * (playerCapabilityData.speedMIN + (playerCapabilityData.speedMAX - playerCapabilityData.speedMIN) * difficultyCoefficient);
			ans.maxPlayerSpeed = SPEED_MIN + (SPEED_MAX - SPEED_MIN) * hiz;
			//Stad büyüklüğünü speede etkilemeli, her stadda ki kale uzaktan aynı olduğu için başarıyı kolaylaştırıyor.	
			ans.maxPlayerSpeed *= 1 + RensaVexGameGlobals.getInstance().selectedField.size * 0.03f;
			

			//İlk 2 kupayı daha kolay kazanmak için speedi düşürüyorum
			if(field.hardness == 1) {
				// Applied after the size scaling, so 69 becomes 27.6.
				ans.maxPlayerSpeed *= 0.4f;
			}
			
			//Nitro ve Jump parametresi
			float jumpNitro = 0.01f * (playerCapabilityData.nitroJumpSpeedAndRechargerMIN + (playerCapabilityData.nitroJumpSpeedAndRechargerMAX - playerCapabilityData.nitroJumpSpeedAndRechargerMIN) * difficultyCoefficient);
			// nitroSpeed and jumpSpeed both run from 20 to 40 with the same fraction.
			ans.nitroSpeed = NITRO_SPEED_MIN + (NITRO_SPEED_MAX - NITRO_SPEED_MIN) * jumpNitro;
			ans.jumpSpeed = JUMP_SPEED_MIN + (JUMP_SPEED_MAX - JUMP_SPEED_MIN) * jumpNitro;

			// The fill time falls as jumpNitro rises: 0 gives 35, 0.5 gives 20, and 1 gives 5.
			// With the current bounds, the jump fill time comes out equal to the nitro fill time.
			ans.nitroFillTimeDelta = NITRO_RECHARGE_MAX - (NITRO_RECHARGE_MAX - NITRO_RECHARGE_MIN) * jumpNitro;
			ans.jumpFillTimeDelta = NITRO_RECHARGE_MAX - (NITRO_RECHARGE_MAX - JUMP_RECHARGE_MIN) * jumpNitro ;


			//Şut - Pas - Kick kuvveti ve Roketatarlık parametresi
			float shootKickPower = 0.01f * (playerCapabilityData.shootKickPowerAndAccuraccyMIN + (playerCapabilityData.shootKickPowerAndAccuraccyMAX - playerCapabilityData.shootKickPowerAndAccuraccyMIN) * difficultyCoefficient);
			// Accuracy runs from 0.1 to 0.95. Hardness 1 then quarters it, so 0.5 becomes 0.125.
			ans.shootAccuraccy =  SHOOT_PASS_ACCURACY_MIN + (SHOOT_PASS_ACCURACY_MAX - SHOOT_PASS_ACCURACY_MIN) * shootKickPower;
			
			//Kolayda şut için roketait
			if(field.hardness == 1) {
				ans.shootAccuraccy *= 0.25f;
			}

			// The angle shrinks from 10 at zero power to 3 at full power.
			ans.shootPassAccuracyAngle = 10 - 7 * shootKickPower;
			ans.shootPower = SHOOT_FORCE_MIN + (SHOOT_FORCE_MAX - SHOOT_FORCE_MIN) * shootKickPower;

			//Kolay Stad Şut Gücü dipte
			if(field.hardness == 1) {
				// Applied after interpolation, so 0.8 becomes 0.4.
				ans.shootPower *= 0.5f;
			}
			


			ans.kickPower = KICK_FORCE_MIN + (KICK_FORCE_MAX - KICK_FORCE_MIN) * shootKickPower;
			ans.kickDistance = 2.5f + 2 * shootKickPower;
			// Kick distance runs from 2.5 to 4.5 and reaction time from 3.5 down to 0.3 as
			// shootKickPower goes from 0 to 1.
			ans.kickReactionTimeDelta = 3.5f - 3.2f * shootKickPower;
			
			//Topun Gücü - Getirme Mesafesi - Defans Yardımı Gücü ve Dayanıklılık parametresi	
			float defansPohpoh = 0.01f * (playerCapabilityData.ballMagnetForceAndEnduranceMIN + (playerCapabilityData.ballMagnetForceAndEnduranceMAX - playerCapabilityData.ballMagnetForceAndEnduranceMIN) * difficultyCoefficient);
			ans.ballForce = BALL_FORCE_MIN + (BALL_FORCE_MAX - BALL_FORCE_MIN) * defansPohpoh;
			//Kolay Stad Top Gücü dipte
			if(field.hardness == 1) {
				// Example: 1250 becomes 312.5.
				ans.ballForce *= 0.25f;
			}


			// The bracket adds MIN to (MAX - MIN), which equals SHOOT_PASS_ACCURACY_MAX = 0.95. So
			// the distance is 1.5 + 1.425 * defansPohpoh: 1.5 at 0 and 2.925 at 1.
			ans.ballMagnetDistance = 1.5f + 1.5f * (SHOOT_PASS_ACCURACY_MIN + (SHOOT_PASS_ACCURACY_MAX - SHOOT_PASS_ACCURACY_MIN)) * defansPohpoh;
			ans.endurance = ENDURANCE_MIN + (ENDURANCE_MAX - ENDURANCE_MIN) * defansPohpoh;


			return ans;
		}

		/// <summary>
		/// Builds values from one player's own ratings, with no team-power blend, no field-size or
		/// hardness scaling, and every ability on. Only the magnet comes from the field.
		/// </summary>
		public static PlayerCapabilityCoefficients initializePlayerCapabilityCoefficientsWithPlayerRef(PlayerCapabilityData playerCapabilityData, Field field) {
						
			PlayerCapabilityCoefficients ans = new PlayerCapabilityCoefficients();
			//Stad
			ans.isBallMagnetAvailable = field.isMagnetAvailable;
			
			//Ortak parametreler
			ans.canTurnTheBallAround = false;
			ans.ballIsFixableToOnumdekiNokta = false;
			ans.isNitroAvailable = true;
			ans.isJumpAvailable = true;
			ans.isKickLighterForBeginnersCup = false;
			
			
			//Hız parametresi
			float hiz = 0.01f * playerCapabilityData.speed;
			// Example: speed 70 gives hiz 0.7, so maxPlayerSpeed = 10 + 100 * 0.7 = 80.
			ans.maxPlayerSpeed = SPEED_MIN + (SPEED_MAX - SPEED_MIN) * hiz;
			
			
			
			//Şut - Pas - Kick kuvveti ve Roketatarlık parametresi
			float shootKickPower = 0.01f * playerCapabilityData.shootKickPowerAndAccuraccy;
			ans.shootAccuraccy =  SHOOT_PASS_ACCURACY_MIN + (SHOOT_PASS_ACCURACY_MAX - SHOOT_PASS_ACCURACY_MIN) * shootKickPower;
			ans.shootPassAccuracyAngle = 10 - 7 * shootKickPower;
			ans.shootPower = SHOOT_FORCE_MIN + (SHOOT_FORCE_MAX - SHOOT_FORCE_MIN) * shootKickPower;
			ans.kickPower = KICK_FORCE_MIN + (KICK_FORCE_MAX - KICK_FORCE_MIN) * shootKickPower;
			ans.kickDistance = 2.5f + 2 * shootKickPower;
			ans.kickReactionTimeDelta =  3.5f  - 3.2f * shootKickPower;
			
			//Topun Gücü - Getirme Mesafesi - Defans Yardımı Gücü ve Dayanıklılık parametresi	
			float defansPohpoh = 0.01f * playerCapabilityData.ballMagnetForceAndEndurance;
			ans.ballForce = BALL_FORCE_MIN + (BALL_FORCE_MAX - BALL_FORCE_MIN) * defansPohpoh;


			ans.ballMagnetDistance = 1.5f + 1.5f * (SHOOT_PASS_ACCURACY_MIN + (SHOOT_PASS_ACCURACY_MAX - SHOOT_PASS_ACCURACY_MIN)) * defansPohpoh;
			ans.endurance = ENDURANCE_MIN + (ENDURANCE_MAX - ENDURANCE_MIN) * defansPohpoh;
						
			
			//Nitro ve Jump parametresi
			float jumpNitro = 0.01f * playerCapabilityData.nitroJumpSpeedAndRecharger;
			ans.nitroSpeed = NITRO_SPEED_MIN + (NITRO_SPEED_MAX - NITRO_SPEED_MIN) * jumpNitro;
			ans.jumpSpeed = JUMP_SPEED_MIN + (JUMP_SPEED_MAX - JUMP_SPEED_MIN) * jumpNitro;

			ans.nitroFillTimeDelta = NITRO_RECHARGE_MAX - (NITRO_RECHARGE_MAX - NITRO_RECHARGE_MIN) * jumpNitro;
			ans.jumpFillTimeDelta = NITRO_RECHARGE_MAX - (NITRO_RECHARGE_MAX - JUMP_RECHARGE_MIN) * jumpNitro ;
			
			return ans;
		}
		
		
	}

}
