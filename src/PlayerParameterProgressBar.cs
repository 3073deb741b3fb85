/*
 * Lays out a horizontal parameter bar where each unit of value is 2 local units and value 0 sits
 * at x = -100. updatePositionsAndScales places the min and max markers and resizes the filled bar,
 * and callers must invoke it whenever the values change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerParameterProgressBar : MonoBehaviour
{
    public Image imageProgressBar;
    public Image imageProgressBarCloser;
    public Image imageMinEdge;
    public Image imageMaxEdge;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void updatePositionsAndScales(int value, int valueMIN, int valueMAX)
    {
        imageMinEdge.transform.localPosition = new Vector3(-100 + (2 * valueMIN), imageMinEdge.transform.localPosition.y, imageMinEdge.transform.localPosition.z);
        // Takes y and z from the min marker, so both markers share one row.
        imageMaxEdge.transform.localPosition = new Vector3(-100 + (2 * valueMAX), imageMinEdge.transform.localPosition.y, imageMinEdge.transform.localPosition.z);

        float newPrgressBarWidth = 2 * value;
        Vector3 posImageMinEdge = imageMinEdge.transform.GetComponent<RectTransform>().localPosition;
        // The centre is -98 + value, so the left edge stays at -98 whatever the width. For
        // example, value 30 gives width 60 and centre -68, spanning -98 to -38.
        float newPrgressBarPosX = -98 + (2f * value) / 2f;

        imageProgressBar.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(newPrgressBarWidth, 34f);
        imageProgressBar.transform.GetComponent<RectTransform>().localPosition = new Vector3(newPrgressBarPosX, posImageMinEdge.y, posImageMinEdge.z);
    }
}
