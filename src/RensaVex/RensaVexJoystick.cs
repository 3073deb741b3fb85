/*
 * Works as an on-screen joystick: dragging moves the paddle to the pointer, and direction is kept
 * as the paddle's offset from the background position captured in Start. Ending a drag or calling
 * resetPaddleToCenter snaps the paddle back, making direction zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RensaVex{
	public class RensaVexJoystick:MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
		
		public Vector3 direction;
		
		public Image paddle;
		public Image backGround;
		
		public Vector3 paddleCenter;
		
		private bool isDragging;
		// Use this for initialization
		void Start () {
			paddleCenter = backGround.rectTransform.position;
			isDragging = false;
		}
		
		public void OnBeginDrag(PointerEventData eventData){
			calculateDirection ();
		}
		
		public void OnDrag(PointerEventData eventData){
			paddle.rectTransform.position = eventData.position;
			calculateDirection ();
		}
		
		public void OnEndDrag(PointerEventData eventData){
			
			paddle.rectTransform.position=paddleCenter;
			calculateDirection ();
		}
		
		void calculateDirection(){
			// The offset is neither normalized nor clamped, so it grows with how far the pointer
			// is dragged, in screen units.
			direction = paddle.rectTransform.position - paddleCenter;

		}
		
		public void resetPaddleToCenter(){
			paddle.rectTransform.position=paddleCenter;
			calculateDirection ();
		}
		
	}
}
