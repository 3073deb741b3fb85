/*
 * Works as a vertical gas slider: dragging moves the paddle only along y, to the pointer's height,
 * and direction holds its offset from the background position captured in Start. Ending a drag
 * leaves the paddle where it was.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RensaVexGasSlider:MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

	public Vector3 direction;

	public Image paddle;
	public Image backGround;

	public Vector3 paddleCenter;

	// Use this for initialization
	void Start () {
		paddleCenter = backGround.rectTransform.position;
		calculateDirection ();
	}

	public void OnBeginDrag(PointerEventData eventData){
		calculateDirection ();
	}

	public void OnDrag(PointerEventData eventData){
		paddle.rectTransform.position = new Vector3(paddle.rectTransform.position.x, eventData.position.y, 0);
		calculateDirection ();
	}

	public void OnEndDrag(PointerEventData eventData){
	}

	void calculateDirection(){
		direction = paddle.rectTransform.position - paddleCenter;
		// y is scaled by 2 / background height; with a height of 200, a paddle 50 above the centre
		// gives 0.5 and one at the top edge gives 1.
		direction.y = 2 * (direction.y / backGround.rectTransform.rect.height);
	}

	public void resetPaddleToForward(){
		paddle.rectTransform.position = new Vector3 (paddle.rectTransform.position.x, 0, 0);
		calculateDirection();
	}

}
