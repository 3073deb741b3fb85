/*
 * Base class for the touch-screen and keyboard input controllers. Each selected frame, a
 * subclass's Update records new touches, rebuilds the list of UI objects under every touch, and
 * checks whether any of them is the press-ball button. The results go into a UserInputs object
 * that the subclass creates in Start, and every method here that uses userInputs assumes Start has
 * run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RensaVex {
	public abstract class InputController : MonoBehaviour {

		protected UserInputs userInputs;
		/// <summary>
		/// UI raycast hits for all current touches. controlInputMobile replaces this list each
		/// frame, and controlPressBall and the subclasses' drag handling read it.
		/// </summary>
		protected List<RaycastResult> hits = new List<RaycastResult> ();
		/// <summary>
		/// Last known position for each fingerId. Only fingers 0 to 2 are tracked; any other finger
		/// always gets a zero delta.
		/// </summary>
		private Vector2[] previousTouchPositions = new Vector2[3];

		public Image jumpButtonBackground;
		public Image nitroButtonBackground;
		public Image pressKickButton;
		public Sprite spritePressButtonPressed;
		public Sprite spritePressButtonNormal;
		public Sprite spritePressButtonDisabled;
		public bool isPressButtonActive;

		public EInputControllerType inputControllerType;

		public bool selectedController;
		public bool isPressBallPressed;
		private bool playerHasTheBall;

		public void setSelected(bool selected){
			selectedController = selected;
		}

		public EInputControllerType getInputControllerType(){
			return inputControllerType;
		}

		public void setJumpButtonLoader(Sprite sprite){
			jumpButtonBackground.sprite = sprite;
		}
		public void setNitroButtonLoader(Sprite sprite){
			nitroButtonBackground.sprite = sprite;
		}


		public void resetController(){
			
		}

		/// <summary>
		/// Stores the ball flag for controlPressBall and shows the disabled sprite while the player
		/// has the ball. In both cases it clears any pending press-ball request.
		/// </summary>
		public void setPressShootButtons(bool playerHasTheBall){
			this.playerHasTheBall = playerHasTheBall;
			if (!playerHasTheBall) {
				pressKickButton.sprite = spritePressButtonNormal;
			} else {
				pressKickButton.sprite = spritePressButtonDisabled;
			}
			userInputs.isToPressBall = false;

		}


		/// <summary>
		/// Records where each finger first touched; it runs before controlInputMobile in Update, so
		/// a touch's first delta is zero.
		/// </summary>
		protected void mobileInputAdjuster(){

			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches){
					if(touch.phase == TouchPhase.Began && previousTouchPositions.Length > touch.fingerId){
						previousTouchPositions[touch.fingerId] = touch.position;
					}
				}
			}
		}

		protected void controlInputMobile(){
			hits = new List<RaycastResult> ();

			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches){
					// Delta from the last stored position. A touch that began this frame was just
					// stored by the adjuster, so its delta is zero.
					Vector2 deltaPosition = previousTouchPositions.Length > touch.fingerId ? touch.position - previousTouchPositions[touch.fingerId] : Vector2.zero;
					if(previousTouchPositions.Length > touch.fingerId){

						previousTouchPositions[touch.fingerId] = touch.position;
					}

					if (userInputs != null) {
						// This is written once per touch, so with several fingers the last touch
						// in Input.touches decides the value.
						userInputs.deltaTouchPosition = deltaPosition;

					}

					hits.AddRange (findRaycastObjects (touch.position));	

				}


			}


		}

		private List<RaycastResult> findRaycastObjects(Vector3 screenPosition){
			PointerEventData pointerData = new PointerEventData(EventSystem.current);

			pointerData.position = screenPosition;

			List<RaycastResult> results = new List<RaycastResult>();

			EventSystem.current.RaycastAll(pointerData, results);
			return results;
		}

		/// <summary>
		/// Edge-detects the press-ball button. The sprite changes only when the pressed state
		/// changes, so on an unchanged frame the sprite chosen by setPressShootButtons stays.
		/// </summary>
		protected  void controlPressBall(){
			if (!isPressButtonActive) {
				showPressButton ();
			}

			bool pressBallIsNowPressed = false;

			// While the player has the ball, the button counts as not pressed, whatever the
			// touches hit.
			if (playerHasTheBall) {
				isPressBallPressed = false;

			} else {
				foreach (RaycastResult raycastResult in hits) {
					if (raycastResult.gameObject.name.Equals ("btpr")) {
						pressBallIsNowPressed = true;
						break;
					}
				}
			}

			if (pressBallIsNowPressed && !isPressBallPressed) {
				pressKickButton.sprite = spritePressButtonPressed;
			} else if (!pressBallIsNowPressed && isPressBallPressed) {
				
				pressKickButton.sprite = spritePressButtonNormal;
			}

			isPressBallPressed = pressBallIsNowPressed;

		}

		protected void hidePressButton(){
			isPressButtonActive = false;
			pressKickButton.gameObject.SetActive (false);
		}

		protected void showPressButton(){
			isPressButtonActive = true;
			pressKickButton.gameObject.SetActive (true);
		}

	}
}
