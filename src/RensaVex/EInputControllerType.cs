/*
 * Names the five control schemes an IInputController reports as its type.
 */
namespace RensaVex{
	public enum EInputControllerType{
		ACCELERATOR_WITH_GASSLIDER,
		JOYSTICK,
		STEERING_WHEEL,
		ACCELERATOR,
		KEYBOARD
	}
}
