using UnityEngine;

namespace RensaVex{
	/// <summary>
	/// One of the on-screen controllers that turn touches or keys into UserInputs.
	/// </summary>
	public interface IInputController{
		UserInputs getUserInputs();
		EInputControllerType getInputControllerType();
		void setSelected(bool isSelected);
		void setJumpButtonLoader(Sprite sprite);
		void setNitroButtonLoader(Sprite sprite);
		void setPressShootButtons(bool isBallMine);
		void resetController();
	}
}
