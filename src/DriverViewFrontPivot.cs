/*
 * Marker component: the driver-view camera finds this component's transform under a car and uses
 * it as the front pivot.
 */
using UnityEngine;

public class DriverViewFrontPivot : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
