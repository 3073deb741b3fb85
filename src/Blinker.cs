/*
 * Pulses an image by moving its alpha between 0 and 1 at one unit per second, reversing at each
 * end. It starts opaque and fading out because asc starts false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blinker : MonoBehaviour
{
    public Image myImage;
    private bool asc;
    private float alpha = 1f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (asc)
        {
            alpha += Time.deltaTime;
            if (alpha >= 1f)
            {
                asc = false;
            }
        }
        else
        {
            alpha -= Time.deltaTime;
            if (alpha <= 0f)
            {
                asc = true;
            }
        }

        Color color = myImage.color;
        // Alpha can pass 0 or 1 by up to one frame's deltaTime before the direction flips, so it
        // is clamped before being applied.
        color.a = Mathf.Clamp(alpha, 0f, 1f);
        myImage.color = color;
    }
}
