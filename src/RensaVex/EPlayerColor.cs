namespace RensaVex{
	/// <summary>
	/// Seven colours; 1 + the value is the suffix of the car texture that shows it.
	/// </summary>
	public enum EPlayerColor{
		RED,
		BLUE,
		GREEN,
		YELLOW,
		ORANGE,
		PURPLE,
		WHITE
	}
}
