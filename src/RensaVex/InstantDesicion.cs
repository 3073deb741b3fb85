namespace RensaVex{
	/// <summary>
	/// NONE must stay 0: the decision field is never initialised and relies on the default.
	/// </summary>
	public enum InstantDesicion{
		NONE = 0,
		SHOOT,
		ASSIST,
		GOTOFORMATION
	}
}
