/*
 * Names the three game kinds: quick match, championship and multiplayer.
 */
namespace RensaVex{
	public enum EGameType{
		QUICKMATCH,
		CHAMPIONSHIP,
		MULTIPLAYER
	}
}
