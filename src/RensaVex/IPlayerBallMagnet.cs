namespace RensaVex{
	/// <summary>
	/// The part of a car that pulls in and holds the ball.
	/// </summary>
	public interface IPlayerBallMagnet{
		bool isBallMine();
		void setIsBallMine(bool isBallMine);
		float getBallMineStartTime();
	}
}
