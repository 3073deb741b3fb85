namespace RensaVex{
	/// <summary>
	/// The part of a car that takes the user's inputs while it is the selected car.
	/// </summary>
	public interface IPlayerInputController{
		void setInput(UserInputs userInputs);
	}
}
