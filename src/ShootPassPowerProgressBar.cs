/*
 * Draws a power bar on a 100-unit track starting at x = -44. The MAX marker sits at fraction
 * maxVal of the track, and the filled bar covers val as a fraction of that maxVal. Start caches
 * the closer image's position, whose z every placed element reuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootPassPowerProgressBar : MonoBehaviour
{
    public Image imageProgressBar;
    public Image imageProgressBarCloser;
    public Image imageMAX;

    private Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        startPosition = imageProgressBarCloser.transform.GetComponent<RectTransform>().localPosition;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void updatePositionsAndScales(float val, float maxVal)
    {
        float x = -44f + 100f * (maxVal);
        imageMAX.transform.GetComponent<RectTransform>().localPosition = new Vector3(x, 2.1f, startPosition.z);

        float width = 100f * (maxVal) * (val);
        // The centre is half the width past -44, so the left edge stays at -44. For example,
        // maxVal 0.8 and val 0.5 give width 40 and centre -24.
        x = -44f + (100f * (maxVal) * (val) / 2f);

        imageProgressBar.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 24f);
        imageProgressBar.transform.GetComponent<RectTransform>().localPosition = new Vector3(x, 2.1f, startPosition.z);
    }
}
