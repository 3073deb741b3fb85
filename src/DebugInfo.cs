/*
 * Each frame writes the steering wheel's input, angle and pressed state into a text field for
 * on-screen debugging.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugInfo : MonoBehaviour {
	public Text debugText;
	public SteeringWheel steeringWheelController;
	
	// Update is called once per frame
	void Update () {
		debugText.text = "Input value: " + steeringWheelController.GetInput() + " Angle value: " + steeringWheelController.GetAngle() + " Pressed: " + steeringWheelController.isPressed();
	}
}
