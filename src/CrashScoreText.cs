/*
 * Floats a score label upward at 100 units per second while its alpha falls by 2 per second, then
 * destroys the object two seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrashScoreText : MonoBehaviour 
{
	public Text textCrashScore;
	
	private float startTime;
	
	private Vector3 localPos;
	
	// Use this for initialization
	void Start () 
	{
		startTime = Time.time;
		localPos = GetComponent<RectTransform>().localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		localPos.y += 100f*Time.deltaTime;
		GetComponent<RectTransform>().localPosition = localPos;
		
		Color textColor = textCrashScore.color;
		// From an opaque start the text is invisible after about half a second.
		textColor.a -= 2f*Time.deltaTime;
		textCrashScore.color = textColor;
		
		if(Time.time - startTime > 2f) {
			Destroy(this.gameObject);
		}
	}
}
