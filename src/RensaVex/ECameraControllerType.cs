/*
 * Names the four camera kinds an ICameraController reports as its type.
 */
namespace RensaVex{
	public enum ECameraControllerType{
		SMOOTH_FOLLOW,
		SIDE_VIEW,
		REPLAY,
		DRIVER_VIEW
	}
}
