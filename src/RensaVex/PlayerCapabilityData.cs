namespace RensaVex{
	/// <summary>
	/// One car of the catalogue with its current stats and their bounds. A value type:
	/// PlayerCapabilityDataManager fills the slots of a new array in place.
	/// </summary>
	public struct PlayerCapabilityData{
		public int id;
		public string name;
		public string productName;
		public string playerPosition;
		public int playerPower;

		public int speed;
		public int speedMIN;
		public int speedMAX;
		public int ballMagnetForceAndEndurance;
		public int ballMagnetForceAndEnduranceMIN;
		public int ballMagnetForceAndEnduranceMAX;
		public int shootKickPowerAndAccuraccy;
		public int shootKickPowerAndAccuraccyMIN;
		public int shootKickPowerAndAccuraccyMAX;
		public int nitroJumpSpeedAndRecharger;
		public int nitroJumpSpeedAndRechargerMIN;
		public int nitroJumpSpeedAndRechargerMAX;

		public bool isLocked;
		public bool isInCoins;
		public int coinPrice;
		public string inAppKey;
		public int weight;
		public bool hasIceWheels;
		public bool hasSandWheels;
	}
}
