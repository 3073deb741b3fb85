namespace RensaVex{
	/// <summary>
	/// One match format of the field catalogue. A value type: RensaVexFieldManager fills the
	/// slots of a new array in place.
	/// </summary>
	public struct Field{
		public int id;
		public string name;
		public string productName;
		public string fieldScene;
		public string sizeText;
		public int fieldSizeForCamera;
		public int playerCount;
		public int halfTime;
		public float size;
		public int hardness;
		public int physicsMaterial;
		public bool isFlatField;
		public bool isMagnetAvailable;
		public bool isLocked;
		public bool isInCoins;
		public int coinPrice;
		public string inAppKey;
		public float scoreMultiplier;
		public string androidScoreBoardName;
		public string androidScoreBoardNameQuickMatch;
	}
}
