using UnityEngine;

namespace RensaVex{
	/// <summary>
	/// Dresses a car in its team's flag and colour.
	/// </summary>
	public interface IPlayerTextureSetter{
		void coverPlayerFlagAndColoredTexture(Texture2D flagTexture, EPlayerColor playerColor);
	}
}
